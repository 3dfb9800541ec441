/*
 * Keeps a registry of navigation frames, views, scopes and contexts in an IoC container, and
 * drives navigation by putting requests on per-scope or per-context queues and running whichever
 * ones the queue reports as pending. Registration must come first: RegisterView fills the
 * view-description dictionary, then RegisterContext validates its view assignments, registers the
 * view model and a lazily built Context, creates the scope on demand and adds one tree item per
 * view. Those tree items are later read by the uniqueness checks, by the text rendering and by the
 * view-tree rebuild. Each navigation call builds a NavigationRequest, enqueues it and pumps the
 * queue; scope and context events then mark the request completed, dequeue it, raise the public
 * event and pump the queue again. A static slot can hold one shared root, and Dispose tears down
 * contexts, views, scopes and both containers in that order.
 */
namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Threading;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Ioc;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using PRIRONOR.Spectra.OperatingSystemInterface;

    /// <summary>
    /// Represents the root of the navigation tree that contains all registered views, scopes, context and view models.
    /// </summary>
    public class NavigationRoot : INavigationRoot, IDisposable
    {
        /// <summary>
        /// Written to only by NavigateToContext, which logs every context navigation with its scope
        /// key, context key and view model.
        /// </summary>
        private static readonly ILog TestingLogger = LogManager.GetLogger("UI_TESTING");
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NavigationRoot));

        /// <summary>
        /// Shared slot. The Instance getter fills it lazily, and the Initialize overloads fill it
        /// explicitly. DisposeInstance clears it, and so does Dispose(true) when the disposed root
        /// is the one held here.
        /// </summary>
        private static INavigationRoot _instance;

        /// <summary>
        /// Resolves view models by their unique key. Frames, scopes, contexts and views live
        /// separately in _repository, each looked up by a string key.
        /// </summary>
        private readonly IViewModelRepository _viewModelRepository;
        private readonly IocContainer _repository = new IocContainer();
        /// <summary>
        /// Holds one entry per view assigned in RegisterContext, recording its scope, context, view
        /// model type, frame and nested property. The frame and view-key checks read it, and so
        /// does the text rendering. Hide, show and dispose of the view tree use it to find a view's
        /// scope and context.
        /// </summary>
        private readonly List<NavigationTreeItem> _navigationTreeItems = new List<NavigationTreeItem>();
        /// <summary>
        /// Maps each view key to its description. RegisterView refuses a key that is already
        /// present here.
        /// </summary>
        private readonly IDictionary<string, NavigatableViewDescription> _knownViews = new Dictionary<string, NavigatableViewDescription>();
        /// <summary>
        /// Holds scope keys in creation order; only GetScope(key, true) adds to it. Rendering, the
        /// queue dump and Dispose iterate it.
        /// </summary>
        private readonly List<string> _knownScopeKeys = new List<string>();
        /// <summary>
        /// Holds context keys without their scope, so a context key used in two scopes appears
        /// once. Rendering filters it per scope through the tree items.
        /// </summary>
        private readonly List<string> _knownContextKeys = new List<string>();
        /// <summary>
        /// Holds the scopes whose ContextNavigated event is already subscribed, so
        /// ExecuteContextNavigation attaches the handler only once per scope.
        /// </summary>
        private readonly List<string> _observedScopeKeys = new List<string>();
        /// <summary>
        /// Holds the contexts whose ViewNavigated event is already subscribed, so
        /// ExecuteViewNavigation attaches the handler only once per context.
        /// </summary>
        private readonly List<IContext> _observedContexts = new List<IContext>();

        /// <summary>
        /// Holds the managed thread id captured at construction. EnsureNavigationThread rejects any
        /// other thread.
        /// </summary>
        private int _navigationThreadId;
        private bool _disposed;
        /// <summary>
        /// Set while UnhandledException subscribers run, so an exception raised during that time is
        /// not sent to them a second time.
        /// </summary>
        private bool _inExceptionHandler;

        /// <summary>
        /// Raised after the view has been successfully navigated to a specific Context object.
        /// </summary>
        public event EventHandler<NavigatedEventArgs> ContextNavigated;

        /// <summary>
        /// Raised after a specific view has been navigated.
        /// </summary>
        public event EventHandler<NavigatedEventArgs> ViewNavigated;

        /// <summary>
        /// Raised when an exception within a View occured.
        /// </summary>
        public event EventHandler<NavigationRootUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// Gets the singleton instance of the navigation root. 
        /// Use only one NavigationRoot object in your application.
        /// </summary>
        [Obsolete("Use the navigation as a service through INavigationRoot instead")]
        public static INavigationRoot Instance
        {
            get
            {
                // The first read builds a root bound to the calling thread and to
                // IocContainer.Default. Later reads return that same object until DisposeInstance
                // or Dispose empties the slot. Reading this before calling Initialize makes
                // Initialize throw, because the slot is then filled.
                return _instance ?? (_instance = new NavigationRoot(Thread.CurrentThread.ManagedThreadId, new IocViewModelRepository(IocContainer.Default)));
            }
        }

        /// <summary>
        /// Gets a value indicating whether the navigation root singleton is currently disposed.
        /// </summary>
        [Obsolete("Use the navigation as a service through INavigationRoot instead")]
        public static bool IsSingletonDisposed
        {
            // Also returns true before any root was ever created, because it only tests the slot
            // for null.
            get { return _instance == null; }
        }

        /// <summary>
        /// Disposes the navigation root singleton.
        /// </summary>
        public static void DisposeInstance()
        {
            if (_instance != null)
            {
                // The slot is emptied before Dispose runs. As a result, Dispose(true) finds
                // _instance no longer equal to this root and leaves the slot alone.
                var i = _instance;
                _instance = null;
                i.Dispose();
            }
        }

        /// <summary>
        /// Initializes the navigation root singleton for use in an application with dependency injection.
        /// </summary>
        /// <param name="servicesContainer">An IoC container for services that are used as dependencies in other services.</param>
        /// <returns>
        /// The navigation root object that has been registered at the <see cref="IocContainer"/>. 
        /// This object is also accessible through the static property <see cref="Instance"/>.
        /// </returns>
        public static INavigationRoot Initialize(IocContainer servicesContainer)
        {
            // This check is repeated in every overload, so a root can be installed only while the
            // slot is empty.
            if (_instance != null)
            {
                throw new InvalidOperationException("The navigation root singleton has already been initialized");
            }

            // Delegates to the repository overload, which fills the slot. The same root is then
            // registered as a static INavigationRoot in the caller's container so services can
            // resolve it.
            var result = Initialize(new IocViewModelRepository(servicesContainer));
            servicesContainer.RegisterStaticInstance<INavigationRoot>(result);

            return result;
        }

        /// <summary>
        /// Initializes the navigation root singleton for use in an application with custom view model handling.
        /// Not supported in machine control firmware.
        /// </summary>
        /// <param name="viewModelRepository">IoC container for view models.</param>
        /// <returns>
        /// The navigation root object that has been registered at the <see cref="IocContainer"/>. 
        /// This object is also accessible through the static property <see cref="Instance"/>.
        /// </returns>
        public static INavigationRoot Initialize(IViewModelRepository viewModelRepository)
        {
            if (_instance != null)
            {
                throw new InvalidOperationException("The navigation root singleton has already been initialized");
            }

            _instance = new NavigationRoot(viewModelRepository);

            return _instance;
        }

        /// <summary>
        /// Initializes the singleton with a specific instance of an object that inherits from the <see cref="NavigationRoot"/> class. 
        /// </summary>
        /// <param name="instance">The singleton instance.</param>
        /// <exception cref="InvalidOperationException">Singleton has already been initialized.</exception>
        public static void Initialize(INavigationRoot instance)
        {
            if (_instance != null)
            {
                throw new InvalidOperationException("The navigation root singleton has already been initialized");
            }

            _instance = instance;
        }

        /// <summary>
        /// Binds navigation to the thread that constructs the root.
        /// </summary>
        public NavigationRoot(IViewModelRepository viewModelRepository)
            : this(Thread.CurrentThread.ManagedThreadId, viewModelRepository)
        {
        }

        /// <summary>
        /// The given thread id is the only one EnsureNavigationThread accepts when requests are
        /// enqueued.
        /// </summary>
        public NavigationRoot(int navigationThreadId, IViewModelRepository viewModelRepository)
        {
            _navigationThreadId = navigationThreadId;
            _viewModelRepository = viewModelRepository;
        }

        #region Internal navigation methods

        /// <summary>
        /// Returns null for an unregistered frame key instead of throwing.
        /// </summary>
        internal NavigationFrameAdapter GetFrameAdapter(string frameKey)
        {
            NavigationFrameAdapter result;
            _repository.TryGetInstance(frameKey, out result);
            return result;
        }

        /// <summary>
        /// Resolves the view model by its unique key, then hands it this root, its scope and that
        /// scope's context. The scope is expected to be registered, because GetContext is called on
        /// the result of GetScope. Returns null when the repository has no entry for the key.
        /// </summary>
        internal NavigatableViewModel GetViewModel(string scopeKey, string contextKey, string viewModelKey)
        {
            NavigatableViewModel result;
            _viewModelRepository.TryGetInstance(viewModelKey, out result);

            if (result != null)
            {
                result.Initialize(this, GetScope(scopeKey), GetScope(scopeKey).GetContext(contextKey));
            }

            return result;
        }

        /// <summary>
        /// Explicit interface member that exposes the null-returning lookup rather than the
        /// throwing private GetScope(key, false).
        /// </summary>
        IScope INavigationRoot.GetScope(string scopeKey)
        {
            return GetScope(scopeKey);
        }

        /// <summary>
        /// Returns null when the key is not registered.
        /// </summary>
        internal Scope GetScope(string scopeKey)
        {
            Scope result;
            _repository.TryGetInstance(scopeKey, out result);
            return result;
        }

        /// <summary>
        /// What comes back depends on RegisterView. PerApplication and PerActiveContext keys were
        /// registered as deferred instances; the other lifetimes were registered as factories.
        /// Unknown keys yield null.
        /// </summary>
        public INavigatableView GetView(string viewKey)
        {
            INavigatableView result;
            _repository.TryGetInstance(viewKey, out result);
            return result;
        }

        internal void DisposeView(string viewKey)
        {
            // Throws NullReferenceException when the key is unknown, because GetView then returns
            // null and the overload below reads its Description.
            DisposeView(GetView(viewKey));
        }

        internal void DisposeView(INavigatableView view)
        {
            // The key is read first so the container entry can still be cleared after the view
            // object is disposed.
            string viewKey = view.Description.ViewKey;

            var dependencyObject = view as NavigatableView;
            if (dependencyObject != null)
            {
                dependencyObject.Dispose();
            }

            // Dropping the cached instance means the container no longer returns the disposed view
            // for this key.
            _repository.ClearCachedInstance<INavigatableView>(viewKey);
        }

        internal Context GetContext(string scopeKey, string contextKey)
        {
            Context result;
            // Contexts are stored under a key built from both scope and context, so the same
            // context key in two scopes names two separate contexts.
            string uniqueKey = NavigationHelper.CreateUniqueContextKey(scopeKey, contextKey);
            _repository.TryGetInstance(uniqueKey, out result);
            return result;
        }

        internal void EnsureNavigationThread()
        {
            // Compares against the id fixed at construction, not against the dispatcher. In this
            // class only EnqueueNavigation calls it.
            if (_navigationThreadId != Thread.CurrentThread.ManagedThreadId)
            {
                throw new UnauthorizedAccessException("Invalid cross-thread access.");
            }
        }
        #endregion

        /// <summary>
        /// Empties both containers and the bookkeeping collections, so the same view, scope and
        /// context keys can be registered again afterwards.
        /// </summary>
        public void ClearAllRegistrations()
        {
            CheckUiThread();

            _repository.UnregisterEntries();
            _viewModelRepository.UnregisterEntries();

            _navigationTreeItems.Clear();
            _knownViews.Clear();
            _knownScopeKeys.Clear();
            _knownContextKeys.Clear();
            _observedScopeKeys.Clear();
        }

        /// <summary>
        /// An empty frame key is rejected with ArgumentNullException as well as a null one. The
        /// adapter is stored as a static instance under its frame key.
        /// </summary>
        internal NavigationFrameAdapter RegisterFrameAdapter(string frameKey)
        {
            if (string.IsNullOrEmpty(frameKey))
            {
                throw new ArgumentNullException("frameKey");
            }

            var frameAdapter = new NavigationFrameAdapter(frameKey);
            _repository.RegisterStaticInstance(frameAdapter, frameKey);

            return frameAdapter;
        }

        /// <summary>
        /// Registers a view that has no sub frames and is not tied to a nested view model property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        public void RegisterView<TView>(string viewKey, InstanceLifetime instanceLifetime, string frameKey) where TView : INavigatableView, new()
        {
            RegisterView<TView>(viewKey, instanceLifetime, frameKey, NavigatableViewDescription.NoSubFrameKeys);
        }

        /// <summary>
        /// Registers a view with sub frames but no nested view model property.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        public void RegisterView<TView>(string viewKey, InstanceLifetime instanceLifetime, string frameKey, string[] subFrameKeys) where TView : INavigatableView, new()
        {
            RegisterView<TView>(viewKey, instanceLifetime, frameKey, subFrameKeys, null);
        }

        /// <summary>
        /// Registers a view. Views can get bound to a view model on registering a context.
        /// </summary>
        /// <typeparam name="TView">Type of the view.</typeparam>
        /// <param name="viewKey">Unique key of the view.</param>
        /// <param name="instanceLifetime">Describes the lifetime of the view.</param>
        /// <param name="frameKey">Frame key of the frame where the view should be placed in.</param>
        /// <param name="viewModelPropertyName">Name of the property of the hosting view model.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        public void RegisterView<TView>(string viewKey, InstanceLifetime instanceLifetime, string frameKey, string viewModelPropertyName) where TView : INavigatableView, new()
        {
            RegisterView<TView>(viewKey, instanceLifetime, frameKey, NavigatableViewDescription.NoSubFrameKeys, viewModelPropertyName);
        }

        /// <summary>
        /// Registers a view. Views can get bound to a view model on registering a context.
        /// </summary>
        /// <typeparam name="TView">Type of the view.</typeparam>
        /// <param name="viewKey">Unique key of the view.</param>
        /// <param name="instanceLifetime">Describes the lifetime of the view.</param>
        /// <param name="frameKey">Frame key of the frame where the view should be placed in.</param>
        /// <param name="subFrameKeys">String array of subframe keys within the view. Keys should only be defined within custom view classes.</param>
        /// <param name="viewModelPropertyName">Name of the property of the hosting view model.</param>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        public void RegisterView<TView>(string viewKey, InstanceLifetime instanceLifetime, string frameKey, string[] subFrameKeys, string viewModelPropertyName) where TView : INavigatableView, new()
        {
            // Guards are applied in a fixed order: the UI thread, then the key, then duplicates.
            // Nothing is stored until all of them pass.
            CheckUiThread();

            if (string.IsNullOrEmpty(viewKey))
            {
                throw new ArgumentNullException("viewKey");
            }

            if (_knownViews.ContainsKey(viewKey))
            {
                throw new ArgumentException(string.Format("The view '{0}' has already been registered.", viewKey), "viewKey");
            }

            // The description is built once and shared by every instance the creator below makes.
            var description = new NavigatableViewDescription(viewKey, instanceLifetime, frameKey, subFrameKeys, viewModelPropertyName);

            _knownViews[viewKey] = description;

            // The closure creates the view through its parameterless constructor and attaches the
            // shared description before anyone else can see it.
            Func<INavigatableView> viewCreator = () =>
            {
                TView newView = new TView();
                newView.Description = description;
                return newView;
            };

            // PerApplication and PerActiveContext views are registered as deferred instances keyed
            // by the view key. Every other lifetime is registered as a factory.
            if (instanceLifetime == InstanceLifetime.PerApplication || instanceLifetime == InstanceLifetime.PerActiveContext)
            {
                _repository.RegisterDeferredInstance(viewCreator, viewKey);
            }
            else
            {
                _repository.RegisterFactory(viewCreator, viewKey);
            }

            // PerApplication views are built during registration, so constructor failures surface
            // here rather than on the first navigation.
            if (instanceLifetime == InstanceLifetime.PerApplication)
            {
                //Preload
                GetView(viewKey);
            }
        }

        /// <summary>
        /// Gets the description for the specified view key
        /// </summary>
        /// <param name="viewKey">Unique view key</param>
        /// <returns>Registered view description object</returns>
        /// <exception cref="KeyNotFoundException">View key is not registered</exception>
        public NavigatableViewDescription GetViewDescription(string viewKey)
        {
            // Throws KeyNotFoundException for an unknown key. RegisterContext relies on this so
            // that assigning an unregistered view fails before anything is registered.
            return _knownViews[viewKey];
        }

        /// <summary>
        /// Validates the assignments, then registers the view model and a lazily built Context,
        /// assigns the context to its scope (creating the scope if needed), records the tree items
        /// and remembers the context key.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter", Justification = "Common practice for Ioc Containers")]
        public void RegisterContext<TViewModel>(string scopeKey, string contextKey, System.Collections.Generic.ICollection<string> viewAssignments) where TViewModel : NavigatableViewModel
        {
            CheckUiThread();

            if (string.IsNullOrEmpty(scopeKey))
            {
                throw new ArgumentNullException("scopeKey");
            }

            if (string.IsNullOrEmpty(contextKey))
            {
                throw new ArgumentNullException("contextKey");
            }

            Type viewModelType = typeof(TViewModel);

            // A context must be assigned at least one view.
            if (viewAssignments == null || viewAssignments.Count == 0)
            {
                throw new ArgumentException(string.Format("The parameter viewAssignments for the Context {0} is null or the list doesn't contain any objects.", contextKey));
            }

            // This loop only reads state, so a rejected assignment leaves every registry
            // unchanged.
            foreach (string viewForAssignment in viewAssignments)
            {
                var viewDescription = GetViewDescription(viewForAssignment);

                // A frame may be shared by contexts within one scope but not across scopes. If
                // view A in frame F is assigned under scope S1, a later view in F passes under S1
                // and is rejected under S2.
                if (!CheckFrameOnlyUsedInScope(scopeKey, viewDescription.FrameKey))
                {
                    throw new ArgumentException(string.Format("The Frame with name '{0}' is already used in another Navigation Scope.", viewDescription.FrameKey));
                }

                // A view key may appear in only one already-recorded assignment across all scopes
                // and contexts.
                if (!CheckViewKeyOnlyUsedOnce(viewDescription.ViewKey))
                {
                    throw new ArgumentException(string.Format("The view key with name '{0}' is used multiple times. A view key can only be used for a single ViewAssignment.", viewDescription.ViewKey));
                }
            }

            // For scope "Main", context "Home" and type HomeViewModel this yields
            // "Main_Home_HomeViewModel". Contexts only need this key to tell view models apart.
            string uniqueViewModelKey = scopeKey + '_' + contextKey + '_' + viewModelType.Name;

            _viewModelRepository.Register(this, uniqueViewModelKey, scopeKey, contextKey, viewModelType);

            // The Context is not built until its combined key is first resolved. The lambda
            // captures the caller's viewAssignments collection itself.
            _repository.RegisterDeferredInstance(() => new Context(this, scopeKey, contextKey, uniqueViewModelKey, viewAssignments), NavigationHelper.CreateUniqueContextKey(scopeKey, contextKey));

            // Scopes come into existence only here, on the first context registered for a scope
            // key.
            GetScope(scopeKey, true).AssignContext(contextKey);

            CreateNavigationTreeItems(scopeKey, contextKey, viewModelType.Name, viewAssignments);

            // The list stays free of duplicates even when several scopes share a context key.
            if (!_knownContextKeys.Contains(contextKey))
            {
                _knownContextKeys.Add(contextKey);
            }
        }

        /// <summary>
        /// Set to true only while RecreateCachedViewsOfAllScopes runs, then restored to its
        /// previous value.
        /// </summary>
        internal bool IsViewCachingDisabled { get; set; }

        #region RecreateCachedViewsOfAllScopes

        /// <summary>
        /// Node of the view nesting tree. A view whose frame is another view's sub frame becomes
        /// that view's child. The root node has no View.
        /// </summary>
        private class ViewTreeNode
        {
            public ViewTreeNode()
            {
                Children = new List<ViewTreeNode>();
            }

            public NavigatableViewDescription View { get; set; }
            public List<ViewTreeNode> Children { get; private set; }
        }

        /// <summary>
        /// Builds the tree in three passes: a node for every view, a map from each sub frame key to
        /// the view that declares it, then parent links. Example: Shell declares sub frame
        /// "Content" and sits in frame "Main"; Page sits in "Content". Page becomes Shell's child,
        /// and Shell, whose frame no view declares, becomes a child of the root.
        /// </summary>
        private ViewTreeNode BuildViewTree()
        {
            // build list of all views
            var allViews = new Dictionary<string, ViewTreeNode>();
            foreach (var view in _knownViews.Values)
            {
                var node = new ViewTreeNode { View = view };
                allViews.Add(view.ViewKey, node);
            }

            // build set of all frames
            var allSubFrames = new Dictionary<string, ViewTreeNode>();
            foreach (var view in _knownViews.Values)
            {
                foreach (var subFrameKey in view.SubFrameKeys)
                {
                    // Dictionary.Add throws ArgumentException when two views declare the same sub
                    // frame key.
                    allSubFrames.Add(subFrameKey, allViews[view.ViewKey]);
                }
            }

            // build tree structure
            var result = new ViewTreeNode();
            foreach (var view in _knownViews.Values)
            {
                // A frame that no registered view declares as a sub frame makes the view a
                // top-level child of the root.
                if (allSubFrames.ContainsKey(view.FrameKey))
                {
                    allSubFrames[view.FrameKey].Children.Add(allViews[view.ViewKey]);
                }
                else
                {
                    result.Children.Add(allViews[view.ViewKey]);
                }
            }

            return result;
        }

        /// <summary>
        /// Rebuilds every cached view while dispatching is suspended. Visible views are hidden
        /// bottom-up and recorded, all cached NavigatableView instances are disposed and dropped,
        /// and then the recorded views are shown top-down so fresh instances get created. The
        /// finally block resumes dispatching even when a step throws.
        /// </summary>
        public void RecreateCachedViewsOfAllScopes()
        {
            try
            {
                Application.Current.Dispatcher.SuspendDispatching();

                // Holds the keys of views that were visible before the rebuild. Only those keys
                // are shown again.
                var visibleViews = new Dictionary<string, bool>();

                var viewTree = BuildViewTree();

                bool oldViewCachingDisabled = IsViewCachingDisabled;
                IsViewCachingDisabled = true;

                // Hiding must happen before disposal so no visible view is disposed while it is
                // still shown.
                HideTree(viewTree, visibleViews);

                // Collects every instance the container still caches, after the views have been
                // hidden.
                var visibleNavigatableViews = _repository.CollectInstances<INavigatableView>();

                // call dispose on all native frameworks views
                foreach (var disposableView in visibleNavigatableViews.OfType<NavigatableView>())
                {
                    disposableView.Dispose();
                }

                // With the cache empty, the show pass below resolves new view instances.
                _repository.ClearCachedInstances<INavigatableView>();

                // Shows parents before children, the reverse of HideTree's order, so a nested view
                // is shown after the view whose sub frame holds it.
                ShowTree(viewTree, visibleViews);

                IsViewCachingDisabled = oldViewCachingDisabled;
            }
            finally
            {
                Application.Current.Dispatcher.ResumeDispatching();
            }
        }

        /// <summary>
        /// Post-order walk: children are hidden before their host view.
        /// </summary>
        private void HideTree(ViewTreeNode tree, Dictionary<string, bool> visibleViewsSet)
        {
            foreach (var childTree in tree.Children)
            {
                HideTree(childTree, visibleViewsSet);
            }

            string scopeKey;
            string contextKey;
            Scope scope;
            Context context;
            NavigationRequest<Scope, Context> navigationRequest;

            if (tree.View != null)
            {
                // When several tree items name this view, the last one wins. A view assigned to no
                // context keeps the empty defaults.
                scopeKey = string.Empty;
                contextKey = string.Empty;
                foreach (var navigationTreeItem in _navigationTreeItems)
                {
                    if (string.Equals(navigationTreeItem.ViewKey, tree.View.ViewKey))
                    {
                        scopeKey = navigationTreeItem.ScopeKey;
                        contextKey = navigationTreeItem.ContextKey;
                    }
                }
                scope = GetScope(scopeKey);
                context = GetContext(scopeKey, contextKey);

                // A view is hidden and recorded only when both its scope and its context resolve
                // and the context reports it visible.
                if (scope != null && context != null && context.IsViewVisible(tree.View.ViewKey))
                {
                    visibleViewsSet.Add(tree.View.ViewKey, true);

                    // hide all visible views
                    navigationRequest = new NavigationRequest<Scope, Context>(new NavigationTicket(string.Empty))
                    {
                        NavigationType = NavigationType.HideView,
                        ScopeToNavigate = scope,
                        ContextToNavigate = context,
                        KeyOfViewToNavigate = tree.View.ViewKey,
                        Trigger = NavigationTriggerStrategy.Immediately
                    };
                    // Enqueues directly on the context queue and runs HideView at once, bypassing
                    // EnqueueNavigation and TriggerPendingNavigations, so neither the thread-id
                    // check nor the pump is involved.
                    context.NavigationQueue.Enqueue(navigationRequest);
                    context.HideView(tree.View.ViewKey, navigationRequest);
                }
            }
        }

        /// <summary>
        /// Used only by Dispose. It walks children first and disposes the context mapped to each
        /// view node. A context assigned several views is reached once per view.
        /// </summary>
        private void DisposeTree(ViewTreeNode tree)
        {
            foreach (var childTree in tree.Children)
            {
                DisposeTree(childTree);
            }

            string scopeKey;
            string contextKey;
            Context context;

            if (tree.View != null)
            {
                scopeKey = string.Empty;
                contextKey = string.Empty;
                foreach (var navigationTreeItem in _navigationTreeItems)
                {
                    if (string.Equals(navigationTreeItem.ViewKey, tree.View.ViewKey))
                    {
                        scopeKey = navigationTreeItem.ScopeKey;
                        contextKey = navigationTreeItem.ContextKey;
                    }
                }

                context = GetContext(scopeKey, contextKey);
                if (context != null)
                {
                    // dispose the context of all visibile views
                    context.Dispose();
                }
            }
        }

        /// <summary>
        /// Pre-order walk: a host view is shown before the views nested in its sub frames.
        /// </summary>
        private void ShowTree(ViewTreeNode tree, Dictionary<string, bool> visibleViewsSet)
        {
            // show visible views again
            if (tree.View != null)
            {
                if (visibleViewsSet.ContainsKey(tree.View.ViewKey))
                {
                    string scopeKey = string.Empty;
                    string contextKey = string.Empty;
                    foreach (var navigationTreeItem in _navigationTreeItems)
                    {
                        if (string.Equals(navigationTreeItem.ViewKey, tree.View.ViewKey))
                        {
                            scopeKey = navigationTreeItem.ScopeKey;
                            contextKey = navigationTreeItem.ContextKey;
                        }
                    }

                    // Cannot be null for a recorded key, since HideTree recorded only views whose
                    // context resolved and the tree items have not changed since.
                    Context context = GetContext(scopeKey, contextKey);

                    var navigationRequest =
                        new NavigationRequest<Scope, Context>(new NavigationTicket(string.Empty))
                        {
                            NavigationType = NavigationType.ShowView,
                            ContextToNavigate = context,
                            ScopeToNavigate = context.Scope,
                            KeyOfViewToNavigate = tree.View.ViewKey,
                            Trigger = NavigationTriggerStrategy.Immediately
                        };
                    // As in HideTree, the request goes straight onto the context queue and runs
                    // immediately, outside the pump.
                    context.NavigationQueue.Enqueue(navigationRequest);
                    context.ShowView(tree.View.ViewKey, navigationRequest);
                }
            }

            foreach (var childTree in tree.Children)
            {
                ShowTree(childTree, visibleViewsSet);
            }
        }
        #endregion

        /// <summary>
        /// Produces an ASCII tree listing scopes, then their contexts with the view model name,
        /// then each assigned view with its frame and optional nested view model property. Each
        /// entry of the returned list is one output line.
        /// </summary>
        public IList<string> RenderNavigationTree()
        {
            CheckUiThread();

            var result = new List<string>
                {
                    "==================",
                    "| NavigationRoot |",
                    "=================="
                };

            foreach (var scope in _knownScopeKeys)
            {
                result.Add(string.Format("|------ Scope: {0,-20} -------------------------------------------", scope));

                // Tree items belonging to the current scope. Both the context filter and the
                // per-context view list draw from them.
                var itemsInScope = _navigationTreeItems.Where(item => item.ScopeKey == scope).ToList();

                // Keeps the global registration order of context keys, filtered to those that have
                // items in this scope.
                var contextKeys = _knownContextKeys.Where(c => itemsInScope.Any(i => i.ContextKey == c)).ToList();

                foreach (var context in contextKeys)
                {
                    string scopeSpacer = null;
                    string contextSpacer = null;

                    string viewModelName = null;

                    // The lambda reads the spacers and view model name when Select runs inside
                    // AddRange below, so it sees the values assigned just before that call.
                    Func<NavigationTreeItem, string> renderTreeItem = navigationTreeItem => string.Format("{0}{1}  |- View: {2,-30}  Frame: {3,-30}{4}", scopeSpacer, contextSpacer, navigationTreeItem.ViewKey, navigationTreeItem.FrameKey, navigationTreeItem.ViewModelPropertyName == null ? string.Empty : string.Format("\n{0}{1}  |   └ On nested VM: {2}.{3}", scopeSpacer, contextSpacer, viewModelName, navigationTreeItem.ViewModelPropertyName));

                    var viewTreeItemsInContext = itemsInScope.Where(item => item.ContextKey == context).ToList();

                    if (viewTreeItemsInContext.Count > 0)
                    {
                        scopeSpacer = "|";
                        contextSpacer = "  |";

                        // The last scope and the last context draw blanks instead of a vertical
                        // bar, so the tree's connecting lines stop there.
                        if (scope == _knownScopeKeys.Last())
                        {
                            scopeSpacer = " ";
                        }

                        if (context == contextKeys.Last())
                        {
                            contextSpacer = "   ";
                        }

                        // Every item of one context carries the same type name, because
                        // CreateNavigationTreeItems writes one name per context.
                        viewModelName = viewTreeItemsInContext.First().ViewModelTypeName;

                        result.Add(string.Format("{0}  |- Context: {1,-27} ViewModel: {2}", scopeSpacer, context, viewModelName));
                        result.AddRange(viewTreeItemsInContext.Select(renderTreeItem));

                        // Adds a spacer line after each context block.
                        result.Add(scopeSpacer + contextSpacer);
                    }
                }
            }

            result.Remove(result.Last());

            return result;
        }

        /// <summary>
        /// Lists each scope's queued requests. Under each request that targets a context, the
        /// pending requests in that context's queue follow, indented one level deeper.
        /// </summary>
        public string[] RenderNavigationQueues()
        {
            CheckUiThread();
            
            var result = new List<string>();

            foreach (string scopeKey in _knownScopeKeys)
            {
                // Cannot throw here, because every key in _knownScopeKeys was added together with
                // its scope registration.
                var scope = GetScope(scopeKey, false);

                var rootRequestArray = scope.NavigationQueue.GetAllRequests().ToArray();
                if (rootRequestArray.Length > 0)
                {
                    result.Add(string.Format("Scope {0}:", scopeKey));

                    foreach (var request in rootRequestArray)
                    {
                        result.Add("    " + request);

                        if (request.ContextToNavigate != null)
                        {
                            // Throws NavigationException when the request's context key is not
                            // registered in this scope.
                            var context = GetNavigationContext(scopeKey, request.ContextToNavigate.Key);
                            var contextRequestArray = context.NavigationQueue.GetAllRequests().ToArray();

                            if (contextRequestArray.Length > 0)
                            {
                                result.Add(string.Format("    Scope {0}, Context {1}:", request.ScopeToNavigate.Key, request.ContextToNavigate.Key));

                                foreach (var contextRequest in contextRequestArray)
                                {
                                    result.Add("        " + contextRequest);
                                }
                            }
                        }
                    }
                }
            }

            return result.ToArray();
        }

        #region Validation methods used during context registration

        /// <summary>
        /// Returns false when any recorded assignment puts this frame under a different scope.
        /// </summary>
        private bool CheckFrameOnlyUsedInScope(string scopeKey, string frameKey)
        {
            if (_navigationTreeItems.Any(i => (i.FrameKey == frameKey) && (i.ScopeKey != scopeKey)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when no recorded assignment uses this view key.
        /// </summary>
        private bool CheckViewKeyOnlyUsedOnce(string viewKey)
        {
            return (_navigationTreeItems.All(i => i.ViewKey != viewKey));
        }
        #endregion

        #region Navigation methods

        /// <summary>
        /// Gets the active view model of a specific scope.
        /// </summary>
        /// <param name="scopeKey">The scope key of the view model to get.</param>
        /// <param name="contextKey">The context key of the view model to get.</param>
        /// <returns>The view model if the scope has an active context, otherwise null.</returns>
        public NavigatableViewModel GetContextViewModel(string scopeKey, string contextKey)
        {
            CheckUiThread();

            NavigatableViewModel result = null;
            // GetNavigationContext throws NavigationException for an unregistered context rather
            // than returning null.
            Context context = GetNavigationContext(scopeKey, contextKey);
            if (context != null)
            {
                result = context.ViewModel;
            }

            return result;
        }

        public INavigationStack GetNavigationStack(string scopeKey)
        {
            CheckUiThread();

            // Throws NavigationException when the scope is not registered.
            var scope = GetScope(scopeKey, false);

            return scope.NavigationStack;
        }

        public string GetActiveContextKey(string scopeKey)
        {
            CheckUiThread();

            var navigationStack = GetNavigationStack(scopeKey);

            // A stack without a current entry means no context is active, and the method returns
            // null.
            if (navigationStack.CurrentEntry != null)
            {
                return navigationStack.CurrentEntry.ContextKey;
            }

            return null;
        }

        /// <summary>
        /// Navigates to a specific context in a specific scope.
        /// </summary>
        /// <param name="scopeKey">The scope.</param>
        /// <param name="contextKey">The context.</param>
        public void NavigateToContext(string scopeKey, string contextKey)
        {
            NavigateToContext(scopeKey, contextKey, null);
        }

        /// <summary>
        /// Validates the keys, builds a Sequential NavigateToContext request, enqueues it on the
        /// scope queue and pumps that queue. The request may run now or later, depending on what
        /// the queue reports as pending.
        /// </summary>
        public void NavigateToContext(string scopeKey, string contextKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();

            if (string.IsNullOrEmpty(scopeKey))
            {
                throw new ArgumentNullException("scopeKey");
            }

            if (string.IsNullOrEmpty(contextKey))
            {
                throw new ArgumentNullException("contextKey");
            }

            // Returns null for an unregistered context. The log line below reads ctx.ViewModel, so
            // the context must be registered before this call.
            var ctx = GetContext(scopeKey, contextKey);
            var scope = GetScope(scopeKey, false);

            TestingLogger.InfoFormat(CultureInfo.InvariantCulture, "NAVIGATION:\r\n\tScopeKey: ScopeKeys.{0}\r\n\tContextKey: ContextKeys.{1}\r\n\tViewModel: {2}", scopeKey, contextKey, ctx.ViewModel);

            // A null ticket is replaced by NavigationTicket.EmptyTicket. Every context-level
            // request in this class uses the Sequential trigger.
            var navigationRequest = new NavigationRequest<Scope, Context>(navigationTicket ?? NavigationTicket.EmptyTicket)
            {
                NavigationType = NavigationType.NavigateToContext,
                Trigger = NavigationTriggerStrategy.Sequential,
                ScopeToNavigate = scope,
                ContextToNavigate = ctx
            };

            var navigationQueue = scope.NavigationQueue;

            // Enqueue first so the pump sees the new request. EnqueueNavigation also enforces the
            // navigation thread.
            EnqueueNavigation(navigationQueue, navigationRequest);
            TriggerPendingNavigations(navigationQueue);
        }


        /// <summary>
        /// The request names no context; the scope itself works out which context is previous when
        /// it runs.
        /// </summary>
        public void NavigateToPreviousContext(string scopeKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();

            if (string.IsNullOrEmpty(scopeKey))
            {
                throw new ArgumentNullException("scopeKey");
            }

            var scope = GetScope(scopeKey, false);

            var navigationRequest = new NavigationRequest<Scope, Context>(navigationTicket ?? NavigationTicket.EmptyTicket)
            {
                NavigationType = NavigationType.NavigateToPreviousContext,
                Trigger = NavigationTriggerStrategy.Sequential,
                ScopeToNavigate = scope
            };

            var navigationQueue = scope.NavigationQueue;

            EnqueueNavigation(navigationQueue, navigationRequest);
            TriggerPendingNavigations(navigationQueue);
        }

        /// <summary>
        /// Same flow as NavigateToPreviousContext. The scope decides which context it leaves.
        /// </summary>
        public void LeaveContext(string scopeKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();

            if (string.IsNullOrEmpty(scopeKey))
            {
                throw new ArgumentNullException("scopeKey");
            }

            var scope = GetScope(scopeKey, false);

            var navigationRequest = new NavigationRequest<Scope, Context>(navigationTicket ?? NavigationTicket.EmptyTicket)
            {
                NavigationType = NavigationType.LeaveContext,
                Trigger = NavigationTriggerStrategy.Sequential,
                ScopeToNavigate = scope
            };

            var navigationQueue = scope.NavigationQueue;

            EnqueueNavigation(navigationQueue, navigationRequest);
            TriggerPendingNavigations(navigationQueue);
        }

        public void LeaveContext(string scopeKey)
        {
            LeaveContext(scopeKey, null);
        }

        /// <summary>
        /// Has no CheckUiThread call; the thread-id check inside EnqueueNavigation is the guard
        /// here. The request goes on the context's own queue, not the scope's.
        /// </summary>
        public void ShowView(string scopeKey, string contextKey, string viewKey, NavigationTicket navigationTicket)
        {
            if (string.IsNullOrEmpty(viewKey))
            {
                throw new ArgumentNullException("viewKey");
            }

            var context = GetNavigationContext(scopeKey, contextKey);

            var navigationRequest = new NavigationRequest<Scope, Context>(navigationTicket ?? NavigationTicket.EmptyTicket)
            {
                NavigationType = NavigationType.ShowView,
                ScopeToNavigate = context.Scope,
                ContextToNavigate = context,
                KeyOfViewToNavigate = viewKey
            };

            // A request left at Auto is turned into Immediately for view navigations.
            if (navigationRequest.Trigger == NavigationTriggerStrategy.Auto)
            {
                navigationRequest.Trigger = NavigationTriggerStrategy.Immediately;
            }

            var navigationQueue = context.NavigationQueue;

            EnqueueNavigation(navigationQueue, navigationRequest);
            TriggerPendingNavigations(navigationQueue);
        }

        public void HideView(string scopeKey, string contextKey, string viewKey, NavigationTicket navigationTicket)
        {
            if (string.IsNullOrEmpty(viewKey))
            {
                throw new ArgumentNullException("viewKey");
            }

            // Throws NavigationException when the context is not registered.
            var context = GetNavigationContext(scopeKey, contextKey);

            var navigationRequest = new NavigationRequest<Scope, Context>(navigationTicket ?? NavigationTicket.EmptyTicket)
            {
                NavigationType = NavigationType.HideView,
                ScopeToNavigate = context.Scope,
                ContextToNavigate = context,
                KeyOfViewToNavigate = viewKey
            };

            // As in ShowView, a request left at Auto becomes Immediately.
            if (navigationRequest.Trigger == NavigationTriggerStrategy.Auto)
            {
                navigationRequest.Trigger = NavigationTriggerStrategy.Immediately;
            }

            var navigationQueue = context.NavigationQueue;

            EnqueueNavigation(navigationQueue, navigationRequest);
            TriggerPendingNavigations(navigationQueue);
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "By design")]
        private void EnqueueNavigation(NavigationRequestQueue navigationQueue, NavigationRequest<Scope, Context> navigationRequest)
        {
            // Throws UnauthorizedAccessException from any thread other than the one fixed at
            // construction.
            EnsureNavigationThread();
            Logger.DebugFormat("Enqueuing  {0}", navigationRequest);
            navigationQueue.Enqueue(navigationRequest);
        }

        /// <summary>
        /// Runs every request the queue reports as pending. Context types go to the scope and view
        /// types go to the context; any other type throws NotSupportedException. Completion arrives
        /// later through the scope and context events, whose handlers call this again.
        /// </summary>
        private void TriggerPendingNavigations(NavigationRequestQueue navigationQueue)
        {
            foreach (var request in navigationQueue.GetPendingRequests())
            {
                Logger.InfoFormat("Processing {0}", request);

                switch (request.NavigationType)
                {
                    case NavigationType.NavigateToContext:
                    case NavigationType.NavigateToPreviousContext:
                    case NavigationType.LeaveContext:
                        ExecuteContextNavigation(request);
                        break;

                    case NavigationType.ShowView:
                    case NavigationType.HideView:
                        ExecuteViewNavigation(request);
                        break;

                    default:
                        throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "Queueing navigations of type {0} is not supported.", request.NavigationType));
                }
            }
        }

        #region Context navigation

        private void ExecuteContextNavigation(NavigationRequest<Scope, Context> navigationRequest)
        {
            // The request is marked Running before the scope acts on it, and it stays Running
            // until the scope's ContextNavigated event completes it.
            navigationRequest.State = NavigationRequestState.Running;

            var scope = navigationRequest.ScopeToNavigate;

            // The completion handler is attached once per scope key and is never detached in this
            // class.
            if (!_observedScopeKeys.Contains(scope.Key))
            {
                _observedScopeKeys.Add(scope.Key);
                scope.ContextNavigated += OnContextInScopeNavigated;
            }

            if (navigationRequest.NavigationType == NavigationType.NavigateToContext)
            {
                var context = navigationRequest.ContextToNavigate;
                // A NavigateToContext request without a context is not handed to the scope.
                if (context != null)
                {
                    scope.NavigateToContext(context, navigationRequest);
                }
            }
            else if (navigationRequest.NavigationType == NavigationType.NavigateToPreviousContext)
            {
                scope.NavigateToPreviousContext(navigationRequest);
            }
            else if (navigationRequest.NavigationType == NavigationType.LeaveContext)
            {
                scope.LeaveContext(navigationRequest);
            }
        }

        /// <summary>
        /// Marks the request Completed, removes it from the scope queue and then raises the public
        /// event, so subscribers see the queue without it.
        /// </summary>
        private void CompleteContextNavigation(InternalNavigatedEventArgs e)
        {
            var navigationRequest = e.NavigationRequest;

            var scope = e.NavigationRequest.ScopeToNavigate;

            navigationRequest.State = NavigationRequestState.Completed;
            scope.NavigationQueue.Dequeue(navigationRequest);

            RaisePublicContextNavigatedEvent(e);
        }

        /// <summary>
        /// Pumping after completion lets the next queued sequential request on this scope start.
        /// </summary>
        private void OnContextInScopeNavigated(object sender, InternalNavigatedEventArgs e)
        {
            CompleteContextNavigation(e);
            var scope = e.NavigationRequest.ScopeToNavigate;
            TriggerPendingNavigations(scope.NavigationQueue);
        }

        #endregion

        #region View navigation

        /// <summary>
        /// Same pattern as ExecuteContextNavigation but per context. Any request that is not
        /// ShowView is treated as HideView.
        /// </summary>
        private void ExecuteViewNavigation(NavigationRequest<Scope, Context> navigationRequest)
        {
            navigationRequest.State = NavigationRequestState.Running;

            var context = navigationRequest.ContextToNavigate;
            var viewKey = navigationRequest.KeyOfViewToNavigate;

            if (context != null)
            {
                if (!_observedContexts.Contains(context))
                {
                    _observedContexts.Add(context);
                    context.ViewNavigated += OnViewInContextNavigated;
                }

                if (navigationRequest.NavigationType == NavigationType.ShowView)
                {
                    context.ShowView(viewKey, navigationRequest);
                }
                else
                {
                    context.HideView(viewKey, navigationRequest);
                }
            }
        }

        /// <summary>
        /// Marks the view request Completed, removes it from the context queue and raises the
        /// public ViewNavigated event.
        /// </summary>
        private void CompleteViewNavigation(InternalNavigatedEventArgs e)
        {
            var navigationRequest = e.NavigationRequest;

            var context = navigationRequest.ContextToNavigate;

            navigationRequest.State = NavigationRequestState.Completed;
            context.NavigationQueue.Dequeue(navigationRequest);

            RaisePublicViewNavigatedEvent(e);
        }

        /// <summary>
        /// After a view completes, the context queue is pumped and the scope is asked to finish any
        /// context navigation that was waiting on its views.
        /// </summary>
        private void OnViewInContextNavigated(object sender, InternalNavigatedEventArgs e)
        {
            CompleteViewNavigation(e);

            var context = e.NavigationRequest.ContextToNavigate;
            var scope = e.NavigationRequest.ScopeToNavigate;

            TriggerPendingNavigations(context.NavigationQueue);
            scope.TryCompleteContextNavigation();
        }
        #endregion

        #endregion

        /// <summary>
        /// Adds one item per assigned view. The frame and nested property are copied from the
        /// view's registered description.
        /// </summary>
        private void CreateNavigationTreeItems(string scopeKey, string contextKey, string viewModelTypeName, IEnumerable<string> viewAssignments)
        {
            foreach (string viewKey in viewAssignments)
            {
                var viewDescription = GetViewDescription(viewKey);

                var item = new NavigationTreeItem(scopeKey, contextKey, viewModelTypeName, viewDescription.ViewKey, viewDescription.FrameKey, viewDescription.ViewModelPropertyName);

                _navigationTreeItems.Add(item);
            }
        }

        /// <summary>
        /// With createScopeIfNotFound the scope is created, registered and recorded in
        /// _knownScopeKeys; without it an unknown key throws NavigationException.
        /// </summary>
        private Scope GetScope(string scopeKey, bool createScopeIfNotFound)
        {
            Scope scope;
            if (!_repository.TryGetInstance(scopeKey, out scope))
            {
                if (createScopeIfNotFound)
                {
                    scope = new Scope(this, scopeKey);
                    _repository.RegisterStaticInstance(scope, scopeKey);
                    _knownScopeKeys.Add(scopeKey);
                }
                else
                {
                    throw new NavigationException(string.Format("The Scope {0} is not registered.", scopeKey));
                }
            }

            return scope;
        }

        /// <summary>
        /// The throwing counterpart of GetContext, used by the public navigation and query methods.
        /// </summary>
        private Context GetNavigationContext(string scopeKey, string contextKey)
        {
            Context context;
            string uniqueKey = NavigationHelper.CreateUniqueContextKey(scopeKey, contextKey);

            if (!_repository.TryGetInstance(uniqueKey, out context))
            {
                throw new NavigationException(string.Format("The Context {0} on Scope {1} is not registered.", contextKey, scopeKey));
            }

            return context;
        }

        private void RaisePublicContextNavigatedEvent(NavigatedEventArgs e)
        {
            // Copying the delegate to a local means the null check and the call see the same
            // subscriber list.
            var handler = ContextNavigated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void RaisePublicViewNavigatedEvent(NavigatedEventArgs e)
        {
            var handler = ViewNavigated;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #region Thread / Exception handling

        /// <summary>
        /// Asks the dispatcher whether the caller is on the UI thread. The public registration,
        /// rendering and context-navigation methods all start with this check.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void CheckUiThread()
        {
            if (!PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Navigation framework must be used on UI thread.");
            }
        }

        /// <summary>
        /// Returns whether an UnhandledException subscriber marked the exception handled. If none
        /// did, the exception is logged, the log is flushed and the application is shut down with
        /// exit code -1.
        /// </summary>
        internal bool ProcessException(Exception exception)
        {
            bool handled = RaiseUnhandledException(exception);

            if (!handled)
            {
                Logger.Error("Unhandled exception, initiating shutdown.", exception);
                OssLogManager.FlushLog();
                PRIRONOR.Spectra.XamlBridge.Framework.View.Application.Current.Shutdown(-1);
            }

            return handled;
        }

        /// <summary>
        /// Raises a public unhandled exception event and catches any eventually thrown exceptions that occur during thrown exceptions. 
        /// The plugin is therefore never able to throw an exception to the navigation root.
        /// </summary>
        /// <param name="exception">The exception.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "This is already a the last possibility to fix an exception. If the error handler throws another one there is no other possible handler.")]
        private bool RaiseUnhandledException(Exception exception)
        {
            bool handled = false;

            // While a subscriber is running, a nested call skips the event and returns false, so
            // ProcessException treats the second exception as unhandled and shuts down.
            if (!_inExceptionHandler)
            {
                _inExceptionHandler = true;
                var eventHandler = UnhandledException;
                if (eventHandler != null)
                {
                    try
                    {
                        var eventArgs = new NavigationRootUnhandledExceptionEventArgs(exception);
                        eventHandler(this, eventArgs);
                        // Only the subscribers' Handled flag decides the result; without
                        // subscribers the result stays false.
                        handled = eventArgs.Handled;
                    }
                    catch (Exception ex)
                    {
                        // A failure while logging is swallowed, so nothing escapes from the
                        // exception path.
                        try
                        {
                            Logger.Error("Exception in exception handler.", ex);
                        }
                        catch (Exception)
                        {
                            //Ignore such an exceptions.
                        }

                        handled = false;
                    }
                }

                // Reset only after the handler finishes or fails, so later exceptions reach
                // subscribers again.
                _inExceptionHandler = false;
            }

            return handled;
        }
        #endregion

        #region IDispose implementation

        /// <summary>
        /// Releases resources allocated by this object.
        /// </summary>
        public void Dispose()
        {
            // Suppressing finalization is harmless here because the class declares no finalizer.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Releases resources allocated by this object.
        /// </summary>
        /// <param name="disposing">
        /// true to supress finalizer call, false otherwise.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // Running this a second time does nothing once _disposed is set.
            if (!_disposed)
            {
                // Contexts are disposed before views, scopes and containers, children before
                // hosts.
                var viewTree = BuildViewTree();
                DisposeTree(viewTree);

                var visibleNavigatableViews = _repository.CollectInstances<INavigatableView>();

                // call dispose on all native frameworks views
                foreach (var disposableView in visibleNavigatableViews.OfType<NavigatableView>())
                {
                    // DisposeView disposes each cached NavigatableView and clears its container
                    // entry.
                    DisposeView(disposableView);
                }

                foreach (var scopeKey in _knownScopeKeys)
                {
                    (GetScope(scopeKey, false)).Dispose();
                }

                // The view model repository is disposed only when it implements IDisposable.
                var viewModelDict = _viewModelRepository as IDisposable;
                if (viewModelDict != null)
                {
                    viewModelDict.Dispose();
                }

                _repository.Dispose();

                // Empties the singleton slot only when disposing explicitly and only if this root
                // is the one held there.
                if (disposing && (_instance == this))
                {
                    _instance = null;
                }

                _disposed = true;
            }
        }
        #endregion
    }
}
