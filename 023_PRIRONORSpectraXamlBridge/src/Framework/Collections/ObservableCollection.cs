/*
 * A typed list that mirrors each change into a data-binding bridge and raises collection-changed
 * notifications. The constructor limits T to string, bool, int, float or a property-bag proxy
 * type, then asks the bridge to create a counterpart. Each insert, replace, remove and clear first
 * updates the local list, then forwards the same change to the bridge, then raises
 * CollectionChanged. The bridge reaches this instance through the explicit interface members,
 * which hold its handle and report the element kind and disposed state. Disposal, explicit or from
 * the finalizer, runs once and tells the bridge to dispose the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using PRIRONOR.Spectra.XamlBridge.Bridge;


namespace PRIRONOR.Spectra.XamlBridge.Framework.Collections
{
    public class ObservableCollection<T> :
        System.Collections.ObjectModel.Collection<T>,
        PRIRONOR.Spectra.XamlBridge.Bridge.ICollectionProxy,
        IBridgeProxy,
        IDisposable,
        INotifyCollectionChanged
    {
        #region Fields

        private readonly IDataBindingBridge _bridge;
        /// <summary>
        /// Fixed by the constructor from T and exposed through ICollectionProxy.CollectionType.
        /// </summary>
        private readonly CollectionType _collectionType;
        /// <summary>
        /// Null until assigned through IBridgeProxy.Handle.
        /// </summary>
        private IBridgeHandle _handle;
        private bool _disposed;

        #endregion


        #region Events

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler Disposed;

        #endregion


        #region Constructors

        public ObservableCollection()
        {
            _bridge = BridgeRoot.DataBindingBridge;
            _collectionType = CollectionType.None;

            var type = typeof(T);

            if (type == typeof(string))
            {
                _collectionType = CollectionType.String;
            }
            else if (type == typeof(bool))
            {
                _collectionType = CollectionType.Bool;
            }
            else if (type == typeof(int))
            {
                _collectionType = CollectionType.Int;
            }
            else if (type == typeof(float))
            {
                _collectionType = CollectionType.Float;
            }
            else if (typeof(IPropertyBagProxy).IsAssignableFrom(type))
            {
                _collectionType = CollectionType.PropertyBag;
            }

            // Any other T, for example double or long, throws here before CreateCollection runs,
            // so no bridge counterpart is made for an unsupported type.
            if (_collectionType == CollectionType.None)
            {
                throw new NotSupportedException("A collection of the specified type is not supported.");
            }

            _bridge.CreateCollection(this);
        }

        ~ObservableCollection()
        {
            Dispose(false);
        }

        #endregion


        #region IBridgeProxy Members

        IBridgeHandle IBridgeProxy.Handle
        {
            get
            {
                return _handle;
            }
            set
            {
                // Assigning the handle already held does nothing, so it is neither released nor
                // tracked a second time.
                if (ReferenceEquals(_handle, value) == false)
                {
                    var oldHandle = _handle;
                    _handle = value;

                    // The old handle is released only after the field already holds the new one.
                    if (oldHandle != null)
                    {
                        oldHandle.Release();
                    }

                    if (_handle != null)
                    {
                        BridgeRoot.MaintenanceBridge.TrackObjectLifetime(this);
                    }
                }
            }
        }

        bool IBridgeProxy.IsDisposed
        {
            get { return _disposed; }
        }

        #endregion


        #region ICollectionProxy Members

        CollectionType ICollectionProxy.CollectionType
        {
            get { return _collectionType; }
        }

        #endregion


        #region Methods

        public void Dispose() 
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, args);
            }
        }

        protected override void ClearItems()
        {
            base.ClearItems();

            _bridge.CollectionClearItems(this);

            // Reset carries no items, so listeners must re-read the whole collection.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Clears the current collection while optionally disposing the items cleared.
        /// </summary>
        /// <param name="disposeItems">
        /// Indicates whether the items cleared should be disposed. Items that
        /// do not implement IDisposable are left as they are.
        /// </param>
        public void Clear(bool disposeItems)
        {
            T[] itemArray = null;

            if (disposeItems == true)
            {
                // The snapshot is taken before clearing, since clearing empties Items and the
                // references to dispose would be lost.
                itemArray = this.Items.ToArray();
            }

            // An empty list skips the clear, so no bridge call and no Reset notification happen
            // when nothing would change.
            if (this.Items.Count > 0)
            {
                // Collection.Clear routes to the ClearItems override, which forwards the clear to
                // the bridge and raises Reset.
                base.Clear();
            }

            //
            // Dispose the contained items.
            //
            if (itemArray != null)
            {
                foreach (var item in itemArray)
                {
                    var disposeable = item as IDisposable;
                    if (disposeable != null)
                    {
                        disposeable.Dispose();
                    }
                }
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _bridge.CollectionInsertItem(this, index, item);

            // The args carry only the action, not the item or index, so handlers cannot tell what
            // was added from the event alone.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add));
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            _bridge.CollectionSetItem(this, index, item);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace));
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            _bridge.CollectionRemoveItem(this, index);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove));
        }

        /// <summary>
        /// From the finalizer, disposing is false, so the events are left untouched; the bridge is
        /// told to dispose the collection in both cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed == false)
            {
                // The flag is set first, so a second call, including one made from a Disposed
                // handler, returns at once.
                _disposed = true;

                if (disposing == true)
                {
                    // Change handlers are dropped before Disposed is raised, so no change
                    // notification reaches them after disposal.
                    CollectionChanged = null;

                    if (Disposed != null)
                    {
                        Disposed(this, System.EventArgs.Empty);
                        Disposed = null;
                    }
                }

                _bridge.DisposeCollection(this);
            }
        }

        #endregion
    }
}
