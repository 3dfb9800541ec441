/*
 * Carries one view navigation: the view key, the request it belongs to, and whether the view sits
 * in a frame. The constructor fixes all three values.
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    internal class ViewNavigationEventArgs : EventArgs
    {
        public ViewNavigationEventArgs(string viewKey, NavigationRequest<Scope, Context> navigationRequest, bool inFrame)
        {
            ViewKey = viewKey;
            NavigationRequest = navigationRequest;
            IsViewInFrame = inFrame;
        }
        
        public string ViewKey { get; private set; }

        public bool IsViewInFrame { get; private set; }

        public NavigationRequest<Scope, Context> NavigationRequest { get; private set; }
    }
}
