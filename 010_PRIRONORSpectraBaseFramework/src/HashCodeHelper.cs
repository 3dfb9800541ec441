using System.Collections.Generic;

namespace PRIRONOR.Spectra.BaseFramework {

    /// <summary>
    /// Hash codes that match <see cref="EqualsHelper"/>: null gives 0, and sequences hash by
    /// their items in order.
    /// </summary>
    public static class HashCodeHelper {
        public static int GetHashCode<TItem>(IEnumerable<TItem> enumerable) {
            if (enumerable == null) {
                return 0;
            }

            unchecked {
                var hash = 17;
                var comparer = EqualityComparer<TItem>.Default;
                foreach (var item in enumerable) {
                    hash = hash * 23 + comparer.GetHashCode(item);
                }
                return hash;
            }
        }

        public static int GetHashCode(object obj) {
            return obj == null ? 0 : obj.GetHashCode();
        }
    }
}
