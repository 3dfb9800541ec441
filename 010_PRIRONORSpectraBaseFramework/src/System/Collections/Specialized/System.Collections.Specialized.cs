/*
 * Declares collection-change notification types under System.Collections.Specialized: an interface
 * exposing a CollectionChanged event, five change kinds numbered zero to four, and the handler
 * delegate that takes a sender and event arguments.
 */
namespace System.Collections.Specialized
{
    using System.Diagnostics.CodeAnalysis;

    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }

    public enum NotifyCollectionChangedAction
    {
        Add = 0,
        Remove = 1,
        Replace = 2,
        Move = 3,
        Reset = 4
    }

    [SuppressMessage("Microsoft.Design", "CA1003:UseGenericEventHandlerInstances", Justification = "Same as the Desktop Silverlight implementation.")]
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
