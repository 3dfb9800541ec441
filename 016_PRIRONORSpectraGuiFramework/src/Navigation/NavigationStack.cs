/*
 * Keeps a newest-first history of contexts, capped at fifty, for back navigation. The head of the
 * list is the current context, and every entry after it is a back entry. Pushing adds at the head
 * and, when full, drops the oldest entry at the tail. The INavigationStack members expose entries
 * as NavigationEntry objects that carry only each context's Key.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// This class stores the history of the contexts that have been presented in the GUI in
    /// order to support back navigation without adding URI-based navigation constraints.
    /// </summary>
    /// <typeparam name="TContext">The type of the context.</typeparam>
    internal class NavigationStack<TContext>: INavigationStack
        where TContext: class, IContext
    {
        #region Constants and Fields

        private const int MaximumHistoryLength = 50;

        private readonly LinkedList<TContext> _contextKeyHistory = new LinkedList<TContext>();

        #endregion

        #region Public Properties

        public int Count
        {
            get { return this._contextKeyHistory.Count; }
        }

        #endregion

        #region Methods
        internal bool Contains(TContext context)
        {
            // Membership uses the context type's default equality.
            return this._contextKeyHistory.Contains(context);
        }

        internal void Push(TContext context)
        {
            // At capacity the tail is dropped first. For example, with fifty entries a push
            // removes the oldest and the count stays at fifty.
            if (this.Count == MaximumHistoryLength)
            {
                this._contextKeyHistory.RemoveLast();
            }

            this._contextKeyHistory.AddFirst(context);
        }

        internal TContext Pop()
        {
            // Peek returns null on an empty history. The removal happens after the head value is
            // taken.
            TContext context = this.Peek();
            this._contextKeyHistory.RemoveFirst();
            return context;
        }

        internal TContext Peek()
        {
            if (this._contextKeyHistory.Count > 0)
            {
                return this._contextKeyHistory.First.Value;
            }

            return null;
        }

        internal void Clear()
        {
            this._contextKeyHistory.Clear();
        }
        #endregion

        #region Public Methods

        /// <summary>
        ///  Checks to see if there are any navigation entries to go back to.  The first entry is considered
        ///  to be representing the current view.
        /// </summary>
        public bool CanGoBack
        {
            // A single entry is only the current view, so at least two are needed to go back.
            get { return this._contextKeyHistory.Count > 1; }
        }

        public void ClearBackEntries()
        {
            // Repeatedly removes the second node, leaving only the current entry at the head.
            while (this._contextKeyHistory.Count > 1)
            {
                LinkedListNode<TContext> removeNode = this._contextKeyHistory.First.Next;
                if (removeNode != null) this._contextKeyHistory.Remove(removeNode);
            }
        }

        public NavigationEntry RemoveBackEntry()
        {
            if (this._contextKeyHistory.Count > 1)
            {
                // The back entry is the one just behind the current head. With one entry or none,
                // nothing is removed and null is returned.
                LinkedListNode<TContext> backEntry = this._contextKeyHistory.First.Next;
                if (backEntry != null)
                {
                    this._contextKeyHistory.Remove(backEntry);
                    NavigationEntry entry = new NavigationEntry { ContextKey = backEntry.Value.Key };
                    return entry;
                }
            }
            return null;
        }
        public NavigationEntry CurrentEntry
        {
            get
            {
                if (this._contextKeyHistory.Count > 0)
                {
                    TContext context = this.Peek();
                    return new NavigationEntry { ContextKey = context.Key };
                }
                return null;
            }

        }

        public IEnumerable<NavigationEntry> Entries
        {
            get
            {
                // The projection is lazy: it reads the list when enumerated, so it reflects any
                // push or pop made since it was obtained.
                return this._contextKeyHistory.Select(contextKey => new NavigationEntry { ContextKey = contextKey.Key });
            }
        }
        #endregion
    }
}
