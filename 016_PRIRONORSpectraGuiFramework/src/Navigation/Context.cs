/*
 * Tracks one navigation context of a scope. It resolves its view model lazily through the
 * navigation root, keeps the view instances it has shown and runs the view model's enter and leave
 * callbacks. Enter and Leave flip an active flag so that repeated calls do nothing. After each
 * callback they ask the scope to try to complete its context navigation. Leave also hides every
 * visible view, placing views that sit in another view's sub-frames first, and disposes views
 * whose lifetime is per active context. View changes are re-raised as ViewNavigated unless the
 * request is internal.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    ///   Represents the context an application is in, such as a "Welcome" context. A context has a view model
    ///   which handles the entering and leaving of the context.
    ///   
    ///   The <see cref="Context"/> instances are managed by a <see cref="Scope"/>.
    ///   The <see cref="Context.ViewModel" /> itself is resolved lazily on first access.
    /// </summary>
    internal sealed class Context : IContext, IDisposable {
        private readonly NavigationRequestQueue _navigationQueue = new NavigationRequestQueue();
        private readonly NavigationRoot _navigationRoot;
        private readonly string _scopeKey;
        private readonly string _contextKey;
        private readonly string _viewModelKey;
        /// <summary>
        /// View keys this context may show or hide; CheckViewKey rejects every other key with a
        /// NavigationException.
        /// </summary>
        private readonly List<string> _viewAssignments;
        /// <summary>
        /// Holds one instance per view key, created on the first ShowView. Instances stay here
        /// after hiding, so a later ShowView reuses them.
        /// </summary>
        private readonly List<ViewInstance> _existingViewInstances = new List<ViewInstance>();
        private NavigatableViewModel _viewModel;
        /// <summary>
        /// Set by Enter and cleared by Leave, so each method runs its body only when the state
        /// actually changes.
        /// </summary>
        private bool _active;

        public Context(NavigationRoot navigationRoot, string scopeKey, string contextKey, string viewModelKey, IEnumerable<string> viewAssignments) {
            _navigationRoot = navigationRoot;
            _scopeKey = scopeKey;
            _contextKey = contextKey;
            _viewModelKey = viewModelKey;
            // Copied into a new list, so later changes to the caller's sequence do not affect
            // which views are assigned.
            _viewAssignments = new List<string>(viewAssignments);
        }

        internal event EventHandler<InternalNavigatedEventArgs> ViewNavigated;

        public NavigationRequestQueue NavigationQueue {
            get {
                return _navigationQueue;
            }
        }

        public string ScopeKey {
            get {
                return _scopeKey;
            }
        }

        public string Key {
            get {
                return _contextKey;
            }
        }

        [Obsolete("Don't use the unique context key anymore! Instead use references to IContext instances.")]
        public string UniqueContextKey {
            get {
                return NavigationHelper.CreateUniqueContextKey(_scopeKey, _contextKey);
            }
        }

        IScope IContext.Scope {
            get {
                return Scope;
            }
        }

        public Scope Scope {
            get {
                // Looked up by key on every access rather than cached.
                return _navigationRoot.GetScope(_scopeKey);
            }
        }

        public NavigatableViewModel ViewModel {
            get {
                if (_viewModel != null) {
                    return _viewModel;
                }

                // When the root returns null, the field stays null and a NavigationException is
                // thrown, so the next access asks the root again.
                _viewModel = _navigationRoot.GetViewModel(_scopeKey, _contextKey, _viewModelKey);

                if (_viewModel == null) {
                    throw new NavigationException(string.Format("The NavigationalViewModel {0} is not registered.", _viewModelKey));
                }

                return _viewModel;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context is in "OnEnterContext" processing right now.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is in on enter context state; otherwise, <c>false</c>.
        /// </value>
        public bool IsInOnEnterContext { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this context is in "OnLeaveContext" processing right now.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is in on leave context state; otherwise, <c>false</c>.
        /// </value>
        public bool IsInOnLeaveContext { get; private set; }

        public bool IsViewVisible(string viewKey) {
            // A view never shown in this context counts as not visible.
            ViewInstance instance = _existingViewInstances.FirstOrDefault(vi => vi.ViewKey == viewKey);
            if (instance == null) {
                return false;
            }
            return instance.IsVisible;
        }

        public void ShowView(string viewKey, NavigationRequest<Scope, Context> navigationRequest) {
            // Runs before any lookup or state change, so a call from the wrong thread changes
            // nothing.
            _navigationRoot.EnsureNavigationThread();

            CheckViewKey(viewKey);

            // The description supplies the frame key and the view model property name when the
            // instance is first created.
            NavigatableViewDescription viewDescription = _navigationRoot.GetViewDescription(viewKey);

            ViewInstance instance = _existingViewInstances.FirstOrDefault(vi => vi.ViewKey == viewKey);
            if (instance == null) {
                // Reading ViewModel here can throw if the context's view model is not registered.
                instance = new ViewInstance(_navigationRoot, viewKey, viewDescription.FrameKey, ViewModel, viewDescription.ViewModelPropertyName);
                // Subscribing here means every later change of this view is re-raised as
                // ViewNavigated.
                instance.ViewChanged += OnViewChanged;
                _existingViewInstances.Add(instance);
            }

            instance.Show(navigationRequest);
        }

        public void HideView(string viewKey, NavigationRequest<Scope, Context> navigationRequest) {
            _navigationRoot.EnsureNavigationThread();

            CheckViewKey(viewKey);

            // Only a visible instance is hidden; a hidden or never-created view takes the branch
            // below.
            ViewInstance instance = _existingViewInstances.FirstOrDefault(vi => vi.ViewKey == viewKey && vi.IsVisible);

            // Raising the event directly still gives subscribers a completion notice for the
            // request, unless the request is internal.
            if (instance == null) {
                //The context is OnLeaveContext and the view is already not visible.
                RaiseNavigatedEvent(new InternalNavigatedEventArgs(navigationRequest));
            } else {
                instance.Hide(navigationRequest);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Calling general exception handler.")]
        public void Enter(NavigationRequest<Scope, Context> navigationRequest) {
            // A second Enter while already active is ignored.
            if (!_active) {
                _active = true;
                NavigationTicket navigationTicket = navigationRequest.NavigationTicket;
                try {
                    IsInOnEnterContext = true;
                    // An exception from OnEnterContext goes to the root's handler and is not
                    // rethrown, so the flag is reset and the scope step below still runs.
                    ViewModel.OnEnterContext(navigationTicket);
                } catch (Exception exception) {
                    _navigationRoot.ProcessException(exception);
                } finally {
                    IsInOnEnterContext = false;
                }

                Scope scope = _navigationRoot.GetScope(ScopeKey);
                // Runs even when the callback threw, so the scope's navigation can still finish.
                scope.TryCompleteContextNavigation();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Calling general exception handler.")]
        public void Leave(NavigationRequest<Scope, Context> navigationRequest) {
            if (_active) {
                _active = false;
                // The snapshot is taken before the leave callback, so the hide and dispose loops
                // below work on the instances that existed at that point.
                ViewInstance[] viewInstances = _existingViewInstances.ToArray();

                NavigationTicket navigationTicket = navigationRequest.NavigationTicket;
                try {
                    IsInOnLeaveContext = true;
                    ViewModel.OnLeaveContext(navigationTicket);
                } catch (Exception exception) {
                    _navigationRoot.ProcessException(exception);
                } finally {
                    IsInOnLeaveContext = false;
                }

                Scope scope = _navigationRoot.GetScope(ScopeKey);
                scope.TryCompleteContextNavigation();

                // Where is lazy; visibility is read when SortViewInstances copies the sequence,
                // which is after the scope step above.
                IEnumerable<ViewInstance> visibleViewInstances = viewInstances.Where(vi => vi.IsVisible);

                List<ViewInstance> sortedVisibleViewInstances = SortViewInstances(visibleViewInstances);
                foreach (ViewInstance visibleViewInstance in sortedVisibleViewInstances) {
                    // Each visible view is hidden through the root with a fresh ticket that uses
                    // the sequential trigger strategy, in the sorted order.
                    _navigationRoot.HideView(
                        Scope.Key,
                        Key,
                        visibleViewInstance.ViewKey,
                        new NavigationTicket(null, NavigationTriggerStrategy.Sequential));
                }

                // Covers every instance in the snapshot, visible or not. Only PerActiveContext
                // views are disposed; views with other lifetimes are kept.
                foreach (ViewInstance viewInstance in viewInstances) {
                    NavigatableViewDescription viewDescription = _navigationRoot.GetViewDescription(viewInstance.ViewKey);
                    if (viewDescription.Lifetime == InstanceLifetime.PerActiveContext) {
                        _navigationRoot.DisposeView(viewInstance.ViewKey);
                    }
                }
            }
        }

        public override string ToString() {
            // Uses the field, not the property, so ToString never triggers view model resolution;
            // an unresolved view model prints as empty.
            return string.Format("Context: Key='{0}', Scope='{1}' ViewModel='{2}'", _contextKey, _scopeKey, _viewModel);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private List<ViewInstance> SortViewInstances(IEnumerable<ViewInstance> instances) {
            List<ViewInstance> sortedInstances = new List<ViewInstance>(instances);
            bool done = false;
            while (!done) {
                done = true;
                // After a move the indices have shifted, so the pass stops and the while loop
                // starts again from the start.
                for (int i = 0; (i < sortedInstances.Count) && (done != false); i++) {
                    ViewInstance viewInstanceI = sortedInstances[i];
                    // An instance without a created view adds no ordering rule of its own, though
                    // it can still be moved by others.
                    if (viewInstanceI.View != null) {
                        foreach (string subViewFrameKey in viewInstanceI.View.Description.SubFrameKeys) {
                            for (int j = i + 1; j < sortedInstances.Count; j++) {
                                if (sortedInstances[j].FrameKey == subViewFrameKey) {
                                    ViewInstance viewInstanceJ = sortedInstances[j];
                                    sortedInstances.RemoveAt(j);
                                    sortedInstances.Insert(i, viewInstanceJ);
                                    done = false;
                                }
                            }
                        }
                    }
                }
            }

            return sortedInstances;
        }

        private void CheckViewKey(string viewKey) {
            // The check uses an exact string match against the keys given to the constructor.
            if (!_viewAssignments.Contains(viewKey)) {
                throw new NavigationException(string.Format("The NavigatableView {0} is not associated with the Context {1} on Scope {2}", viewKey, _contextKey, _scopeKey));
            }
        }

        private void OnViewChanged(object sender, ViewNavigationEventArgs e) {
            RaiseNavigatedEvent(new InternalNavigatedEventArgs(e.NavigationRequest));
        }

        private void RaiseNavigatedEvent(InternalNavigatedEventArgs e) {
            // With no subscribers the event is dropped.
            if (ViewNavigated != null) {
                if (e.NavigationRequest.NavigationType != NavigationType.Internal) {
                    //since the user has no way of knowing whether a request had moved the view or not and whether the entire transition 
                    //has completed, we shouldn't notify them about "Noop" actions or about consequential actions.
                    ViewNavigated(this, e);
                }
            }
        }

        public void Dispose() {
            // Disposes every existing instance, visible or not, in the same sub-frame-first order
            // used by Leave.
            List<ViewInstance> sortedVisibleViewInstances = SortViewInstances(_existingViewInstances);
            foreach (ViewInstance instance in sortedVisibleViewInstances) {
                instance.Dispose();
            }
        }
    }
}
