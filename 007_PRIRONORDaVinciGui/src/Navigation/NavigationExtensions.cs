namespace PRIRONOR.DaVinci.Gui.Navigation
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    #region Navigation extensions

    /// <summary>
    ///   Provides extension methods for navigation specific to DaVinci.
    /// </summary>
    public static class NavigationExtensions
    {
        #region NavigateToContext

        /// <summary>
        ///   Activates the view with the specified key.
        /// </summary>
        /// <param name="navigationRoot">Navigation hub instance.</param>
        /// <param name="scopeKey">Key for the region to navigate to.</param>
        /// <param name="contextKey">Key for the activation to navigate to.</param>
        /// <param name="asyncCallback">Method to be executed once the view has been activated.</param>
        public static void NavigateToContext(this INavigationRoot navigationRoot, string scopeKey, string contextKey, Action asyncCallback)
        {
            // Passes the empty ticket, so the target view model gets no extra values to steer its
            // behaviour.
            NavigateToContext(navigationRoot, scopeKey, contextKey, NavigationTicket.EmptyTicket, asyncCallback);
        }

        /// <summary>
        ///   Activates the view with the specified key.
        /// </summary>
        /// <param name="navigationRoot">Navigation hub instance.</param>
        /// <param name="scopeKey">Key for the region to navigate to.</param>
        /// <param name="contextKey">Key for the activation to navigate to.</param>
        /// <param name="navigationTicket">A set of values that help the target viewmodel to control its behavior.</param>
        /// <param name="asyncCallback">Method to be executed once the view has been activated.</param>
        [SuppressMessage("Microsoft.Concurrency", "CA8001:AvoidLockingOnPubliclyAccessibleInstance", Justification = "Object is instance-private.")]
        public static void NavigateToContext(this INavigationRoot navigationRoot, string scopeKey, string contextKey, NavigationTicket navigationTicket, Action asyncCallback)
        {
            ParameterHelper.ThrowIfNull(asyncCallback, "asyncCallback");

            // Guards against concurrent execution of the contextNavigatedHandler
            var callbackExecuted = false;

            // Declared before it is assigned so the lambda can refer to itself and unsubscribe
            // from inside its own body.
            EventHandler<NavigatedEventArgs> contextNavigatedHandler = null;
            contextNavigatedHandler = (sender, args) =>
                {
                    // Other scopes and contexts raise this event too; only the activation of the
                    // requested context may consume the handler and run the callback.
                    if (args.NavigationType != NavigationType.NavigateToContext || args.ContextKey != contextKey)
                    {
                        return;
                    }

                    navigationRoot.ContextNavigated -= contextNavigatedHandler;

                    // Execute the callback if it wasn't already executed
                    var removeFromList = true;
                    // The event handler and the direct check after navigating can both reach this
                    // point; the shared flag, set under the lock, lets exactly one of them run the
                    // callback.
                    lock (Lock)
                    {
                        if (callbackExecuted)
                        {
                            removeFromList = false;
                        }
                        callbackExecuted = true;
                    }

                    // The name is misleading: this is true only for the path that claimed the
                    // callback first.
                    if (removeFromList)
                    {
                        CallAsyncOnUiWorker(asyncCallback);
                    }
                };
            // Subscribes before navigating so an activation raised during NavigateToContext is not
            // missed.
            navigationRoot.ContextNavigated += contextNavigatedHandler;

            // Activate
            navigationRoot.NavigateToContext(scopeKey, contextKey, navigationTicket);

            // The view could already be active. If so, the ContextNavigated event will never fire.
            if (navigationRoot.GetActiveContextKey(scopeKey) == contextKey)
            {
                // The event will not arrive, so the handler is removed to keep it from lingering
                // on the navigation root.
                navigationRoot.ContextNavigated -= contextNavigatedHandler;

                // Execute the callback if it wasn't already executed
                var removeFromList = true;
                lock (Lock)
                {
                    if (callbackExecuted)
                    {
                        removeFromList = false;
                    }
                    callbackExecuted = true;
                }

                if (removeFromList)
                {
                    CallAsyncOnUiWorker(asyncCallback);
                }
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The callback is queued on the worker registered as "GuiWorker" instead of running on the
        /// caller's thread, so it always runs asynchronously.
        /// </summary>
        private static void CallAsyncOnUiWorker(Action asyncCallback)
        {
            IWorker worker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            worker.DoTask(asyncCallback);
        }

        #endregion

        #region Fields

        /// <summary>
        /// One lock shared by every navigation call; it only guards the short flag check and set,
        /// so contention stays small.
        /// </summary>
        private static readonly object Lock = new object();

        #endregion
    }

    #endregion
}
