using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Collections
{
    /// <summary>
    /// Tells which kind of change happened to a collection; the items themselves are not carried.
    /// </summary>
    public class NotifyCollectionChangedEventArgs : EventArgs
    {
        public NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction action)
        {
            Action = action;
        }

        public NotifyCollectionChangedAction Action { get; private set; }
    }
}
