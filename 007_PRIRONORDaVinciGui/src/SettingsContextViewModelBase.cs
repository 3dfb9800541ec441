/*
 * Base view model for settings screens that tracks unsaved changes for itself and for registered
 * nested child view models. Its Back and Confirm commands apply, discard or ask the user before
 * navigating back, and it applies changes inside a lock transaction scope with a volatile
 * enlistment, so a rollback reverts the view model through OnDiscardChanges. While a view or
 * context navigation it started is still pending, it shows an invisible busy indicator and stays
 * subscribed to the NavigationRoot events. OnEnterContext resets the change flag and reads block
 * and permission state, and OnLeaveContext or Dispose release resources, unsubscribe and clear the
 * pending lists and children. Derived classes supply ApplyChanges, DiscardChanges and
 * ReleaseResources.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.Gui.Screens.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Base class which provides properties BackCommand and ConfirmCommand for typical admin system views.
    /// </summary>
    public abstract class SettingsContextViewModelBase : NavigatableViewModel, ISettingsContext
    {
        /// <summary>
        /// Set by the first managed Dispose, so OnReleaseResources runs at most once through
        /// Dispose; OnLeaveContext calls it without consulting this flag.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Filled in OnEnterContext from the permission service and changed nowhere else.
        /// </summary>
        private bool _cannotConfigureSystem;
        /// <summary>
        /// Own change flag only; the HasChanges getter also ORs in every child's flag.
        /// </summary>
        private bool _hasChanges;
        private bool _isBalanceBlocked;
        private string _title;
        /// <summary>
        /// Contexts whose ContextNavigated event has not arrived yet; while non-empty, the busy
        /// indicator stays up and OnContextNavigated stays subscribed. Entries may repeat, and each
        /// copy needs its own event.
        /// </summary>
        private readonly List<IContext> _contextsOfPendingNavigations;
        /// <summary>
        /// View keys passed to ShowView whose ViewNavigated event has not arrived yet; duplicates
        /// are kept, and each event removes one occurrence.
        /// </summary>
        private readonly List<string> _viewKeysOfPendingNavigations;
        /// <summary>
        /// Id returned by ShowInvisible for the indicator this instance raised; Guid.Empty means
        /// this instance has none to hide.
        /// </summary>
        private Guid _actualDisplayedBusyIndicatorGuid;
        /// <summary>
        /// Resolved in OnEnterContext and nulled on release; the show path dereferences it without
        /// a null check, so pending-navigation tracking requires OnEnterContext to have run first.
        /// </summary>
        private IBusyIndicatorService _busyIndicatorService;
        /// <summary>
        /// Injected factory used by OnApplyChanges, whose CurrentTransaction is where the view
        /// model enlists; SaveWithinTransaction resolves its own factory from the service locator
        /// instead.
        /// </summary>
        private readonly ILockTransactionScopeFactory _transactionService;
        /// <summary>
        /// Children registered by derived classes; their HasChanges feeds this one, they are
        /// applied or reloaded together with it, and the list is emptied on release.
        /// </summary>
        private readonly List<INestedSettingsViewModel> _childViewModels = new List<INestedSettingsViewModel>(); 

        /// <summary>
        /// Derived view models call this with their own type descriptor so the six shared bindable
        /// properties are exposed under these names; the names must match the strings raised
        /// through OnPropertyChanged.
        /// </summary>
        protected static void MapSettingsProperties<TViewModel>(ITypeDescriptor<TViewModel> typeDescriptor) where TViewModel : SettingsContextViewModelBase
        {
            typeDescriptor.MapProperty<string>("Title", vm => vm.Title);
            typeDescriptor.MapProperty<bool>("IsBalanceBlocked", vm => vm.IsBalanceBlocked);
            typeDescriptor.MapProperty<bool>("CannotConfigureSystem", vm => vm.CannotConfigureSystem);
            typeDescriptor.MapProperty<bool>("IsBlockedOrCannotConfigure", vm => vm.IsBlockedOrCannotConfigure);
            typeDescriptor.MapProperty<ICommand>("BackCommand", vm => vm.BackCommand);
            typeDescriptor.MapProperty<ICommand>("ConfirmCommand", vm => vm.ConfirmCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SettingsContextViewModelBase"/> class.
        /// </summary>
        /// <param name="typeDescriptor">The type descriptor.</param>
        /// <param name="context">The context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        /// <param name="transactionService">The transaction service.</param>
        protected SettingsContextViewModelBase(ITypeDescriptor typeDescriptor, IContext context, INavigationRoot navigationRoot, ILockTransactionScopeFactory transactionService)
            : base(typeDescriptor, context, navigationRoot)
        {
            // Construction fails when no transaction factory is given, because OnApplyChanges
            // relies on it.
            _transactionService = ParameterHelper.ThrowIfNull(transactionService, "transactionService");
            // Confirm also ends in HandleBackCommand, so both commands leave the context through
            // the same change check.
            BackCommand = new RelayCommand(HandleBackCommand);
            ConfirmCommand = new RelayCommand(HandleConfirmCommand);
            _viewKeysOfPendingNavigations = new List<string>();
            _contextsOfPendingNavigations = new List<IContext>();
        }

        /// <summary>
        /// Shows the view with the specified key.
        /// </summary>
        /// <param name="viewKey">The view key.</param>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public new void ShowView(string viewKey, NavigationTicket navigationTicket)
        {
            // The key is registered before the base navigates so that a ViewNavigated event raised
            // during base.ShowView can be matched; registering afterwards would leave the key
            // pending and the indicator shown. This runs only for calls made through this type,
            // because the method hides the base member rather than overriding it.
            PrepareViewNavigationDetection(viewKey);
            base.ShowView(viewKey, navigationTicket);
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SettingsContextViewModelBase"/> cannot configure system.
        /// During setup this needs to be true so that BackCommand and ConfirmCommand are disabled 
        /// </summary>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public bool CannotConfigureSystem
        {
            get
            {
                return _cannotConfigureSystem;
            }

            // Only OnEnterContext assigns this, and it also notifies IsBlockedOrCannotConfigure
            // because that property is computed from this one.
            private set
            {
                if (_cannotConfigureSystem == value)
                {
                    return;
                }

                _cannotConfigureSystem = value;
                OnPropertyChanged("CannotConfigureSystem");
                OnPropertyChanged("IsBlockedOrCannotConfigure");
            }
        }

        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public string Title
        {
            get
            {
                return _title;
            }

            protected set
            {
                // Notification is skipped when the same string is assigned again, including null
                // to null.
                if (_title == value)
                {
                    return;
                }

                _title = value;
                OnPropertyChanged("Title");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="SettingsContextViewModelBase"/> is balance blocked.
        /// </summary>
        /// <value>
        /// <c>true</c> if balance blocked; otherwise, <c>false</c>.
        /// </value>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public bool IsBalanceBlocked
        {
            get
            {
                return _isBalanceBlocked;
            }

            // Like CannotConfigureSystem, this is assigned only on context entry and also raises
            // the combined property.
            private set
            {
                if (_isBalanceBlocked == value)
                {
                    return;
                }

                _isBalanceBlocked = value;
                OnPropertyChanged("IsBalanceBlocked");
                OnPropertyChanged("IsBlockedOrCannotConfigure");
            }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="SettingsContextViewModelBase"/> is blocked or cannot configure.
        /// </summary>
        /// <value>
        /// If blocked or cannot configure <c>true</c>; otherwise, <c>false</c>.
        /// </value>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public bool IsBlockedOrCannotConfigure
        {
            get
            {
                // For example, an unblocked balance with ConfigureSystem denied gives false ||
                // true, which is true, and bound controls are disabled.
                return IsBalanceBlocked || CannotConfigureSystem;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this context has changes.
        /// </summary>
        /// <value>
        /// If this context has changes: <c>true</c>;
        /// otherwise, <c>false</c>.
        /// </value>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        protected virtual bool HasChanges
        {
            get
            {
                // Combined result: with the own flag false and one child reporting changes, this
                // returns true. Setting HasChanges to false therefore does not clear the children,
                // and the getter can still return true afterwards.
                return _hasChanges || _childViewModels.Any(vm => vm.HasChanges);
            }
            set
            {
                // The setter compares and stores only the own flag, so a child's change raises no
                // HasChanges notification here.
                if (_hasChanges == value)
                {
                    return;
                }

                _hasChanges = value;
                OnPropertyChanged("HasChanges");
            }
        }

        /// <summary>
        /// Gets the back command.
        /// </summary>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public ICommand BackCommand { get; private set; }

        /// <summary>
        /// Gets the confirm command.
        /// </summary>
        [Bindable(BindableSupport.Default, BindingDirection.OneWay)]
        public ICommand ConfirmCommand { get; private set; }

        /// <summary>
        /// Gets the AuditTrail service.
        /// </summary>
        /// <value>The AuditTrail service.</value>
        protected static IAuditTrailService AuditTrail
        {
            get
            {
                return ServiceLocator.Default.GetInstance<IAuditTrailService>();
            }
        }

        /// <summary>
        /// <para>Called when the navigation manager entered the context of the derived class</para>
        /// <para>Example: The navigation manager executed Navigate("MyContextKey"), where "MyContextKey" is the context key of the derived class</para>
        /// </summary>
        /// <param name="navigationTicket">Identifies the navigation via its mandantory Key, supporting the passage of any kind of data via Property</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // Clears only the own flag on entry; child flags are left as they are.
            HasChanges = false;
            // Any block state other than Unblocked counts as blocked.
            IsBalanceBlocked = ServiceLocator.Default.GetInstance<IDaVinciApplication>().BlockState != BlockState.Unblocked;
            // The permission check runs on every entry, so a change of user is picked up the next
            // time the context is entered.
            CannotConfigureSystem = !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureSystem);
            // The service must be stored before the next line, because registering the pending
            // context can call ShowInvisible on it.
            _busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            // The view model's own context stays pending until ContextNavigated reports its key
            // and scope.
            PrepareContextNavigationDetection(Context);
        }

        /// <summary>
        /// <para>Called when the navigation manager left the context of the derived class</para>
        /// <para>Example: The navigation manager executed <see cref="NavigatableViewModel.Context"/>.Close() or the navigation manager navigated to a different context</para>
        /// </summary>
        /// <param name="navigationTicket">Identifies the navigation via its mandantory Key, supporting the passage of any kind of data via Property</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Leaving releases the same resources as Dispose, but does not set _disposed, so a
            // later Dispose runs OnReleaseResources again.
            OnReleaseResources();
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Release happens before the flag is set and before the base Dispose, so derived
                // ReleaseResources still sees the instance in its live state.
                OnReleaseResources();
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void OnReleaseResources()
        {
            // The derived cleanup runs first, and the indicator is then hidden with the stored id
            // before the service reference is dropped; nulling the service first would skip the
            // hide.
            ReleaseResources();
            HideBusyIndicatorIfShown();
            _busyIndicatorService = null;
            NavigationRoot.ContextNavigated -= OnContextNavigated;
            NavigationRoot.ViewNavigated -= OnViewNavigated;
            // Emptying both lists makes the next Prepare call see a count of 0 and subscribe
            // again.
            _contextsOfPendingNavigations.Clear();
            _viewKeysOfPendingNavigations.Clear();
            _childViewModels.Clear();
        }

        /// <summary>
        /// Releases the resources.
        /// </summary>
        protected abstract void ReleaseResources();

        /// <summary>
        /// Resolves the service from the locator on each call rather than using the field, so it
        /// does not depend on OnEnterContext having stored it.
        /// </summary>
        protected virtual void ShowBusyIndicatorDuringActions(params Action[] actions)
        {
            var busyIndicatorService = ServiceLocator.Default.GetInstance<IBusyIndicatorService>();
            busyIndicatorService.ShowDuringActions(actions);
        }

        #region Handle BackCommand
        /// <summary>
        /// Handles the confirm command.
        /// </summary>
        private void HandleConfirmCommand()
        {
            // With changes, the apply step runs and then HandleBackCommand. Apply clears this
            // flag, so Back navigates at once unless a child still reports changes, in which case
            // it asks to discard.
            if (OnAskedHasChanges())
            {
                ShowBusyIndicatorDuringActions(
                    () =>
                    {
                        OnApplyChanges();
                        HasChanges = false;
                    },
                    HandleBackCommand);
            }
            else
            {
                // Use the BeginInvoke in order that Mouse and Touch media events will be processed correctly
                Application.Current.Dispatcher.BeginInvoke((Action)(HandleBackCommand));
            }
        }

        /// <summary>
        /// Handles the back command.
        /// </summary>
        private void HandleBackCommand()
        {
            if (OnAskedHasChanges())
            {
                // Only DestructiveAccept discards and navigates back; any other answer keeps the
                // user on the screen with the edits intact.
                GlobalDialogs.AskDiscardChanges(workaction =>
                {
                    if (workaction == Workaction.DestructiveAccept)
                    {
                        OnDiscardChanges();
                        NavigateToPreviousContext();
                    }
                });
            }
            else
            {
                NavigateToPreviousContext();
            }
        }
        #endregion

        /// <summary>
        /// Navigates the forward.
        /// </summary>
        /// <param name="contextKey">The context key.</param>
        protected void NavigateForward(string contextKey)
        {
            // Same check as OnAskedHasChanges, so changes in any child also trigger the
            // confirmation dialog.
            if (HasChanges)
            {
                RequestForChangeConfirmation(contextKey);
            }
            else
            {
                // With nothing to confirm, navigation happens immediately with the SlideInRight
                // ticket.
                NavigateToContext(
                    contextKey,
                    new NavigationTicket("SlideInRight"));
            }
        }

        /// <summary>
        /// Called when a setting changed.
        /// </summary>
        /// <param name="propertyName">The name of the changed setting.</param>
        protected void OnSettingChanged(string propertyName)
        {
            // The flag is set before the property notification, so handlers reacting to
            // propertyName already see HasChanges as true.
            HasChanges = true;
            OnPropertyChanged(propertyName);
        }

        protected virtual void SaveWithinTransaction(Action saveAction)
        {
            // Complete is reached only if saveAction returns without throwing.
            using (ITransactionScope scope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                saveAction();
                scope.Complete();
            }
        }

        protected void AddChildViewModel(INestedSettingsViewModel childViewModel)
        {
            // Duplicates are ignored under the list's default equality, so a child is applied or
            // reloaded once per pass.
            if (!_childViewModels.Contains(childViewModel))
            {
                _childViewModels.Add(childViewModel);
            }
        }

        protected void RemoveChildViewModel(INestedSettingsViewModel childViewModel)
        {
            // Unknown children are ignored, so removal can be called repeatedly.
            if (_childViewModels.Contains(childViewModel))
            {
                _childViewModels.Remove(childViewModel);
            }
        }

        /// <summary>
        /// The default reports valid; overrides add the actual checks.
        /// </summary>
        public virtual bool OnValidityChecked()
        {
            return true;
        }

        /// <summary>
        /// Public wrapper that exposes the protected HasChanges, including children, to callers of
        /// the interface.
        /// </summary>
        public bool OnAskedHasChanges()
        {
            return HasChanges;
        }

        public virtual void OnApplyChanges()
        {
            using (ITransactionScope scope = _transactionService.CreateLockTransactionScope())
            {
                var viewModelEnlistment = new ViewModelEnlistment(this);
                // The enlistment ties this view model to the transaction outcome, so a rollback
                // triggers Rollback and with it OnDiscardChanges.
                _transactionService.CurrentTransaction.EnlistVolatile(viewModelEnlistment, EnlistmentOptions.None);
                // Captured before the children apply, because applying clears their flags. If the
                // own flag is false and one child is dirty, this is still true, so ApplyChanges on
                // this instance runs as well.
                bool hadSelfChanges = HasChanges;

                // Only children that currently report changes are applied; clean children are
                // skipped.
                foreach (INestedSettingsViewModel childViewModel in _childViewModels.Where(vm => vm.HasChanges))
                {
                    childViewModel.OnApplyChanges();
                }

                if (hadSelfChanges)
                {
                    ApplyChanges();
                    HasChanges = false;
                }

                // Complete is reached only after every apply step has returned without an
                // exception.
                scope.Complete();
            }
        }

        public virtual void OnDiscardChanges()
        {
            // Unlike apply, discard reloads every child, not only the dirty ones.
            DiscardChanges();
            HasChanges = false;
            foreach (var childViewModel in _childViewModels)
            {
                childViewModel.OnReload();
            }
        }

        protected virtual void Rollback()
        {
            // Called by the enlistment on transaction rollback; by default it discards the
            // in-memory edits so the screen matches the stored settings.
            OnDiscardChanges();
        }

        protected abstract void ApplyChanges();

        protected abstract void DiscardChanges();

        /// <summary>
        /// Volatile enlistment that always votes prepared, only acknowledges commit and in-doubt,
        /// and on rollback reverts the view model before signalling Done.
        /// </summary>
        private class ViewModelEnlistment : IEnlistmentNotification
        {
            public ViewModelEnlistment(SettingsContextViewModelBase viewModel)
            {
                ViewModel = ParameterHelper.ThrowIfNull(viewModel, "viewModel");
            }

            private SettingsContextViewModelBase ViewModel { get; set; }

            public void InDoubt(IEnlistment enlistment)
            {
                enlistment.Done();
            }

            public void Prepare(IPreparingEnlistment preparingEnlistment)
            {
                // Always votes prepared, so this enlistment never aborts the transaction itself.
                preparingEnlistment.Prepared();
            }

            public void Commit(IEnlistment enlistment)
            {
                enlistment.Done();
            }

            public void Rollback(IEnlistment enlistment)
            {
                // The view model is reverted before Done is signalled, so the rollback completes
                // only after the discard has run.
                ViewModel.Rollback();
                enlistment.Done();
            }
        }

        private void PrepareContextNavigationDetection(IContext context)
        {
            // The handler is attached only when the first entry arrives, which keeps a single
            // subscription while entries accumulate.
            if (_contextsOfPendingNavigations.Count == 0)
            {
                NavigationRoot.ContextNavigated += OnContextNavigated;
            }

            _contextsOfPendingNavigations.Add(context);
            DisplayBusyIndicatorIfAnyPendingNavigation();
        }

        private void RequestForChangeConfirmation(string contextKey)
        {
            // Apply applies the changes and then navigates under a busy indicator, and Discard
            // discards them and navigates; any other answer cancels the forward navigation.
            GlobalDialogs.AskApplyChanges(workaction =>
            {
                if (workaction == Workaction.Apply)
                {
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>().ShowDuringAction(() =>
                    {
                        OnApplyChanges();
                        // Inside the same action after OnApplyChanges, so navigation happens only
                        // if the apply step returns without throwing.
                        NavigateToContext(
                            contextKey,
                            new NavigationTicket("SlideInRight"));

                    });
                }
                else if (workaction == Workaction.Discard)
                {
                    OnDiscardChanges();
                    NavigateToContext(
                        contextKey,
                        new NavigationTicket("SlideInRight"));
                  
                }
            });
        }
        
        private void PrepareViewNavigationDetection(string viewKey)
        {
            // Mirrors the context tracking: the handler subscribes on the first pending key and
            // stays subscribed until the list is empty.
            if (_viewKeysOfPendingNavigations.Count == 0)
            {
                NavigationRoot.ViewNavigated += OnViewNavigated;
            }

            _viewKeysOfPendingNavigations.Add(viewKey);
            DisplayBusyIndicatorIfAnyPendingNavigation();
        }

        private void OnViewNavigated(object sender, NavigatedEventArgs navigatedEventArgs)
        {
            string viewKey = navigatedEventArgs.ViewKey;

            // Events for keys this instance did not register are ignored, and a matching event
            // removes one occurrence only.
            if (_viewKeysOfPendingNavigations.Contains(viewKey))
            {
                _viewKeysOfPendingNavigations.Remove(viewKey);
                DisplayBusyIndicatorIfAnyPendingNavigation();
            }

            // Checked after every event, so the handler detaches as soon as nothing is pending.
            if (_viewKeysOfPendingNavigations.Count == 0)
            {
                NavigationRoot.ViewNavigated -= OnViewNavigated;
            }
        }

        private void OnContextNavigated(object sender, NavigatedEventArgs navigatedEventArgs)
        {
            if (string.IsNullOrEmpty(navigatedEventArgs.ContextKey))
            {
                // TFS 22195 : Busy indicator stays permanently when opening Systemsettings, Synchronize Daktris Time
                // Navigating from one Context to same Context is not resulting in the ContextNavigated event
                SeperateTestCaseHandlingBecauseOfMissingContextKey(navigatedEventArgs);
            }
            else
            {
                // A non-empty key is matched against the pending contexts by both context key and
                // scope key.
                RemoveContextIfPending(navigatedEventArgs);
            }

            // Runs after either branch, so the subscription ends once the last pending context is
            // resolved.
            if (_contextsOfPendingNavigations.Count == 0)
            {
                NavigationRoot.ContextNavigated -= OnContextNavigated;
            }
        }

        private void RemoveContextIfPending(NavigatedEventArgs args)
        {
            // The first match is removed; if the same context was registered twice, a second event
            // is needed for the copy.
            IContext context =
                _contextsOfPendingNavigations.FirstOrDefault(
                    cx => cx.Key == args.ContextKey && cx.Scope.Key == args.ScopeKey);

            if (context != null)
            {
                _contextsOfPendingNavigations.Remove(context);
                DisplayBusyIndicatorIfAnyPendingNavigation();
            }
        }

        private void SeperateTestCaseHandlingBecauseOfMissingContextKey(NavigatedEventArgs navigatedEventArgs)
        {
            // Only in the scope named TestScope is the most recently added pending context
            // dropped, whichever it is; ScopeKey must be non-null for this comparison.
            if(navigatedEventArgs.ScopeKey.Equals("TestScope") && _contextsOfPendingNavigations.Count > 0)
            {
                _contextsOfPendingNavigations.RemoveAt(_contextsOfPendingNavigations.Count - 1);
                DisplayBusyIndicatorIfAnyPendingNavigation();
            }
        }

        private void DisplayBusyIndicatorIfAnyPendingNavigation()
        {
            // For example, with no views and one context pending, the indicator is shown; once
            // both lists are empty, it is hidden.
            if (_viewKeysOfPendingNavigations.Count > 0 || _contextsOfPendingNavigations.Count > 0)
            {
                ShowInvisibleBusyIndicatorIfNotAlreadyDisplayed();
            }
            else
            {
                HideBusyIndicatorIfShown();
            }
        }

        private void HideBusyIndicatorIfShown()
        {
            // Hides only an indicator this instance raised and recorded; the id is reset either
            // way, so a stale id is never passed to Hide later.
            if (_busyIndicatorService != null && _busyIndicatorService.IsShown && _actualDisplayedBusyIndicatorGuid != Guid.Empty)
            {
                _busyIndicatorService.Hide(_actualDisplayedBusyIndicatorGuid);
            }
            _actualDisplayedBusyIndicatorGuid = Guid.Empty;
        }

        private void ShowInvisibleBusyIndicatorIfNotAlreadyDisplayed()
        {
            // If another indicator is already shown, no id is stored here, so this instance will
            // not hide someone else's indicator.
            if (!_busyIndicatorService.IsShown)
            {
                _actualDisplayedBusyIndicatorGuid = _busyIndicatorService.ShowInvisible();
            }
        }
    }
}
