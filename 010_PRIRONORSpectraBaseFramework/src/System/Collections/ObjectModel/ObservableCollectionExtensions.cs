using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace

namespace System.Collections.ObjectModel {
    
    /// <summary>
    /// Class ObservableCollectionExtensions.
    /// </summary>
    public static class ObservableCollectionExtensions {
        
        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="collectionToAdd">The collection to add.</param>
        /// <exception cref="System.ArgumentNullException">collectionToAdd</exception>
        public static void AddRange<T>(this ObservableCollection<T> collection, ICollection<T> collectionToAdd) {
            // Checked before BeginUpdate, so a null argument throws before the target is touched.
            if (collectionToAdd == null) {
                throw new ArgumentNullException(nameof(collectionToAdd));
            }

            // Items are added one at a time in enumeration order, between BeginUpdate and
            // EndUpdate.
            collection.BeginUpdate();
            foreach (var item in collectionToAdd) {
                collection.Add(item);
            }

            collection.EndUpdate();
        }

        /// <summary>
        /// Adds the range.
        /// </summary>
        /// <typeparam name="T">Type parameter.</typeparam>
        /// <param name="collection">The collection.</param>
        /// <param name="collectionToAdd">The collection to add.</param>
        /// <exception cref="System.ArgumentNullException">collectionToAdd</exception>
        public static void AddRange<T>(this ObservableCollection<T> collection, IOrderedEnumerable<T> collectionToAdd) {
            // Same as the ICollection overload. Enumerating an IOrderedEnumerable runs its sort,
            // so the items arrive in sorted order.
            if (collectionToAdd == null) {
                throw new ArgumentNullException(nameof(collectionToAdd));
            }

            collection.BeginUpdate();
            foreach (var item in collectionToAdd) {
                collection.Add(item);
            }

            collection.EndUpdate();
        }
    }
}
