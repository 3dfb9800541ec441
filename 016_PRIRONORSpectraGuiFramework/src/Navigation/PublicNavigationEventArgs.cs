namespace PRIRONOR.Spectra.GuiFramework.Navigation {
    using System;

    /// <summary>
    /// EventArgs that provide details about the completed navigation.
    /// </summary>
    public class NavigatedEventArgs : EventArgs {
        /// <summary>
        /// Scope and context may be null; the matching key properties are then null too.
        /// </summary>
        public NavigatedEventArgs(NavigationTicket navigationTicket, IScope scope, IContext context, string viewKey, NavigationType navigationType) {
            NavigationTicket = navigationTicket;
            Scope = scope;
            ScopeKey = scope != null ? scope.Key : null;
            ContextKey = context != null ? context.Key : null;
            ViewKey = viewKey;
            NavigationType = navigationType;
        }

        /// <summary>
        ///  Gets the ticket of the navigation.
        /// </summary>
        public NavigationTicket NavigationTicket { get; private set; }
        /// <summary>
        /// Gets the scope that has been navigated to.
        /// </summary>
        public IScope Scope { get; private set; }
        /// <summary>
        /// Gets the key of the scope that has been navigated to.
        /// </summary>
        public string ScopeKey { get; private set; }
        /// <summary>
        /// Gets the key of the context that has been navigated to.
        /// </summary>
        public string ContextKey { get; private set; }
        /// <summary>
        /// Gets the key of the view that has been navigated to.
        /// </summary>
        public string ViewKey { get; private set; }
        /// <summary>
        /// Gets the navigation type.
        /// </summary>
        public NavigationType NavigationType { get; private set; }
    }

    /// <summary>
    /// Carries the originating request so internal listeners can read its NavigationType and the
    /// targets it names.
    /// </summary>
    internal class InternalNavigatedEventArgs : NavigatedEventArgs {
        internal InternalNavigatedEventArgs(NavigationRequest<Scope, Context> navigationRequest)
            : base(navigationRequest.NavigationTicket, navigationRequest.ScopeToNavigate, navigationRequest.ContextToNavigate, navigationRequest.KeyOfViewToNavigate, navigationRequest.NavigationType) {
            NavigationRequest = navigationRequest;
        }

        public NavigationRequest<Scope, Context> NavigationRequest { get; private set; }
    }
}
