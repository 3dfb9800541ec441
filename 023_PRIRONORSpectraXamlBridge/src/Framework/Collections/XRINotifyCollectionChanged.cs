/*
 * Mirrors the .NET collection-change contract with an action enum, a handler delegate and an
 * interface exposing the CollectionChanged event.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.XamlBridge.Framework.Collections
{
    public enum NotifyCollectionChangedAction
    {
        None,
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }

    [SuppressMessage ("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "Compatibility with .NET Framework BCL.")]
    public delegate void NotifyCollectionChangedEventHandler (
        object sender, NotifyCollectionChangedEventArgs e);

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
