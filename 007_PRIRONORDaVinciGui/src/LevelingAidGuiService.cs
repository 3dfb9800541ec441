/*
 * Shows and hides the leveling-aid overlay through the navigation root and raises change
 * notifications for IsLevelingAidShown. Showing subscribes to ContextNavigated and then navigates.
 * The handler waits for the navigation into the leveling aid, then treats the next leave of the
 * overlay scope as the aid closing: it clears the flag and unsubscribes. Hiding only requests the
 * leave, so the flag changes through the event. Every public member must run on the UI dispatcher
 * thread.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    public class LevelingAidGuiService : ILevelingAidGuiService, INotifyPropertyChanged, IDisposable
    {
        private bool _isShown;
        private bool _listenForLeave;
        private readonly INavigationRoot _navigationRoot;

        public LevelingAidGuiService(INavigationRoot navigationRoot)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void ShowLevelingAid()
        {
            CheckUiThread();

            // Subscribing only on the first show keeps repeated calls from attaching the handler
            // twice.
            if (!_isShown)
            {
                _navigationRoot.ContextNavigated += NavigationRootOnContextNavigated;
            }

            _isShown = true;
            // Cleared so that overlay leave events arriving before the aid has been navigated to
            // are not taken as the aid closing.
            _listenForLeave = false;

            _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.LevelingAid, new NavigationTicket("SlideInLeft", NavigationTriggerStrategy.Immediately));
            FirePropertyChanged("IsLevelingAidShown");
        }

        public void HideLevelingAid()
        {
            CheckUiThread();

            // Leaves only when the aid is the active overlay context, so another overlay is not
            // dismissed; the handler resets _isShown later.
            if (_isShown && ContextKeys.LevelingAid.Equals(_navigationRoot.GetActiveContextKey(ScopeKeys.Overlay)))
            {
                _navigationRoot.LeaveContext(ScopeKeys.Overlay, new NavigationTicket("SlideOutLeft", NavigationTriggerStrategy.Immediately));
            }
        }

        private void NavigationRootOnContextNavigated(object sender, NavigatedEventArgs args)
        {
            CheckUiThread();

            if (args.NavigationType == NavigationType.NavigateToContext
                && args.ScopeKey == ScopeKeys.Overlay
                && args.ContextKey == ContextKeys.LevelingAid)
            {
                _listenForLeave = true;
            }

            if (!_listenForLeave)
                return;

            // Any leave in the overlay scope counts, whatever its context key.
            if (args.NavigationType == NavigationType.LeaveContext
                && args.ScopeKey == ScopeKeys.Overlay)
            {
                _isShown = false;
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
                FirePropertyChanged("IsLevelingAidShown");
            }
        }

        public bool IsLevelingAidShown
        {
            get
            {
                CheckUiThread();
                return _isShown;
            }
        }

        private void FirePropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }

        private static void CheckUiThread()
        {
            // Checks against the current application's dispatcher, so calls from worker threads
            // throw instead of touching navigation state.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("LevelingAidGuiService must be used on UI thread.");
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                _navigationRoot.ContextNavigated -= NavigationRootOnContextNavigated;
            }
        }
    }
}
