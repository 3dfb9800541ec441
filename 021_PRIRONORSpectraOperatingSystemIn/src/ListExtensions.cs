using System.Collections.Generic;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Provides extension methods for the built-in List.
    /// </summary>
    internal static class ListExtensions
    {
        /// <summary>
        /// Creates a new List of T if it doesn't exist and adds the item <paramref name="item"/> to the list.
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <param name="list">List of T - optional - may be null</param>
        /// <param name="item">Item to add to the list</param>
        /// <returns><paramref name="list"/> if it was not null, otherwise a new List of T.</returns>
        public static List<T> CreateOrAdd<T>(List<T> list, T item)
        {
            // Grammar productions pass null for an empty optional list, so the first item starts a
            // new list and later items append to it.
            if(list is null)
            {
                list = new List<T>();
            }

            list.Add(item);
            return list;
        }

        /// <summary>
        /// Creates a new empty List of T.
        /// </summary>
        /// <typeparam name="T">Type of the list</typeparam>
        /// <returns>An empty list.</returns>
        public static List<T> CreateEmpty<T>()
        {
            // Used where the grammar allows an empty hex list, so the value gets a zero-length
            // array rather than null.
            return new List<T>();
        }
    }
}
