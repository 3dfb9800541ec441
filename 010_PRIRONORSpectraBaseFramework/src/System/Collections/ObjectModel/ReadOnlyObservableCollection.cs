using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace System.Collections.ObjectModel {
    
    /// <summary>
    /// Class ReadOnlyObservableCollection.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class ReadOnlyObservableCollection<T> : IList<T>, INotifyCollectionChanged {

        /// <summary>
        /// Occurs when [collection changed].
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged {
            // Synchronized locks on this instance, so handlers added or removed from different
            // threads do not overwrite each other.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add {
                _collectionChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove {
                _collectionChanged -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadOnlyObservableCollection{T}"/> class.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public ReadOnlyObservableCollection(ObservableCollection<T> collection) {
            // The source is wrapped, not copied, so every read reflects its current contents. A
            // null collection throws NullReferenceException when subscribing. The source's event
            // then holds a reference to this wrapper for as long as the source lives.
            _observableCollection = collection;

            _observableCollection.CollectionChanged += OnCollectionChanged;
        }

        /// <summary>
        /// Begins the update.
        /// </summary>
        public void BeginUpdate() {
            // The update calls pass through to the wrapped collection, even though the wrapper
            // blocks all direct changes.
            _observableCollection.BeginUpdate();
        }

        /// <summary>
        /// Ends the update.
        /// </summary>
        public void EndUpdate() {
            _observableCollection.EndUpdate();
        }

        /// <summary>
        /// Called when [collection changed], forwards the collection changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="notifyCollectionChangedEventArgs">
        /// The <see cref="NotifyCollectionChangedEventArgs"/> instance containing the event data.
        /// </param>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
            // Events from any other sender are ignored. Forwarded events carry this wrapper as
            // sender, not the inner collection.
            if (_collectionChanged != null && sender == _observableCollection) {
                _collectionChanged(this, notifyCollectionChangedEventArgs);
            }
        }

        /// <summary>
        /// Gets enumerator that iterates through the collection.
        /// </summary>
        /// <returns>Read-only enumerator.</returns>
        public IEnumerator<T> GetEnumerator() {
            // Returns the source's own enumerator. Changing the source during enumeration throws
            // InvalidOperationException.
            return _observableCollection.GetEnumerator();
        }

        /// <summary>
        /// Gets enumerator that iterates through the collection.
        /// </summary>
        /// <returns>Read-only enumerator.</returns>
        IEnumerator IEnumerable.GetEnumerator() {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="ICollection{T}"/>.
        /// </summary>
        /// <returns>
        /// The number of elements contained in the <see cref="ICollection{T}"/>.
        /// </returns>
        public int Count {
            get {
                return _observableCollection.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the <see cref="ICollection{T}"/> is read-only from a Silverlight control's
        /// point of view.
        /// </summary>
        /// <returns>Always true.</returns>
        public bool IsReadOnly {
            get {
                // Always true, whatever the source's state, so ICollection consumers treat the
                // list as unmodifiable.
                return true;
            }
        }

        /// <summary>
        /// Always throws an exception as this is a read-only collection.
        /// </summary>
        /// <param name="item">The object to add to the <see cref="ICollection{T}"/>.</param>
        /// <exception cref="NotSupportedException">This is a read-only collection.</exception>
        public void Add(T item) {
            // All mutators throw. Changes must go through the wrapped ObservableCollection, which
            // then raises the forwarded event.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws an exception as this is a read-only collection.
        /// </summary>
        /// <exception cref="NotSupportedException">This is a read-only collection.</exception>
        public void Clear() {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether the <see cref="ICollection{T}"/> contains a specific value.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="ICollection{T}"/>.</param>
        /// <returns>
        ///   <c>true</c> if <paramref name="item"/> is found in the <see cref="ICollection{T}"/>; otherwise, <c>false</c>.
        /// </returns>
        public bool Contains(T item) {
            return _observableCollection.Contains(item);
        }

        /// <summary>
        /// Copies to.
        /// </summary>
        /// <param name="array">The array.</param>
        /// <param name="arrayIndex">Index of the array.</param>
        public void CopyTo(T[] array, int arrayIndex) {
            // Argument validation and exceptions come from the wrapped collection.
            _observableCollection.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Always throws an exception as this is a read-only collection.
        /// </summary>
        /// <param name="item">The object to remove from the <see cref="ICollection{T}"/>.</param>
        /// <exception cref="NotSupportedException">This is a read-only collection.</exception>
        public bool Remove(T item) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines the index of a specific item in the <see cref="ObservableCollection{T}"/>.
        /// </summary>
        /// <param name="item">The object to locate in the <see cref="ObservableCollection{T}"/>.</param>
        /// <returns>The index of item if found in the list; otherwise, -1.</returns>
        public int IndexOf(T item) {
            return _observableCollection.IndexOf(item);
        }

        /// <summary>
        /// Inserts an item to the <see cref="ObservableCollection{T}"/> at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <paramref name="item"/> should be inserted.</param>
        /// <param name="item">The object to insert into the <see cref="ObservableCollection{T}"/>.</param>
        /// <exception cref="System.NotSupportedException">This is a read-only collection.</exception>
        public void Insert(int index, T item) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Always throws an exception as this is a read-only collection.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        /// <exception cref="NotSupportedException">This is a read-only collection.</exception>
        public void RemoveAt(int index) {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Gets or sets the element at the specified index.
        /// </summary>
        /// <value>The element from the <see cref="ObservableCollection{T}"/>.</value>
        public T this[int index] {
            get {
                return _observableCollection[index];
            }
            set {
                // The setter exists only because IList<T> requires it. It always throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Backing read-write collection.
        /// </summary>
        private readonly ObservableCollection<T> _observableCollection;

        /// <summary>
        /// Handlers of the forwarded collection changed event.
        /// </summary>
        private NotifyCollectionChangedEventHandler _collectionChanged;
    }
}
