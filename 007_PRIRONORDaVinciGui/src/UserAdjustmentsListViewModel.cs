/*
 * Drives an adjustment list panel that always shows a single entry for the currently configured
 * adjustment, and starts, configures or prints that adjustment on user command. Activate reads the
 * adjustment service's configuration, subscribes to the service, the configuration and the fly-in
 * service, captures the UI dispatcher and builds the one-entry collection. Change events from
 * those sources are marshalled onto that dispatcher and end in UpdateAdjustmentViewModel, which
 * pushes the configuration plus computed lock and executing flags into the entry. Deactivate and
 * Dispose share ReleaseResources to drop every subscription, and command handlers that touch the
 * dispatcher or fly-in service need a prior Activate.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer;
    using PRIRONOR.DaVinci.BusinessLogic.Printing;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
    using PRIRONOR.DaVinci.Gui.Navigation;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.Printing;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

    using Application = PRIRONOR.Spectra.XamlBridge.Framework.View.Application;

    using Dispatcher = PRIRONOR.Spectra.XamlBridge.Framework.View.Dispatcher;

    /// <summary>
    /// Subscriptions exist only between Activate and Deactivate, so a view model that is built but
    /// never activated listens to nothing.
    /// </summary>
    public class UserAdjustmentsListViewModel : NotifyPropertyChangedBase, IActivatableViewModel
    {
        #region fields

        /// <summary>
        /// Shared by every instance and filled once in the static constructor; the base class
        /// receives it so bound names resolve to the getters mapped there.
        /// </summary>
        private static readonly ITypeDescriptor<UserAdjustmentsListViewModel> TypeDescriptor;

        /// <summary>
        /// Volatile because the event handlers read it before they check dispatcher access, so it
        /// may be read off the UI thread.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Local copy of the service flag, refreshed in Activate and whenever the service reports a
        /// change of CanExecuteExternalAdjustment.
        /// </summary>
        private bool _canExecuteExternalAdjustment;

        private IAdjustmentService _adjustmentService;
        /// <summary>
        /// Null means no configuration is held; the AdjustmentConfiguration getter then substitutes
        /// an empty one of type None.
        /// </summary>
        private BaseAdjustmentConfiguration _adjustmentConfiguration;

        /// <summary>
        /// Null before Activate and after release; otherwise it is built with exactly one entry,
        /// which AdjustmentViewModel relies on.
        /// </summary>
        private ObservableCollection<UserAdjustmentsListEntryViewModel> _adjustmentViewModels;

        /// <summary>
        /// Captured in the first Activate; until then the change handlers and
        /// CancelOperationAndExecute have no dispatcher to post to.
        /// </summary>
        private Dispatcher _dispatcher;
        /// <summary>
        /// Set in Activate and nulled in ReleaseResources, so HandleExitCommand only works while
        /// the view model is active.
        /// </summary>
        private IFlyInGuiService _flyInGuiService;

        private readonly INavigationRoot _navigationRoot;

        #endregion

        #region construction and destruction

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static UserAdjustmentsListViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<UserAdjustmentsListViewModel>();

            // Each mapped name must match the string passed to OnPropertyChanged, or the binding
            // never sees the change.
            TypeDescriptor.MapProperty<ObservableCollection<UserAdjustmentsListEntryViewModel>>("AdjustmentViewModels", vm => vm.AdjustmentViewModels);

            TypeDescriptor.MapProperty<bool>("IsAdjustmentConfigured", vm => vm.IsAdjustmentConfigured);
            TypeDescriptor.MapProperty<bool>("IsExternalAdjustmentConfigured", vm => vm.IsExternalAdjustmentConfigured);
            TypeDescriptor.MapProperty<bool>("IsAdjustmentSelected", vm => vm.IsAdjustmentSelected);
            TypeDescriptor.MapProperty<bool>("CanExecuteExternalAdjustment", vm => vm.CanExecuteExternalAdjustment);
            TypeDescriptor.MapProperty<bool>("IsExternalAdjustmentExecutionLocked", vm => vm.IsExternalAdjustmentExecutionLocked);

            TypeDescriptor.MapProperty<ICommand>("ExitCommand", vm => vm.ExitCommand);
            TypeDescriptor.MapProperty<ICommand>("StartAdjustmentCommand", vm => vm.StartAdjustmentCommand);
            TypeDescriptor.MapProperty<ICommand>("ConfigureAdjustmentCommand", vm => vm.ConfigureAdjustmentCommand);
            TypeDescriptor.MapProperty<ICommand>("EditTestWeightsCommand", vm => vm.EditTestWeightsCommand);
            TypeDescriptor.MapProperty<ICommand>("PrintAdjustmentSettingsCommand", vm => vm.PrintAdjustmentSettingsCommand);
            TypeDescriptor.MapProperty<ICommand>("MoreCommand", vm => vm.MoreCommand);
        }

        public UserAdjustmentsListViewModel(INavigationRoot navigationRoot, IAdjustmentService adjustmentService)
            : base(TypeDescriptor)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");

            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");

            // Commands are built once per instance; handlers that use _dispatcher or
            // _flyInGuiService rely on Activate having run before they are invoked.
            ExitCommand = new RelayCommand(HandleExitCommand);

            StartAdjustmentCommand = new RelayCommand(HandleStartAdjustmentCommand);
            ConfigureAdjustmentCommand = new RelayCommand(HandleConfigureAdjustmentCommand);
            EditTestWeightsCommand = new RelayCommand(HandleEditTestWeightsCommand);
            PrintAdjustmentSettingsCommand = new RelayCommand(HandlePrintAdjustmentSettingsCommand);
            MoreCommand = new RelayCommand(HandleMoreCommand);
        }

        #endregion

        #region commands

        public ICommand ExitCommand { get; private set; }

        public ICommand StartAdjustmentCommand { get; private set; }
        public ICommand ConfigureAdjustmentCommand { get; private set; }
        public ICommand EditTestWeightsCommand { get; private set; }
        public ICommand PrintAdjustmentSettingsCommand { get; private set; }

        public ICommand MoreCommand { get; private set; }

        #endregion

        #region binding properties

        public ObservableCollection<UserAdjustmentsListEntryViewModel> AdjustmentViewModels
        {
            get
            {
                return _adjustmentViewModels;
            }

            private set
            {
                // Reference comparison, so assigning the same collection again raises no
                // notification.
                if (_adjustmentViewModels == value)
                {
                    return;
                }

                _adjustmentViewModels = value;
                OnPropertyChanged("AdjustmentViewModels");
            }
        }

        /// <summary>
        /// Always indexes 0, relying on the collection holding exactly one entry whenever it is not
        /// null.
        /// </summary>
        private UserAdjustmentsListEntryViewModel AdjustmentViewModel
        {
            get
            {
                return AdjustmentViewModels == null
                    ? null
                    : AdjustmentViewModels[0];
            }
        }

        public bool IsAdjustmentSelected
        {
            get
            {
                // False before Activate and after release, when there is no entry.
                return AdjustmentViewModel != null && AdjustmentViewModel.IsChecked;
            }
        }

        public bool IsAdjustmentConfigured
        {
            get
            {
                // With no configuration held, the fallback is of type None, so this reads false.
                return AdjustmentConfiguration.AdjustmentType != AdjustmentType.None;
            }
        }

        public bool IsExternalAdjustmentConfigured
        {
            get
            {
                // Also false with no configuration, since the fallback is of type None.
                return AdjustmentConfiguration.AdjustmentType == AdjustmentType.External;
            }
        }

        public bool CanExecuteExternalAdjustment
        {
            get
            {
                return _canExecuteExternalAdjustment;
            }

            set
            {
                if (_canExecuteExternalAdjustment == value)
                {
                    return;
                }

                _canExecuteExternalAdjustment = value;
                OnPropertyChanged("CanExecuteExternalAdjustment");
            }
        }

        public bool IsExternalAdjustmentExecutionLocked
        {
            get
            {
                // Example: type External with CanExecuteExternalAdjustment false gives true; type
                // Internal with the same flag gives false.
                return IsExternalAdjustmentConfigured && !CanExecuteExternalAdjustment;
            }
        }

        #endregion

        #region properties

        private BaseAdjustmentConfiguration AdjustmentConfiguration
        {
            get
            {
                // The fallback is created on every read while the field is null; it is neither
                // stored nor subscribed to.
                return _adjustmentConfiguration ?? _adjustmentService.CreateEmptyAdjustmentConfiguration(AdjustmentType.None);
            }

            // Moves the PropertyChanged subscription from the old configuration to the new one,
            // clears the entry's selection and notifies every property derived from the
            // configuration.
            set
            {
                if (_adjustmentConfiguration == value)
                {
                    return;
                }

                if (_adjustmentConfiguration != null)
                {
                    _adjustmentConfiguration.PropertyChanged -= OnAdjustmentPropertyChanged;
                }

                _adjustmentConfiguration = value;

                if (_adjustmentConfiguration != null)
                {
                    _adjustmentConfiguration.PropertyChanged += OnAdjustmentPropertyChanged;
                }

                // On first activation the collection is still null, so ClearSelection returns
                // without doing anything.
                ClearSelection();

                OnPropertyChanged("IsAdjustmentConfigured");
                OnPropertyChanged("IsExternalAdjustmentConfigured");

                // Raised although the backing field is unchanged, so bindings re-read it alongside
                // the lock flag that depends on both.
                OnPropertyChanged("CanExecuteExternalAdjustment");
                OnPropertyChanged("IsExternalAdjustmentExecutionLocked");
            }
        }

        private bool CannotConfigureAdjustment
        {
            get
            {
                // The permission service is asked on every read, so permission changes show up at
                // the next update without any subscription.
                var activePermission = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureAdjustment);
                var adjustmentInExecution = _adjustmentService.IsExecuting;

                // Example: permitted with the service idle gives false; not permitted, or
                // permitted while executing, gives true.
                return !activePermission || adjustmentInExecution;
            }
        }

        private bool CannotStartAdjustment
        {
            get
            {
                var isExternalAdjustment = AdjustmentConfiguration.AdjustmentType == AdjustmentType.External;
                var activePermission = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.StartAdjustment);

                // Only an external adjustment without StartAdjustment permission is blocked; an
                // internal one passes whatever the permission.
                return isExternalAdjustment && !activePermission;
            }
        }

        #endregion

        public bool IsActive { get; private set; }

        public void Activate()
        {
            // A repeated Activate only refreshes the entry and the external-execution flags; it
            // does not subscribe again or rebuild the collection.
            if (IsActive)
            {
                UpdateAdjustmentViewModel();
                CanExecuteExternalAdjustment = _adjustmentService.CanExecuteExternalAdjustment;
                OnPropertyChanged("IsExternalAdjustmentExecutionLocked");

                return;
            }

            // The configuration is set before the collection is built so that
            // UpdateAdjustmentViewModel inside CreateAdjustmentViewModels sees it.
            AdjustmentConfiguration = _adjustmentService.AdjustmentConfiguration;
            _adjustmentService.PropertyChanged += OnAdjustmentServicePropertyChanged;

            _flyInGuiService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            _flyInGuiService.PropertyChanged += OnFlyInGuiServicePropertyChanged;

            // The dispatcher of the current application; handlers use it to move work onto the UI
            // thread.
            _dispatcher = Application.Current.Dispatcher;

            CreateAdjustmentViewModels();

            CanExecuteExternalAdjustment = _adjustmentService.CanExecuteExternalAdjustment;
            OnPropertyChanged("IsExternalAdjustmentExecutionLocked");

            // Set last, so handlers fired while Activate is still running return early through
            // their IsActive guard.
            IsActive = true;
        }

        #region methods

        public void ClearSelection()
        {
            if (AdjustmentViewModel == null)
            {
                return;
            }

            AdjustmentViewModel.IsChecked = false;
        }

        private void CreateAdjustmentViewModels()
        {
            // Runs while the old entry is still subscribed, so its unchecking can still reach
            // OnAdjustmentViewModelPropertyChanged before release.
            ClearSelection();
            ReleaseAdjustmentViewModels();

            // Assigned through the property setter, which raises the AdjustmentViewModels change
            // for the view.
            AdjustmentViewModels = new ObservableCollection<UserAdjustmentsListEntryViewModel>
                                   {
                                       new UserAdjustmentsListEntryViewModel()
                                   };

            // Subscribed before the refresh so IsChecked changes from here on raise
            // IsAdjustmentSelected.
            AdjustmentViewModel.PropertyChanged += OnAdjustmentViewModelPropertyChanged;

            UpdateAdjustmentViewModel();
            // Forces the new entry to start unselected after its properties are refreshed.
            AdjustmentViewModel.IsChecked = false;
        }

        private void UpdateAdjustmentViewModel()
        {
            var adjustmentInExecution = _adjustmentService.AdjustmentInExecution;
            // Example: with an internal adjustment running and an external one configured,
            // isExecuted is false; it is true only when the two types match.
            var isExecuted = adjustmentInExecution != null && adjustmentInExecution.AdjustmentType == AdjustmentConfiguration.AdjustmentType;

            // The entry is locked if either starting or configuring is blocked for the current
            // user or state.
            var isForceLocked = CannotStartAdjustment || CannotConfigureAdjustment;

            AdjustmentViewModel.RefreshProperties(AdjustmentConfiguration, isForceLocked, isExecuted);
        }

        public void Deactivate()
        {
            if (!IsActive)
            {
                return;
            }

            // _adjustmentService is kept here so a later Activate can subscribe to it again; only
            // Dispose nulls it.
            ReleaseResources();

            IsActive = false;
        }

        #endregion

        #region command handlers

        private void HandleExitCommand()
        {
            _flyInGuiService.TopFlyInState = FlyInState.Hidden;
        }

        private void HandleStartAdjustmentCommand()
        {
            // A missing configuration throws rather than showing a message box.
            if (AdjustmentConfiguration.AdjustmentType == AdjustmentType.None)
            {
                throw new InvalidOperationException("Adjustment is not configured");
            }

            var translatedMessage = string.Empty;

            // The checks run in this order and only the first failing one sets the message: start
            // permission, then test weights, then an adjustment already running.
            if (CannotStartAdjustment)
            {
                translatedMessage = LocalizationHelper.Translate("{UserAdjustmentsListViewCannotStartMessageBoxMessageNoExecutePermission}");
            }
            else if (CheckIsExternalAdjustmentAndAddWeightNotAllowedButRequired())
            {
                translatedMessage = LocalizationHelper.Translate("{UserAdjustmentsListViewCannotStartMessageBoxMessageNoConfigureRoutineTestPermission}");
            }
            else if (_adjustmentService.IsExecuting)
            {
                translatedMessage = LocalizationHelper.Translate("{UserAdjustmentsListViewCannotStartMessageBoxMessageAlreadyExecuting}");
            }

            // An empty message means every check passed.
            if (string.IsNullOrEmpty(translatedMessage))
            {
                switch (AdjustmentConfiguration.AdjustmentType)
                {
                    case AdjustmentType.Internal:
                    case AdjustmentType.External:
                        StartAdjustment();
                        break;

                    default:
                        // Any type other than Internal or External ends up here, since None was
                        // rejected above.
                        throw new InvalidOperationException("Unknown adjustment type: " + AdjustmentConfiguration.AdjustmentType);
                }
            }
            else
            {
                var messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
                // Shows the single chosen reason with only a Close action.
                messageBoxService.ShowExtraSmallMessageBox(LocalizationHelper.Translate("{UserAdjustmentsListViewCannotStartMessageBoxTitle}"), MessageBoxIcon.Warning, null, new[] { Workaction.Close }, translatedMessage, null);
            }
        }

        private bool CheckIsExternalAdjustmentAndAddWeightNotAllowedButRequired()
        {
            var isExternalAdjustment = AdjustmentConfiguration.AdjustmentType == AdjustmentType.External;
            var addTestWeightNotAllowed = !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.AddUsedTestWeight);
            // True if any known test weight passes the adjustment validation check.
            var testWeightsExist = ServiceLocator.Default.GetInstance<ITestWeightService>().TestWeights.Any(AdjustmentValidation.IsTestWeightValidForAdjustment);

            // Blocks only an external adjustment for a user who may not add test weights while no
            // valid test weight exists.
            return isExternalAdjustment && addTestWeightNotAllowed && !testWeightsExist;
        }

        /// <summary>
        /// Uses no instance state; hides the top fly-in right after the adjustment is started.
        /// </summary>
        private static void StartAdjustment()
        {
            var adjustmentGuiService = ServiceLocator.Default.GetInstance<IAdjustmentGuiService>();
            adjustmentGuiService.Start(AdjustmentTrigger.User);

            var flyInService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();
            flyInService.TopFlyInState = FlyInState.Hidden;
        }

        private void HandleConfigureAdjustmentCommand()
        {
            // Navigation is deferred until the operation controller's cancellation completes and
            // then runs on the UI thread.
            CancelOperationAndExecute(() => _navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.UserAdjustmentSettings));
        }

        private void CancelOperationAndExecute(Action actionToExecute)
        {
            var operationControllerGuiService = ServiceLocator.Default.GetInstance<IOperationControllerGuiService>();
            // The callback given to Cancel posts the action to the captured dispatcher, so it runs
            // on the UI thread regardless of the thread the callback arrives on.
            operationControllerGuiService.Cancel(() => _dispatcher.BeginInvoke(actionToExecute), false);
        }

        private void OnAdjustmentServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events arriving after Dispose or Deactivate are ignored.
            if (_disposed || !IsActive)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                // Re-enters itself on the UI thread, where the guards are checked again because
                // the state may have changed while the call was queued.
                _dispatcher.BeginInvoke(() => OnAdjustmentServicePropertyChanged(sender, e));
                return;
            }

            if (e.PropertyName == "AdjustmentConfiguration")
            {
                // The setter moves the subscription and clears the selection; the entry is then
                // refreshed for the new configuration.
                AdjustmentConfiguration = _adjustmentService.AdjustmentConfiguration;
                UpdateAdjustmentViewModel();
            }

            if (e.PropertyName == "CanExecuteExternalAdjustment")
            {
                CanExecuteExternalAdjustment = _adjustmentService.CanExecuteExternalAdjustment;
                // The lock flag depends on this value but has no setter of its own, so it is
                // raised here.
                OnPropertyChanged("IsExternalAdjustmentExecutionLocked");
            }
        }

        private void OnAdjustmentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !IsActive)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnAdjustmentPropertyChanged(sender, e));
                return;
            }

            switch (e.PropertyName)
            {
                // Only these two configuration changes refresh the entry; other property names are
                // ignored.
                case "DueDate":
                case "LastExecuted":
                    UpdateAdjustmentViewModel();
                    break;
            }
        }

        /// <summary>
        /// Has no dispatcher or active guard; it listens only to entries this class creates and
        /// unsubscribes on release.
        /// </summary>
        private void OnAdjustmentViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsChecked")
            {
                OnPropertyChanged("IsAdjustmentSelected");
            }
        }

        private void OnFlyInGuiServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_disposed || !IsActive)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => OnFlyInGuiServicePropertyChanged(sender, e));
                return;
            }

            if (e.PropertyName == "TopFlyInState")
            {
                // Hiding the top fly-in resets the entry's selection, so the panel opens
                // unselected next time.
                if (_flyInGuiService.TopFlyInState == FlyInState.Hidden)
                {
                    ClearSelection();
                }
            }
        }

        /// <summary>
        /// Static and independent of activation; it only opens the test weight editor.
        /// </summary>
        private static void HandleEditTestWeightsCommand()
        {
            var testWeightEditorGuiService = ServiceLocator.Default.GetInstance<ITestWeightEditorGuiService>();
            testWeightEditorGuiService.ShowEditor();
        }

        private void HandlePrintAdjustmentSettingsCommand()
        {
            CancelOperationAndExecute(() =>
            {
                var printService = ServiceLocator.Default.GetInstance<IPrintService>();
                var printJobGuiService = ServiceLocator.Default.GetInstance<IPrintJobGuiService>();

                // AdjustmentConfiguration is read only when the print callback runs, so it
                // reflects the configuration at that moment, or the None fallback if none is held.
                printJobGuiService.Print(PrinterCategory.HumanReadable, () => printService.PrintReport(new AdjustmentSettingsReport(new AdjustmentSettingsReportDataAdapter(AdjustmentConfiguration))));
            });
        }

        private void HandleMoreCommand()
        {
            // Printing is always offered; editing test weights is added only when an external
            // adjustment is configured.
            var workactions = new List<Workaction>();

            var printAdjustmentSettings = new Workaction("{UserAdjustmentsListActionsPrintAdjustmentSettings}", "print_workaction_re");
            var editTestWeights = new Workaction("{UserAdjustmentsListActionsEditTestWeights}", "testweight_edit_workaction_re");

            workactions.Add(printAdjustmentSettings);

            if (IsExternalAdjustmentConfigured)
            {
                workactions.Add(editTestWeights);
            }

            // The chosen workaction is compared by reference to the two instances created above,
            // so any other value does nothing.
            Action<Workaction> closeCallBack = workaction =>
            {
                if (workaction == printAdjustmentSettings)
                {
                    HandlePrintAdjustmentSettingsCommand();
                    return;
                }

                if (workaction == editTestWeights)
                {
                    HandleEditTestWeightsCommand();
                }
            };

            var messageBoxService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
            messageBoxService.ShowMoreWorkactionMessageBox(workactions, closeCallBack);
        }

        #endregion
        #region cleanup

        protected override void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls release resources only once.
            if (disposing && !_disposed)
            {
                ReleaseResources();

                // Nulled after ReleaseResources, which still needs the reference to unsubscribe
                // from the service.
                _adjustmentService = null;

                _disposed = true;
            }

            base.Dispose(disposing);
        }

        private void ReleaseResources()
        {
            ReleaseAdjustmentViewModels();

            // Going through the property unsubscribes from the configuration and raises the
            // derived notifications.
            AdjustmentConfiguration = null;

            // Checked for null because Dispose nulls this field.
            if (_adjustmentService != null)
            {
                _adjustmentService.PropertyChanged -= OnAdjustmentServicePropertyChanged;
            }

            if (_flyInGuiService != null)
            {
                _flyInGuiService.PropertyChanged -= OnFlyInGuiServicePropertyChanged;
                // Nulled so a new fly-in service instance is fetched on the next Activate.
                _flyInGuiService = null;
            }
        }

        private void ReleaseAdjustmentViewModels()
        {
            if (AdjustmentViewModels == null)
            {
                return;
            }

            foreach (var adjustmentViewModel in AdjustmentViewModels)
            {
                // Entries are unsubscribed before the collection is emptied so no handler stays
                // attached to a released entry.
                adjustmentViewModel.PropertyChanged -= OnAdjustmentViewModelPropertyChanged;
            }

            AdjustmentViewModels.Clear(true);
            AdjustmentViewModels.Dispose();
            // Setting null through the property raises AdjustmentViewModels, and afterwards
            // AdjustmentViewModel returns null.
            AdjustmentViewModels = null;
        }

        #endregion
    }
}
