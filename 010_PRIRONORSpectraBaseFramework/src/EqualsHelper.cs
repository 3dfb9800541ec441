using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Spectra.BaseFramework {
    
    /// <summary>
    /// Class equals helper
    /// </summary>
    public static class EqualsHelper {
        /// <summary>
        /// Compares two enumerables of items to see if they are equal. The order of items matters in addition to the values of the items.
        /// </summary>
        /// <typeparam name="TItem">The type of the item.</typeparam>
        /// <param name="enumerable1">The first enumerable.</param>
        /// <param name="enumerable2">The second enumerable.</param>
        /// <returns>Returns <c>true</c> if the enumerables are equal or both <c>null</c>, otherwise returns <c>false</c>.</returns>
        public static bool Equals<TItem>(IEnumerable<TItem> enumerable1, IEnumerable<TItem> enumerable2) {
            // Two nulls count as equal, and exactly one null counts as unequal. Two empty
            // sequences are equal.
            if ((enumerable1 == null) && (enumerable2 == null)) {
                return true;
            }

            if ((enumerable1 == null) || (enumerable2 == null)) {
                return false;
            }

            // SequenceEqual needs the same count and order, and it compares items with
            // EqualityComparer<TItem>.Default.
            return enumerable1.SequenceEqual(enumerable2);
        }

        /// <summary>
        /// Determines whether the specified objects are equal. Objects may be both <c>null</c>.
        /// </summary>
        /// <typeparam name="TObject">The type of the object.</typeparam>
        /// <param name="obj1">The first object.</param>
        /// <param name="obj2">The second object.</param>
        /// <returns>
        /// Returns <c>true</c> if the specified objects are equal or both <c>null</c>, otherwise returns <c>false</c>.
        /// </returns>
        public static bool Equals<TObject>(TObject obj1, TObject obj2) 
        where TObject : class 
        {
            // Both null returns true and exactly one null returns false, before Equals is called
            // on a possibly null object.
            if ((obj1 == null) && (obj2 == null)) {
                return true;
            }

            if ((obj1 == null) || (obj2 == null)) {
                return false;
            }

            // obj1's Equals decides the result. Without an override, this is reference equality.
            return obj1.Equals(obj2);
        }
    }
}
