using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace System.Collections.Concurrent {

    /// <summary>
    /// A simple BlockingCollection clone for Silverlight 4.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class BlockingCollection<T> : IDisposable {

        /// <summary>
        /// Initializes a new instance of the <see cref="BlockingCollection{T}"/> class.
        /// </summary>
        public BlockingCollection() {
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        ~BlockingCollection() {
            // The finalizer passes false: it only marks the collection disposed and leaves the
            // event handle to its own finalization.
            Dispose(false);
        }

        /// <summary>
        /// Adds the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <exception cref="InvalidOperationException">Occurs when the <see cref="BlockingCollection{T}"/> has been marked as complete.</exception>
        /// <exception cref="ObjectDisposedException">Occurs when the <see cref="BlockingCollection{T}"/> has been disposed.</exception>
        public void Add(T element) {
            // Checked before taking the lock. _disposed is volatile, so other threads see the flag
            // without locking.
            if (_disposed) {
                throw new ObjectDisposedException("This collection has already been disposed.");
            }

            // The lock on _queue guards both the queue and _addingCompleted, so a TryTake sees
            // them in a consistent state.
            lock (_queue) {
                if (_addingCompleted) {
                    throw new InvalidOperationException("The collection has been marked as complete.");
                }

                _queue.Enqueue(element);
                // Set is called under the same lock that TryTake holds when it resets the event,
                // so a waiting taker cannot miss this item.
                _signal.Set();
            }
        }

        /// <summary>
        /// Disposes this collection.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        /// A value indicating whether managed resources should be disposed; otherwise,
        /// only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing) {
            if (_disposed) {
                return;
            }

            // The flag is set first, so repeated calls return early and the event is closed only
            // once.
            _disposed = true;

            if (disposing) {
                _signal.Close();
            }
        }

        /// <summary>
        /// Gets the number of elements contained in the <see cref="BlockingCollection{T}"/>.
        /// </summary>
        public int Count {
            get {
                if (_disposed) {
                    throw new ObjectDisposedException("This collection has already been disposed.");
                }

                lock (_queue) {
                    return _queue.Count;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the adding operation is completed.
        /// </summary>
        /// <value>
        /// <c>true</c> if the adding operation is completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsAddingCompleted {
            get {
                if (_disposed) {
                    throw new ObjectDisposedException("This collection has already been disposed.");
                }

                lock (_queue) {
                    return _addingCompleted;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether collection has been marked as complete for adding and is empty.
        /// </summary>
        /// <value>
        /// <c>true</c> if the <see cref="BlockingCollection{T}"/> is completed; otherwise, <c>false</c>.
        /// </value>
        public bool IsCompleted {
            get {
                if (_disposed) {
                    throw new ObjectDisposedException("This collection has already been disposed.");
                }

                lock (_queue) {
                    // Count takes the lock on _queue again. Monitor locks are reentrant, so this
                    // does not deadlock.
                    return _addingCompleted && (Count == 0);
                }
            }
        }

        /// <summary>
        /// Attempts to remove an element from the <see cref="BlockingCollection{T}"/>.
        /// </summary>
        /// <param name="element">The element to remove.</param>
        /// <returns><c>true</c> if the element could be removed; otherwise <c>false</c>.</returns>
        /// <exception cref="ObjectDisposedException">Occurs when the <see cref="BlockingCollection{T}"/> has been disposed.</exception>
        public bool TryTake(out T element) {
            if (_disposed) {
                throw new ObjectDisposedException("This collection has already been disposed.");
            }

            // Blocks until an item is available or adding is completed. Items queued before
            // CompleteAdding are still returned, and false comes only when the queue is completed
            // and empty.
            while (true) {
                lock (_queue) {
                    if (_queue.Count > 0) {
                        element = _queue.Dequeue();
                        return true;
                    }

                    // The event is reset only while holding the lock and after seeing an empty
                    // queue. Any later Add sets it again, so WaitOne cannot sleep past a new item.
                    _signal.Reset();

                    // Checked after the queue test, so completion never drops items that are still
                    // queued.
                    if (_addingCompleted) {
                        break;
                    }
                }

                // Waits outside the lock so Add and CompleteAdding can take it. There is no
                // timeout.
                _signal.WaitOne();
            }

            element = default(T);
            return false;
        }

        /// <summary>
        /// Marks the BlockingCollection as complete for adding.
        /// </summary>
        /// <exception cref="InvalidOperationException">Occurs when the <see cref="BlockingCollection{T}"/> has been marked as complete.</exception>
        /// <exception cref="ObjectDisposedException">Occurs when the <see cref="BlockingCollection{T}"/> has been disposed.</exception>
        public void CompleteAdding() {
            if (_disposed) {
                throw new ObjectDisposedException("This collection has already been disposed.");
            }

            lock (_queue) {
                _addingCompleted = true;
                // A manual-reset event wakes every blocked TryTake at once. Each one then sees the
                // flag and returns false.
                _signal.Set();
            }
        }

        /// <summary>
        /// Backing queue.
        /// </summary>
        private readonly Queue<T> _queue = new Queue<T>();

        /// <summary>
        /// Event for signaling.
        /// </summary>
        private readonly ManualResetEvent _signal = new ManualResetEvent(false);

        /// <summary>
        /// Flag to tell if collection is marked as complete for adding.
        /// </summary>
        private bool _addingCompleted;

        /// <summary>
        /// A flag to tell if the collection has been disposed.
        /// </summary>
        private volatile bool _disposed;
    }
}
