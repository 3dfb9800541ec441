/*
 * Declares the central navigation contract, which is disposable. Views are registered by key with
 * an InstanceLifetime, a frame and optionally sub-frames and a view model property name. Contexts
 * are registered per scope key with a view model type and their view assignments. Navigation is
 * requested per scope: to a context, to the previous context, leaving the context, or showing and
 * hiding a single view, several of these with a NavigationTicket. Queries return view models,
 * stacks, scopes, views and the active context key. Text renderings of the tree and the queues are
 * also available. Events report context navigations, view navigations and unhandled exceptions.
 */
using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    public interface INavigationRoot : IDisposable
    {
        event EventHandler<NavigatedEventArgs> ContextNavigated;

        event EventHandler<NavigatedEventArgs> ViewNavigated;

        event EventHandler<NavigationRootUnhandledExceptionEventArgs> UnhandledException;

        /// <summary>
        /// The view type is passed only as a type argument, which CA1004 flags. The new()
        /// constraint allows an instance to be built from that type alone.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void RegisterView<TView>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey) where TView : INavigatableView, new();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void RegisterView<TView>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey,
            string[] subFrameKeys) where TView : INavigatableView, new();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void RegisterView<TView>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey,
            string viewModelPropertyName) where TView : INavigatableView, new();

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void RegisterView<TView>(string viewKey,
            InstanceLifetime instanceLifetime,
            string frameKey,
            string[] subFrameKeys,
            string viewModelPropertyName) where TView : INavigatableView, new();

        /// <summary>
        /// TViewModel must derive from NavigatableViewModel. The context is keyed by both scopeKey
        /// and contextKey, and viewAssignments names the views tied to it.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1004:GenericMethodsShouldProvideTypeParameter")]
        void RegisterContext<TViewModel>(string scopeKey, string contextKey, ICollection<string> viewAssignments)
            where TViewModel : NavigatableViewModel;

        void ClearAllRegistrations();

        NavigatableViewModel GetContextViewModel(string scopeKey, string contextKey);

        INavigationStack GetNavigationStack(string scopeKey);

        void RecreateCachedViewsOfAllScopes();

        void NavigateToContext(string scopeKey, string contextKey);

        void NavigateToContext(string scopeKey, string contextKey, NavigationTicket navigationTicket);

        /// <summary>
        /// This member exists only in a ticket-taking form, unlike NavigateToContext and
        /// LeaveContext, which also have overloads without a ticket.
        /// </summary>
        void NavigateToPreviousContext(string scopeKey, NavigationTicket navigationTicket);

        void LeaveContext(string scopeKey, NavigationTicket navigationTicket);

        void LeaveContext(string scopeKey);

        string GetActiveContextKey(string scopeKey);

        /// <summary>
        /// Designed for internal use only!
        /// </summary>
        /// <param name="scopeKey">The scope key to search for the context.</param>
        /// <returns>The scope instance</returns>
        IScope GetScope(string scopeKey);

        INavigatableView GetView(string viewKey);

        /// <summary>
        /// The navigation tree renders as a list of strings and the queues as a string array.
        /// </summary>
        IList<string> RenderNavigationTree();

        string[] RenderNavigationQueues();

        /// <summary>
        /// Addresses one view inside a scope and context, and always takes a ticket.
        /// </summary>
        void ShowView(string scopeKey, string contextKey, string viewKey, NavigationTicket navigationTicket);

        void HideView(string scopeKey, string contextKey, string viewKey, NavigationTicket navigationTicket);
    }
}
