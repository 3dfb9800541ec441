/*
 * Tracks which context is active in one navigation scope, together with a history stack of visited
 * contexts. The three navigation entry points first call the root's EnsureNavigationThread and
 * adjust the history. They then pass the request to NavigateContextCore, which stores it as the
 * single in-flight request and enters the target if it differs from the current context.
 * Completion is deferred to TryCompleteContextNavigation, which leaves the old context once the
 * target's queue is empty. Only when the outgoing context is also idle does it switch
 * CurrentContext, push history and raise ContextNavigated. Until then the request stays pending.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    internal sealed class Scope : IScope, IDisposable
    {
        private readonly NavigationRoot _navigationRoot;

        private readonly string _scopeKey;

        /// <summary>
        /// Context keys added through AssignContext, which skips duplicates. GetContext rejects any
        /// key missing from this list, even if the root knows that key.
        /// </summary>
        private readonly ICollection<string> _contextAssignments = new Collection<string>();

        /// <summary>
        /// Visited contexts, most recent on top. Entries are pushed only when a navigation
        /// completes, and the navigation methods pop them.
        /// </summary>
        private readonly NavigationStack<Context> _navigationStack = new NavigationStack<Context>();

        private readonly NavigationRequestQueue _pendingNavigations = new NavigationRequestQueue();

        internal event EventHandler<InternalNavigatedEventArgs> ContextNavigated;

        private Context CurrentContext { get; set; }

        private Context OldContext { get; set; }

        /// <summary>
        /// The in-flight request. It is set at the start of NavigateContextCore, and only
        /// TryCompleteContextNavigation clears it.
        /// </summary>
        private NavigationRequest<Scope, Context> _currentContextNavigation;

        public Scope(NavigationRoot navigationRoot, string scopeKey)
        {
            this._navigationRoot = navigationRoot;
            this._scopeKey = scopeKey;
        }

        public string Key
        {
            get { return _scopeKey; }
        }

        public INavigationStack NavigationStack
        {
            get { return _navigationStack; }
        }

        internal NavigationRequestQueue NavigationQueue
        {
            get
            {
                return _pendingNavigations;
            }
        }

        IContext IScope.GetContext(string contextKey)
        {
            return GetContext(contextKey);
        }

        /// <summary>
        /// Makes two checks, each with its own NavigationException message: the key must be
        /// assigned to this scope, and then the root must return a non-null context for this scope
        /// and key.
        /// </summary>
        internal Context GetContext(string contextKey)
        {
            if (!_contextAssignments.Contains(contextKey))
            {
                throw new NavigationException(string.Format("The Context {0} is not part of the Scope {1}",
                    contextKey, _scopeKey));
            }

            var context = _navigationRoot.GetContext(_scopeKey, contextKey);
            if (context == null)
            {
                throw new NavigationException(string.Format("The Context {0} is not registered.", contextKey));
            }

            return context;
        }

        internal void NavigateToContext(Context context, NavigationRequest<Scope, Context> navigationRequest)
        {
            _navigationRoot.EnsureNavigationThread();

            // move back down to prevent the same element several times in the history
            if (_navigationStack.Peek() != context && _navigationStack.Contains(context))
            {
                // The target is in the history but not on top, so entries are popped down to and
                // including the target. For example, with history A, B, C (C on top) and target A,
                // this pops C, B and A. Completion then pushes A back, leaving A as the only
                // entry.
                var current = _navigationStack.Pop();
                while(current != context)
                {
                    current = _navigationStack.Pop();
                }
            }
            NavigateContextCore(context, navigationRequest);
        }

        internal void NavigateToPreviousContext(NavigationRequest<Scope, Context> navigationRequest)
        {
            _navigationRoot.EnsureNavigationThread();

            // remove last
            _navigationStack.Pop();

            // The top entry was popped first, so the new top becomes the target. With history A, B
            // the target is A. Completion pushes nothing for this navigation type, so the history
            // ends as A alone.
            navigationRequest.ContextToNavigate = _navigationStack.Peek();
            if (navigationRequest.ContextToNavigate == null)
            {
                throw new NavigationException(string.Format(
                    "The Scope {0} has currently no previous context stored in his context history",
                    navigationRequest.ScopeToNavigate.Key));
            }

            NavigateContextCore(navigationRequest.ContextToNavigate, navigationRequest);
        }

        internal void LeaveContext(NavigationRequest<Scope, Context> navigationRequest)
        {
            _navigationRoot.EnsureNavigationThread();

            // Clears the history and navigates to null, so nothing is entered. The current context
            // is still recorded as old and left during completion, and nothing is pushed.
            _navigationStack.Clear();
            NavigateContextCore(null, navigationRequest);
        }

        /// <summary>
        /// Completion reads its target from the request's ContextToNavigate, not from the context
        /// argument, so the two are expected to match. Navigating to the already current context
        /// skips Enter but still runs completion, which can raise ContextNavigated.
        /// </summary>
        private void NavigateContextCore(Context context, NavigationRequest<Scope, Context> navigationRequest)
        {
            _currentContextNavigation = navigationRequest;
            try
            {
                // Call navigation methods only if we are really going to another context; return if we go to the same
                // context. Otherwise the OnLeaveContextMethod would called before the OnEnterContext which would be
                // an invalid event sequence!
                if (context != CurrentContext)
                {
                    OldContext = CurrentContext;
                    if (context != null)
                    {
                        context.Enter(navigationRequest); // this context has to become active
                    }
                }
            }
            finally
            {
                // Completion is attempted even if Enter throws. The exception still propagates
                // afterwards.
                TryCompleteContextNavigation();
            }
        }

        public void AssignContext(string contextKey)
        {
            if (!_contextAssignments.Contains(contextKey))
            {
                _contextAssignments.Add(contextKey);
            }
        }

        /// <summary>
        /// Disposes only the current context, not the contexts held in the history or in
        /// OldContext.
        /// </summary>
        public void Dispose()
        {
            if (CurrentContext != null)
            {
                CurrentContext.Dispose();
            }
        }

        private void SetContext(Context newContext)
        {
            CurrentContext = newContext;
        }

        /// <summary>
        /// Does as much as the current state allows and otherwise leaves the request pending, so
        /// this method can be called repeatedly. It is internal so code outside this class can call
        /// it.
        /// </summary>
        internal void TryCompleteContextNavigation()
        {
            if (_currentContextNavigation == null)
            {
                return;
            }

            var newContext = _currentContextNavigation.ContextToNavigate;
            // The old context is left once the target is null or the target's queue is empty.
            if (newContext == null || newContext.NavigationQueue.Count == 0)
            {
                LeaveOldContext(_currentContextNavigation);

                // Leave runs before this check, and this method is what resets the field, so a
                // nested call made during Leave may already have completed the request.
                if (_currentContextNavigation != null)
                {
                    // CurrentContext has not been switched yet, so these checks apply to the
                    // outgoing context. For a navigation from A to B, A's queue and A's enter and
                    // leave flags are checked here, and B's queue was checked above.
                    if (CurrentContext == null ||
                        CurrentContext.NavigationQueue.Count == 0)
                    {
                        if (CurrentContext == null ||
                            (!CurrentContext.IsInOnEnterContext && !CurrentContext.IsInOnLeaveContext))
                        {
                            // finally we are done
                            var completedRequest = _currentContextNavigation;

                            // reset the navigation job
                            _currentContextNavigation = null;

                            // The field was cleared just before this line, ahead of SetContext and
                            // the event. A ContextNavigated handler that starts another navigation
                            // therefore finds no request in flight.
                            SetContext(newContext);

                            // Pushes the new context unless it is null, is already on top, or the
                            // request is a NavigateToPreviousContext, whose target is already the
                            // top entry.
                            if (IsNavigatedToAnotherContext(newContext, completedRequest) &&
                                _navigationStack.Peek() != newContext)
                            {
                                _navigationStack.Push(newContext);
                            }

                            RaiseNavigatedEvent(completedRequest);
                        }
                    }
                }
            }
        }

        private static bool IsNavigatedToAnotherContext(Context newContext, NavigationRequest<Scope, Context> completedRequest)
        {
            return newContext != null && completedRequest.NavigationType != NavigationType.NavigateToPreviousContext;
        }

        /// <summary>
        /// OldContext is cleared before Leave is called, so a repeated or nested call finds nothing
        /// left to leave.
        /// </summary>
        private void LeaveOldContext(NavigationRequest<Scope, Context> navigationRequest)
        {
            var contextToLeave = OldContext;

            if (contextToLeave != null)
            {
                OldContext = null;
                contextToLeave.Leave(navigationRequest);
            }
        }

        private void RaiseNavigatedEvent(NavigationRequest<Scope, Context> navigationRequest)
        {
            if (navigationRequest != null)
            {
                if (ContextNavigated != null)
                {
                    ContextNavigated(this, new InternalNavigatedEventArgs(navigationRequest));
                }
            }
        }

        public override string ToString()
        {
            var currentContext = CurrentContext;
            var oldContextContext = OldContext;
            return string.Format("Scope: Key='{0}', CurrentContext='{1}' OldContext='{2}'", _scopeKey,
                currentContext != null ? currentContext.Key : null, oldContextContext != null ? oldContextContext.Key : null);
        }
    }
}
