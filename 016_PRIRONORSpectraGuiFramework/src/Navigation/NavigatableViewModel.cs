using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public abstract class NavigatableViewModel 
        : XamlBridge.Framework.Mvvm.NotifyPropertyChangedBase
    {
        /// <summary>
        /// Called when the context which the view model and its views belongs to is entered.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public abstract void OnEnterContext(NavigationTicket navigationTicket);

        /// <summary>
        /// Called when the context which the view model and its views belongs to is left.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public abstract void OnLeaveContext(NavigationTicket navigationTicket);

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="uniqueContextKey">
        /// The key of the context. Must NOT contain scope.
        /// </param>
        /// <param name="typeDescriptor">The type descriptor.</param>
        [Obsolete("Use the constructor with the additional INavigationRoot argument.")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "uniqueContextKey")]
        protected NavigatableViewModel(XamlBridge.Framework.Base.ITypeDescriptor typeDescriptor, string uniqueContextKey)
            : base(typeDescriptor)        
        {                
        }

        /// <summary>
        /// This supplies the navigation root, scope and context for instances built with the
        /// obsolete constructor. Until it is called, those properties are null and every navigation
        /// member throws a NullReferenceException.
        /// </summary>
        internal void Initialize(INavigationRoot navigationRoot, IScope scope, IContext context)
        {
            NavigationRoot = navigationRoot;
            Scope = scope;
            Context = context;
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="context">The context that this instance belongs to.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        protected NavigatableViewModel(XamlBridge.Framework.Base.ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot)
            : base(typeDescriptor)
        {
            ParameterHelper.ThrowIfNull(context, "context");
            ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");

            NavigationRoot = navigationRoot;
            // The scope is taken from the context, so Scope and Context.Scope always refer to the
            // same object for instances built this way.
            Scope = context.Scope;
            Context = context;
        }
        /// <summary>
        /// Gets queried if the navigation stack supports stepping back. 
        /// </summary>
        /// <remarks>This method must be invoked on the UI thread.</remarks>
        /// <value>
        /// 	<c>true</c> if this instance has previous context; otherwise, <c>false</c>.
        /// </value>
        public bool HasPreviousContext
        {
            get
            {
                // Even read-only queries check the thread, because the navigation stack is only
                // touched on the UI thread.
                CheckUiThread();
                return Scope.NavigationStack.CanGoBack;
            }
        }

        /// <summary>
        /// Gets the navigation root.
        /// </summary>
        /// <value>The navigation root.</value>
        protected INavigationRoot NavigationRoot { get; private set; }

        /// <summary>
        /// Gets the context for this view model instance.
        /// </summary>
        /// <value>The context.</value>
        protected IContext Context { get; private set; }

        /// <summary>
        /// Gets the scope for this view model instance.
        /// </summary>
        /// <value>The scope.</value>
        protected IScope Scope { get; private set; }

        /// <summary>
        /// Gets the scope key.
        /// </summary>
        public string ScopeKey
        {
            get
            {
                CheckUiThread();
                return Scope.Key;
            }
        }

        /// <summary>
        /// Gets the key of the context. Does not contain the scope.
        /// </summary>
        [Obsolete("Don't use this anymore. Instead use the member Context")]
        public string UniqueContextKey
        {
            get 
            {
                CheckUiThread();
                return Context.UniqueContextKey;
            }
        }

        /// <summary>
        /// Gets the navigation stack.
        /// </summary>
        public INavigationStack NavigationStack
        {
            get
            {
                CheckUiThread();
                return Scope.NavigationStack;
            }
        }
        /// <summary>
        /// Shows the view with the specified identifier.
        /// </summary>
        /// <remarks>This method must be invoked on the UI thread.</remarks>
        /// <param name="viewKey">The view key.</param>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void ShowView(string viewKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();

            // Empty view keys are rejected with the same ArgumentNullException as null keys.
            if (string.IsNullOrEmpty(viewKey))
            {
                throw new ArgumentNullException("viewKey");
            }

            // The view is shown within this model's own scope and context. A view registered under
            // another context cannot be reached through this call.
            NavigationRoot.ShowView(Scope.Key, Context.Key, viewKey, navigationTicket);
        }

        /// <summary>
        /// Hides the view.
        /// </summary>
        /// <remarks>This method must be invoked on the UI thread.</remarks>
        /// <param name="viewKey">The view key.</param>
        public void HideView(string viewKey)
        {
            // A fresh ticket is created for each call, so no navigation data is carried along.
            HideView(viewKey, new NavigationTicket());
        }

        /// <summary>
        /// Hides the view.
        /// </summary>
        /// <remarks>This method must be invoked on the UI thread.</remarks>
        /// <param name="viewKey">The view key.</param>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void HideView(string viewKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();

            if (string.IsNullOrEmpty(viewKey))
            {
                throw new ArgumentNullException("viewKey");
            }

            NavigationRoot.HideView(Scope.Key, Context.Key, viewKey, navigationTicket);
        }

        /// <summary>
        /// Go to a new context within the same scope - keep current view.
        /// </summary>
        /// <param name="contextKey">
        /// The key of the context. Must not contain scope.
        /// </param>
        public void NavigateToContext(string contextKey)
        {
            NavigateToContext(contextKey, new NavigationTicket());
        }

        /// <summary>
        /// Go to a new context within the same scope - keep current view.
        /// </summary>
        /// <remarks>
        /// This method must be invoked on the UI thread!
        /// </remarks>
        /// <param name="contextKey">
        /// The key of the context. Must not contain scope.
        /// </param>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void NavigateToContext(string contextKey, NavigationTicket navigationTicket)
        {
            CheckUiThread();
            // The target context is always resolved within the current scope. A context key that
            // includes a scope is not expected here.
            NavigationRoot.NavigateToContext(Context.Scope.Key, contextKey, navigationTicket);
        }

        /// <summary>
        /// Go to a previous view model context within the same scope - keep current view.
        /// </summary>
        public void NavigateToPreviousContext()
        {
            NavigateToPreviousContext(new NavigationTicket());
        }

        /// <summary>
        /// Go to a previous view model context within the same scope - keep current view.
        /// </summary>
        /// <remarks>
        /// This method must be invoked on the UI thread!
        /// </remarks>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void NavigateToPreviousContext(NavigationTicket navigationTicket)
        {
            CheckUiThread();
            // The step back happens within this scope's navigation stack. HasPreviousContext
            // reports whether the stack can go back.
            NavigationRoot.NavigateToPreviousContext(Context.Scope.Key, navigationTicket);
        }

        /// <summary>
        /// Leave a context. After leaving, a previous context within the same scope is shown.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public void LeaveContext(NavigationTicket navigationTicket)
        {
            CheckUiThread();
            // After leaving, the previous context in the same scope becomes active. What happens
            // with an empty stack is decided by the navigation root.
            NavigationRoot.LeaveContext(Context.Scope.Key, navigationTicket);
        }

        /// <summary>
        /// Leave a context. After leaving, a previous context within the same scope is shown.
        /// </summary>
        public void LeaveContext()
        {
            LeaveContext(new NavigationTicket());
        }

        /// <summary>
        /// Should be used by derived classes for accessing the type descriptor of this object.
        /// </summary>
        protected internal new XamlBridge.Framework.Base.ITypeDescriptor TypeDescriptorObject
        {
            get { return base.TypeDescriptorObject; }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        private void CheckUiThread()
        {
            // The dispatcher of the current application decides thread affinity. Calls from worker
            // threads must be marshalled through that dispatcher before using any navigation
            // member.
            if (!XamlBridge.Framework.View.Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Navigation framework must be used on UI thread.");
            }
        }
    }
}
