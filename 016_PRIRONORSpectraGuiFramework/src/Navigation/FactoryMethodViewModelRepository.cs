using System;
using System.Globalization;
using System.Collections.Generic;

using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Repository over view models
    /// </summary>
    public class FactoryMethodViewModelRepository : IViewModelRepository, IDisposable
    {
        #region members

        /// <summary>
        /// Factory method delegate.
        /// </summary>
        /// <param name="scope">Scope for the view model.</param>
        /// <param name="context">Context in which the view model is created.</param>
        /// <param name="navigationRoot">The navigation root for the current navigation stack.</param>
        /// <returns>The view model that was created.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
            "Microsoft.Design", 
            "CA1034:NestedTypesShouldNotBeVisible")]
        public delegate NavigatableViewModel FactoryMethod(
            IScope scope,
            IContext context,
            INavigationRoot navigationRoot);

        /// <summary>
        /// Factory methods
        /// </summary>
        private Dictionary<Type, FactoryMethod> _factoryMethods;

        /// <summary>
        /// Repository of parameters
        /// </summary>
        private readonly IocContainer _repository = new IocContainer();

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the FactoryMethodViewModelRepository class.
        /// </summary>
        public FactoryMethodViewModelRepository()
        {
            _factoryMethods = new Dictionary<Type, FactoryMethod>();
        }

        #endregion

        #region methods

        /// <summary>
        /// Registers the view model factory
        /// </summary>
        /// <typeparam name="TViewModel">The view model</typeparam>
        /// <param name="factoryMethod">The factory</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
            "Microsoft.Design", 
            "CA1004:GenericMethodsShouldProvideTypeParameter")]
        public void RegisterViewModelFactory<TViewModel>(FactoryMethod factoryMethod)
        {
            // Types are matched exactly, so a second registration for the same TViewModel throws
            // instead of replacing the first. A base or derived type needs its own entry.
            if (_factoryMethods.ContainsKey(typeof(TViewModel)))
            {
                throw new ArgumentException(
                    "A factory method for this view model type has already been registered.");
            }

            // The entry is keyed by TViewModel, and CreateInstance looks it up by the
            // viewModelType given to Register, so both must be the same Type object.
            _factoryMethods.Add(typeof(TViewModel), factoryMethod);
        }

        /// <summary>
        /// Create the view model instance
        /// </summary>
        /// <param name="navigationRoot">The navigation root for the stack in which view models are created</param>
        /// <param name="viewModelType">The type of the view model</param>
        /// <param name="scopeKey">The scope key for the view model</param>
        /// <param name="contextKey">The context key for the view model</param>
        /// <returns>The view model that was created</returns>
        private NavigatableViewModel CreateInstance(
            INavigationRoot navigationRoot, 
            Type viewModelType,
            string scopeKey, 
            string contextKey)
        {
            // This check runs before the scope and context lookups, so an unregistered type is
            // reported even when the keys are also wrong.
            if (!_factoryMethods.ContainsKey(viewModelType))
            {
                throw new InvalidOperationException(string.Format(
                    CultureInfo.InvariantCulture,
                    "A factory method for view model {0} has not been registered", 
                    viewModelType.FullName));
            }

            IScope currentScope = navigationRoot.GetScope(scopeKey);
            // The context is only looked up once a scope exists, which is why a missing scope is
            // reported ahead of a missing context.
            IContext currentContext = currentScope == null ? null : currentScope.GetContext(contextKey);
            if (currentScope == null)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture, 
                    "Scope {0} is not defined.", 
                    scopeKey));
            }

            if (currentContext == null)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.CurrentCulture, 
                    "Context {0} is not defined.", 
                    contextKey));
            }

            // Whatever the factory returns, including null, goes back to the container. A null
            // result makes TryGetInstance report false.
            return _factoryMethods[viewModelType].Invoke(
                currentScope, 
                currentContext, 
                navigationRoot);
        }

        /// <summary>
        /// Registers the view model
        /// </summary>
        /// <param name="navigationRoot">The navigation stack this view model is a part of.</param>
        /// <param name="key">A key that can be used to identify the view model</param>
        /// <param name="scopeKey">The Scope key for the view model.</param>
        /// <param name="contextKey">The Context key for the view model.</param>
        /// <param name="viewModelType">The type of the view model.</param>
        public void Register(
            INavigationRoot navigationRoot, 
            string key, 
            String scopeKey, 
            String contextKey, 
            Type viewModelType)
        {
            // The lambda captures the root and both keys, so the scope, the context and the
            // factory are resolved when the entry is requested, not here. A missing factory, scope
            // or context only surfaces at that point.
            _repository.RegisterDeferredInstance<NavigatableViewModel>(
                () =>
                {
                    return CreateInstance(navigationRoot, viewModelType, scopeKey, contextKey);
                },
                key);
        }

        /// <summary>
        /// Get's an instance of the view model using the specified key.
        /// </summary>
        /// <param name="key">The key used to retrieve the instance.</param>
        /// <param name="viewModel">The view model that was retrieved.</param>
        /// <returns>Returns true if the view model was found.</returns>
        public bool TryGetInstance(string key, out NavigatableViewModel viewModel)
        {
            // A missing key and an entry that resolves to null both give false, with viewModel set
            // to null.
            if (!_repository.TryGetInstance(key, out viewModel))
            {
                viewModel = null;
                return false;
            }
            else
            {
                if (null == viewModel)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Removes the custom entries from the current IoC container
        /// </summary>
        public void UnregisterEntries()
        {
            _repository.UnregisterEntries();
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~FactoryMethodViewModelRepository()
        {
            // This is the finalizer path, so the owned container is left alone because it may
            // already have been finalized.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Disposes the instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Performs the actual disposal.
        /// </summary>
        /// <param name="disposing">If true then the method is being called 
        /// via the dispose method.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls do nothing, so Dispose may be called more than once.
            if (_disposed)
            {
                return;
            }
            if (disposing)
            {
                _repository.Dispose();
            }
            _disposed = true;
        }

        /// <summary>
        /// Whether the instance has been disposed
        /// </summary>
        private bool _disposed;
    }
}
