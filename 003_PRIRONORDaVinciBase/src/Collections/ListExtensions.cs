using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.Base.Collections
{
    /// <summary>
    /// Extensions to collections
    /// </summary>
    public static class ListExtensions
    {
        /// <summary>
        /// Returns the last element of the collection, or <c>null</c> when the predicate fails.
        /// Searches backwards.
        /// </summary>
        /// <typeparam name="TElement">The element type in the list.</typeparam>
        /// <param name="source">The source list.</param>
        /// <param name="predicate">The condition for a matching element.</param>
        /// <returns>The last element matching the given condition, or <c>null</c> when no such element
        /// exists.</returns>
        public static TElement LastOrDefault<TElement>(this IList<TElement> source, Func<TElement, bool> predicate)
        {
            source.ThrowIfNull("source");
            predicate.ThrowIfNull("predicate");

            TElement element = default(TElement);
            // Searches from the end so the first hit is the last match; returns default(TElement)
            // when nothing matches or the list is empty.
            for (int i = source.Count - 1; i >= 0; i = checked(i - 1))
            {
                if (predicate(source[i]))
                {
                    element = source[i];
                    break;
                }
            }

            return element;
        }
    }
}
