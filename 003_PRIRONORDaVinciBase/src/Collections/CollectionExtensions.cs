using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base.Collections
{
    /// <summary>
    /// Extensions to collections
    /// </summary>
    public static class CollectionExtensions
    {
        /// <summary>
        /// Synchronizes this <see cref="IList{T}"/> with the specified <see cref="IEnumerable{TSource}"/>
        /// </summary>
        /// <typeparam name="TTarget">The type of the target.</typeparam>
        /// <typeparam name="TSource">The type of the source.</typeparam>
        /// <param name="target">The target.</param>
        /// <param name="source">The source.</param>
        /// <param name="isMatch">The is match.</param>
        /// <param name="onCreate">The on created.</param>
        /// <remarks>
        /// All entities in target that do not appear in source (i.e. <c>isMatch(source, target)</c> == false for all source-entities)
        /// will be disposed (<see cref="IDisposable.Dispose"/>).
        /// </remarks>
        public static void SynchronizeFrom<TTarget, TSource>(
            this IList<TTarget> target,
            IEnumerable<TSource> source,
            Func<TSource, TTarget, bool> isMatch,
            Func<TSource, TTarget> onCreate) where TTarget : IDisposable
        {
            // Unmatched target items are disposed, so the list owns its elements.
            target.SynchronizeFrom(source, isMatch, onCreate, t => t.Dispose());
        }

        /// <summary>
        /// Synchronizes this <see cref="IList{T}"/> with the specified <see cref="IEnumerable{TSource}"/>
        /// </summary>
        /// <typeparam name="TTarget">The type of the target list.</typeparam>
        /// <typeparam name="TSource">The type of the source items.</typeparam>
        /// <param name="target">The target list to synchronize to the source.</param>
        /// <param name="source">The source items to synchronize the target list with.</param>
        /// <param name="isMatch">Returns <c>true</c> (a match) if the given source item should be linked with the
        /// given target item (should be used to match the target to the source item).</param>
        /// <param name="onCreate">Creates a new target item from the (unmatched) source item.</param>
        /// <param name="onDelete">Called for all target items that do not have an associated source item.</param>
        public static void SynchronizeFrom<TTarget, TSource>(
            this IList<TTarget> target,
            IEnumerable<TSource> source,
            Func<TSource, TTarget, bool> isMatch,
            Func<TSource, TTarget> onCreate,
            Action<TTarget> onDelete)
        {
            // A null delete callback is replaced by a no-op so the final loop needs no null check.
            onDelete = onDelete ?? (t => { });

            // let us keep track of <TTarget> items to delete that do not appear in the source
            var toDelete = new LinkedList<TTarget>(target);

            int targetIndex = 0;
            foreach (TSource sourceItem in source)
            {
                // Copying to a local gives the lambda its own variable per iteration, which older
                // C# foreach semantics did not guarantee.
                TSource sourceItem1 = sourceItem;

                TTarget matchingTarget;
                // Each target item can match at most one source item, since a matched item leaves
                // the candidate list; duplicates in source beyond the first therefore get newly
                // created items.
                if (!toDelete.Remove(t => isMatch(sourceItem1, t), out matchingTarget))
                {
                    matchingTarget = onCreate(sourceItem);
                }

                // Target is rewritten in place in source order; positions past the current length
                // are appended.
                if (targetIndex < target.Count)
                {
                    // only replace the matching target (to maintain old target item in target if nothing changed)
                    if (!Equals(target[targetIndex], matchingTarget))
                    {
                        target[targetIndex] = matchingTarget;
                    }
                }
                else
                {
                    target.Add(matchingTarget);
                }

                targetIndex++;
            }

            // Trims trailing slots left over when source is shorter than the old target; items
            // removed here are still in toDelete if unmatched.
            while (targetIndex < target.Count)
            {
                target.RemoveAt(target.Count - 1);
            }

            // now we have left over <TTarget> items to delete that did not appear in the source
            foreach (var orphan in toDelete)
            {
                // Delete callbacks run only after the list is in its final state, so handlers see
                // the synchronized list.
                onDelete(orphan);
            }
        }

        /// <summary>
        /// Removes first (and only first) item from the given <see cref="LinkedList{T}"/>
        /// that satisfies the given predicate.
        /// Removal is based on <see cref="LinkedList{T}"/>, not given <see cref="IList{T}"/>.
        /// </summary>
        /// <typeparam name="T">Type of the elements in the list.</typeparam>
        /// <param name="source">The source list to search through.</param>
        /// <param name="predicate">The search predicate to use.</param>
        /// <param name="removed">Upon completion, the removed element (or <c>default(T)</c> if there was no match).</param>
        /// <returns>
        /// This method returns <c>true</c> when there was a match, or otherwhise <c>false</c>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters", MessageId = "2#")]
        public static bool Remove<T>(this LinkedList<T> source, Func<T, bool> predicate, out T removed)
        {
            // Walks nodes rather than values so the exact matching node is unlinked in O(1), not
            // the first equal value.
            var current = source.First;
            while (current != null)
            {
                if (predicate(current.Value))
                {
                    removed = current.Value;
                    source.Remove(current);
                    return true;
                }

                current = current.Next;
            }

            removed = default(T);
            return false;
        }

        /// <summary>
        /// Returns the index of the first occurrence in the given source of an item that
        /// satisfies the specified predicate.
        /// </summary>
        /// <typeparam name="T">The type of items in the given <paramref name="source"/></typeparam>
        /// <param name="source">The collection of items to search through for a match to the given
        /// <paramref name="predicate"/></param>
        /// <param name="predicate">The predicate which a matching item will satisfy.</param>
        /// <returns>
        /// If a matching item is found, the index is returned. When no match is found,
        /// <c>-1</c> is returned instead.
        /// </returns>
        public static int IndexOf<T>(this IEnumerable<T> source, Func<T, bool> predicate)
        {
            int i = 0;
            foreach (T x in source)
            {
                if (predicate(x))
                {
                    return i;
                }
                // Checked arithmetic throws instead of wrapping past int.MaxValue items.
                i = checked(i + 1);
            }

            return -1;
        }

        /// <summary>
        /// Removes the last element from the collection.
        /// </summary>
        /// <typeparam name="T">Type of the elements in the collection.</typeparam>
        /// <param name="source">The source collection.</param>
        /// <returns>The removed element.</returns>
        public static T RemoveLast<T>(this IList<T> source)
        {
            T last = source.Last();
            // Removal is by position, so with duplicates the last slot is the one removed;
            // empty lists throw from Last().
            source.RemoveAt(source.Count - 1);

            return last;
        }

        /// <summary>
        /// Tries to remove the last element from the collection.
        /// </summary>
        /// <typeparam name="T">Type of the elements in the collection.</typeparam>
        /// <param name="source">The source collection.</param>
        /// <param name="removedElement">The removed element if removal was successful or <c>default(T)</c> otherwhise.</param>
        /// <returns><c>True</c> if the last element was successfully removed.</returns>
        public static bool TryRemoveLast<T>(this IList<T> source, out T removedElement)
        {
            // An empty list returns false instead of throwing.
            if (!source.Any())
            {
                removedElement = default(T);
                return false;
            }

            T last = source.Last();
            source.RemoveAt(source.Count - 1);
            removedElement = last;

            return true;
        }

        /// <summary>
        /// Returns the last specified number of items from an <see cref="IEnumerable{T}"/>.
        /// </summary>
        /// <typeparam name="T">The item type</typeparam>
        /// <param name="source">The source.</param>
        /// <param name="count">The number of elements to return</param>
        /// <returns>The last <paramref name="count"/> elements of <paramref name="source"/></returns>
        public static IEnumerable<T> TakeLast<T>(this IEnumerable<T> source, int count)
        {
            source.ThrowIfNull("source");
            // Counts the source, then enumerates it again, so a one-shot sequence is not suitable;
            // a count larger than the length returns everything.
            return source.Skip(Math.Max(0, source.Count() - count));
        }

        /// <summary>
        /// Returns the <paramref name="source"/> when not <c>null</c>, or a new (empty) <see cref="IEnumerable{T}"/>
        /// </summary>
        /// <typeparam name="T">The type of item in the <paramref name="source"/></typeparam>
        /// <param name="source">The possibly <c>null</c> source to propagate as the result element.</param>
        /// <returns>A non-null <see cref="IEnumerable{T}"/></returns>
        public static IEnumerable<T> EmptyWhenNull<T>(this IEnumerable<T> source)
        {
            return source ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Calls the specified action for each item in the source enumerable.
        /// </summary>
        /// <typeparam name="T">Type of object in <paramref name="source"/>.</typeparam>
        /// <param name="source">The source enumerable to iterate over.</param>
        /// <param name="action">The action to call for each item.</param>
        public static void DoForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            source.ThrowIfNull("source");
            action.ThrowIfNull("action");

            foreach (T item in source)
            {
                action(item);
            }
        }

        /// <summary>
        /// Calls the specified action for each item in the source enumerable.
        /// </summary>
        /// <typeparam name="T">Type of object in <paramref name="source"/>.</typeparam>
        /// <param name="source">The source enumerable to iterate over.</param>
        /// <param name="action">The action to call for each item.</param>
        public static void DoForEach<T>(this IEnumerable<T> source, Action<T, int> action)
        {
            source.ThrowIfNull("source");
            action.ThrowIfNull("action");

            int index = 0;

            foreach (T item in source)
            {
                action(item, index);
                // Checked so the index throws rather than going negative after int.MaxValue items.
                index = checked(index + 1);
            }
        }

        /// <summary>
        /// Returns the value for the given key (when it exists in the <paramref name="dictionary"/>)
        /// or the newly created mapped value retrieved from the factory.
        /// </summary>
        /// <typeparam name="TKey">The key type for the dictionary</typeparam>
        /// <typeparam name="TValue">The value type for the dictionary</typeparam>
        /// <param name="dictionary">The source dictionary</param>
        /// <param name="key">They key to search for</param>
        /// <param name="valueProvider">The value provider, used to create the mapped value when an entry
        /// for the key is missing.<para/>The value returned is added to the dictionary.</param>
        /// <returns>The value retrieved from the dictionary for the given key (if any) or the
        /// new value provided by the factory method.</returns>
        public static TValue GetOrAddValue<TKey, TValue>(
            this Dictionary<TKey, TValue> dictionary, TKey key, Factory<TValue> valueProvider)
        {
            TValue result;
            if (!dictionary.TryGetValue(key, out result))
            {
                // The factory runs only on a miss and its result is cached, so later calls for the
                // same key return the same instance.
                result = valueProvider();
                dictionary.Add(key, result);
            }

            return result;
        }
    }
}
