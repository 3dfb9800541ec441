using System;
using System.Linq;
using System.Reflection;
using System.Globalization;
using System.Collections.Generic;

using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Repository over view models
    /// </summary>
    public class IocViewModelRepository : IViewModelRepository, IDisposable
    {
        #region members

        /// <summary>
        /// Repository of parameters
        /// </summary>
        private readonly IocContainer _repository = new IocContainer();

        /// <summary>
        /// Services Container
        /// </summary>
        private readonly IocContainer _servicesContainer;

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the IocViewModelRepository class.
        /// </summary>
        public IocViewModelRepository(IocContainer servicesContainer)
        {
            // There is no null check here. A null container only fails once a constructor
            // parameter is not found in _repository.
            _servicesContainer = servicesContainer;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Create the view model instance
        /// </summary>
        /// <param name="navigationRoot">The navigation root for the stack in which view models are created</param>
        /// <param name="viewModelType">The view model type</param>
        /// <param name="scopeKey">The scope key for the view model</param>
        /// <param name="contextKey">The context key for the view model</param>
        /// <returns>The view model that was created</returns>
        private NavigatableViewModel CreateInstance(
            INavigationRoot navigationRoot,
            Type viewModelType,
            string scopeKey,
            string contextKey)
        {
            IScope currentScope = navigationRoot.GetScope(scopeKey);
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

            // GetConstructors returns only public instance constructors, so non-public
            // constructors are never considered.
            List<ConstructorInfo> constructorList = viewModelType.GetConstructors().ToList();
            // The list is sorted by parameter count, largest first, so the richest constructor
            // that can be fully resolved wins. For constructors with 3, 1 and 2 parameters the
            // order tried is 3, 2, 1. List.Sort is not stable, so constructors with equal counts
            // may be tried in any order.
            constructorList.Sort((lhs, rhs) =>
            {
                int leftCount = lhs.GetParameters().Length;
                int rightCount = rhs.GetParameters().Length;
                if (leftCount < rightCount)
                {
                    return 1;
                }
                else if (leftCount > rightCount)
                {
                    return -1;
                }
                else
                {
                    return 0;
                }
            });

            bool resolvedArguments;
            ParameterInfo[] paramList;
            object[] paramArray;
            object param;

            foreach (ConstructorInfo con in constructorList)
            {
                resolvedArguments = true;
                paramList = con.GetParameters();
                // A constructor with no parameters is passed over here, so a type with only a
                // parameterless constructor ends at the exception below.
                if (0 != paramList.Length)
                {
                    paramArray = new object[paramList.Length];
                    // The first parameter is reserved. A string receives the key built from the
                    // scope and context keys, an IContext receives the current context, and any
                    // other type rules the constructor out.
                    if (paramList[0].ParameterType == typeof(string))
                    {
                        paramArray[0] = NavigationHelper.CreateUniqueContextKey(scopeKey, contextKey);
                    }
                    else if (paramList[0].ParameterType == typeof(IContext))
                    {
                        paramArray[0] = currentContext;
                    }
                    else
                    {
                        continue;
                    }


                    // Each remaining parameter is looked up by its type with an empty key: first
                    // in this repository, then in the services container, then in the default
                    // container. The first hit wins.
                    for (int i = 1; i < paramList.Length; ++i)
                    {
                        if (_repository.TryGetInstance(paramList[i].ParameterType, string.Empty, out param))
                        {
                            paramArray[i] = param;
                            continue;
                        }
                        else if (_servicesContainer.TryGetInstance(paramList[i].ParameterType, string.Empty, out param))
                        {
                            paramArray[i] = param;
                            continue;
                        }
                        else if (IocContainer.Default.TryGetInstance(paramList[i].ParameterType, string.Empty, out param))
                        {
                            paramArray[i] = param;
                            continue;
                        }
                        else
                        {
                            // One unresolved parameter rejects the whole constructor, and the next
                            // one in the sorted list is tried.
                            resolvedArguments = false;
                        }
                    }

                    if (resolvedArguments)
                    {
                        // Exceptions thrown by the constructor arrive wrapped in
                        // TargetInvocationException. A type not derived from NavigatableViewModel
                        // throws InvalidCastException here.
                        return (NavigatableViewModel)(con.Invoke(paramArray));
                    }
                }
            }

            // This is reached when every constructor was skipped or had an unresolved parameter.
            throw new InvalidOperationException(string.Format(
                CultureInfo.InvariantCulture,
                "Unable to instanciate the view model for type {0}. No matching constructor was found.",
                viewModelType.Name));
        }

        /// <summary>
        /// Registers the view model
        /// </summary>
        /// <param name="navigationRoot">The navigation root</param>
        /// <param name="key">A key that can be used to identify the view model 
        /// using the TryGetInstance method.</param>
        /// <param name="scopeKey">The Scope key for the view model.</param>
        /// <param name="contextKey">The Context key for the view model.</param>
        /// <param name="viewModelType">Type of the view model.</param>
        public void Register(
            INavigationRoot navigationRoot, 
            string key, 
            String scopeKey, 
            String contextKey, 
            Type viewModelType)
        {
            // The lambda captures the root and both keys, so the scope, the context and the
            // constructor choice are resolved when the entry is requested. Creation errors surface
            // then rather than at registration.
            _repository.RegisterDeferredInstance <NavigatableViewModel>(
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
        ~IocViewModelRepository()
        {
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
            if (_disposed)
            {
                return;
            }
            // On the finalizer path the container is skipped because it may already have been
            // finalized. Repeated calls do nothing.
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
