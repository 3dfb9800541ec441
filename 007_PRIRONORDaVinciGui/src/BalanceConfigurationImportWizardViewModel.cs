/*
 * Drives a three-step import wizard: choosing configuration areas, choosing whether all methods
 * are imported, and choosing single methods. Callers enter a step through one of the Enter
 * methods. Each one checks that the context has been entered and that the caller is on the UI
 * thread, then stores that step's hide callback, switches the step flags and shows the same wizard
 * view. The Back, Next, Confirm and Cancel commands all run HandleCommand, which hands the current
 * step's data and the work action to the stored callback and leaves the context when the wizard is
 * finished. The area check boxes feed a shared collection of selected areas, while the lock and
 * availability flags come from user permissions and from the importable areas passed in. Leaving
 * the context or disposing resets this state and drops the callbacks and the method list.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Enums;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer;
    using PRIRONOR.DaVinci.BusinessLogic.Communication.Transfer.Import;
    using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
    using PRIRONOR.DaVinci.BusinessLogic.Utilities;
    using PRIRONOR.DaVinci.Gui.Navigation;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.GuiFramework;
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    using PRIRONOR.Spectra.XamlBridge.Framework.Base;
    using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
    using PRIRONOR.Spectra.XamlBridge.Framework.Input;
    using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
    using PRIRONOR.Spectra.XamlBridge.Framework.View;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.Base.Localization;
    using PRIRONOR.DaVinci.Base;

    /// <summary>
    /// Balance configuration import wizard view model
    /// </summary>
    public class BalanceConfigurationImportWizardViewModel : NavigatableViewModel, IBalanceConfigurationImportWizardViewModel
    {
        #region Properties

        /// <summary>
        /// Set in the constructor to send Workaction.Back through HandleCommand.
        /// </summary>
        public ICommand BackCommand { get; set; }

        /// <summary>
        /// Sends Workaction.Cancel; HandleCommand itself never leaves the context for Cancel, in
        /// any step.
        /// </summary>
        public ICommand CancelCommand { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public string ConfirmText { get { return LocalizationHelper.Translate("{GlobalMessageBoxWorkactionImport}"); } }

        /// <summary>
        /// Runs the same Workaction.Next path as NextCommand, so the two commands behave
        /// identically in every step.
        /// </summary>
        public ICommand ConfirmCommand { get; set; }

        public ICommand NextCommand { get; set; }

        #region Methods

        /// <summary>
        /// Replaced by a new collection on each OnEnterContext and filled by
        /// EnterMethodSelectionStep. ReleaseResources disposes it and sets it to null, so it is
        /// only usable while the context is entered.
        /// </summary>
        public ObservableCollection<MethodViewModel> AvailableMethods { get; private set; }

        /// <summary>
        /// Set by EnterMethodSelectionStep to whether at least one method was offered; an empty
        /// method list makes it false.
        /// </summary>
        public bool MethodsAvailable
        {
            get
            {
                return this._methodsAvailable;
            }

            set
            {
                if (this._methodsAvailable == value)
                {
                    return;
                }

                this._methodsAvailable = value;
                this.OnPropertyChanged("MethodsAvailable");
            }
        }

        /// <summary>
        /// Chosen in the strategy step, and OnEnterContext sets it back to true on each entry.
        /// HandleCommand passes it to the strategy callback and, when it is true, treats Next in
        /// that step as the end of the wizard.
        /// </summary>
        public bool IsImportAllMethodsSelected
        {
            get
            {
                return this._isImportAllMethodsSelected;
            }

            set
            {
                if (this._isImportAllMethodsSelected == value)
                {
                    return;
                }

                this._isImportAllMethodsSelected = value;
                this.OnPropertyChanged("IsImportAllMethodsSelected");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        private bool _methodsAvailable;

        private bool _isImportAllMethodsSelected;
        #endregion

        #region Configuration Areas

        /// <summary>
        /// The three step flags below are kept mutually exclusive by SetCurrentStep, so after
        /// entering any of the three known steps exactly one of them is true.
        /// </summary>
        private bool _isAreaSelectionStep;

        private bool _isStrategySelectionStep;

        private bool _isMethodsSelectionStep;

        /// <summary>
        /// Each area has three flags. Checked is written by the view. Locked is true when the user
        /// lacks import and export permission for the area. Available is true when the area can be
        /// imported. UpdateAreasVisibilityAndLocking sets the last two.
        /// </summary>
        private bool _isBalanceSettingsChecked;

        private bool _isBalanceSettingsLocked;

        private bool _isBalanceSettingsAvailable;

        private bool _isUserManagementChecked;

        private bool _isUserManagementLocked;

        private bool _isUserManagementAvailable;

        private bool _isMethodsChecked;

        private bool _isMethodsLocked;

        private bool _isMethodsAvailable;

        private bool _isTestWeightsChecked;

        private bool _isTestWeightsLocked;

        private bool _isTestWeightsAvailable;

        private bool _isTestsChecked;

        private bool _isTestsLocked;

        private bool _isTestsAvailable;

        public bool IsAreaSelectionStep
        {
            get
            {
                return this._isAreaSelectionStep;
            }

            set
            {
                if (this._isAreaSelectionStep == value)
                {
                    return;
                }

                this._isAreaSelectionStep = value;
                this.OnPropertyChanged("IsAreaSelectionStep");
            }
        }

        public bool IsStrategySelectionStep
        {
            get
            {
                return this._isStrategySelectionStep;
            }

            set
            {
                if (this._isStrategySelectionStep == value)
                {
                    return;
                }

                this._isStrategySelectionStep = value;
                this.OnPropertyChanged("IsStrategySelectionStep");
            }
        }

        public bool IsMethodsSelectionStep
        {
            get
            {
                return this._isMethodsSelectionStep;
            }

            set
            {
                if (this._isMethodsSelectionStep == value)
                {
                    return;
                }

                this._isMethodsSelectionStep = value;
                this.OnPropertyChanged("IsMethodsSelectionStep");
            }
        }

        /// <summary>
        /// Two-way bound. The setter records the area in the selected areas before it compares
        /// against the old value, and it notifies IsAnyItemSelected because that derived value
        /// reads this flag.
        /// </summary>
        public bool IsBalanceSettingsChecked
        {
            get
            {
                return this._isBalanceSettingsChecked;
            }

            set
            {
                // Needs _selectedAreas, which is created in OnEnterContext; writing this property
                // before the first entry would throw a NullReferenceException.
                this.UpdateSelectedAreas(ConfigurationArea.BalanceSettings, value);

                if (this._isBalanceSettingsChecked == value)
                {
                    return;
                }

                this._isBalanceSettingsChecked = value;
                this.OnPropertyChanged("IsBalanceSettingsChecked");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        /// <summary>
        /// Set only by UpdateAreasVisibilityAndLocking. ResetProperties leaves it unchanged, so it
        /// keeps its last value until the next area step recomputes it.
        /// </summary>
        public bool IsBalanceSettingsLocked
        {
            get
            {
                return this._isBalanceSettingsLocked;
            }

            private set
            {
                if (this._isBalanceSettingsLocked == value)
                {
                    return;
                }

                this._isBalanceSettingsLocked = value;
                this.OnPropertyChanged("IsBalanceSettingsLocked");
            }
        }

        /// <summary>
        /// True only when the importable areas passed to the area step contain BalanceSettings;
        /// ResetProperties clears it when the context is left.
        /// </summary>
        public bool IsBalanceSettingsAvailable
        {
            get
            {
                return this._isBalanceSettingsAvailable;
            }

            private set
            {
                if (this._isBalanceSettingsAvailable == value)
                {
                    return;
                }

                this._isBalanceSettingsAvailable = value;
                this.OnPropertyChanged("IsBalanceSettingsAvailable");
            }
        }

        /// <summary>
        /// Same pattern as IsBalanceSettingsChecked, for the user management area.
        /// </summary>
        public bool IsUserManagementChecked
        {
            get
            {
                return this._isUserManagementChecked;
            }

            set
            {
                this.UpdateSelectedAreas(ConfigurationArea.UserManagementSettings, value);

                if (this._isUserManagementChecked == value)
                {
                    return;
                }

                this._isUserManagementChecked = value;
                this.OnPropertyChanged("IsUserManagementChecked");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsUserManagementLocked
        {
            get
            {
                return this._isUserManagementLocked;
            }

            private set
            {
                if (this._isUserManagementLocked == value)
                {
                    return;
                }

                this._isUserManagementLocked = value;
                this.OnPropertyChanged("IsUserManagementLocked");
            }
        }

        /// <summary>
        /// Unlike the other areas, this can also be false because of
        /// TypeDataSettings.IsXsrTerminal, whatever the importable areas contain.
        /// </summary>
        public bool IsUserManagementAvailable
        {
            get
            {
                return this._isUserManagementAvailable;
            }

            private set
            {
                if (this._isUserManagementAvailable == value)
                {
                    return;
                }

                this._isUserManagementAvailable = value;
                this.OnPropertyChanged("IsUserManagementAvailable");
            }
        }

        /// <summary>
        /// Same pattern as IsBalanceSettingsChecked, for the method settings area.
        /// </summary>
        public bool IsMethodsChecked
        {
            get
            {
                return this._isMethodsChecked;
            }

            set
            {
                this.UpdateSelectedAreas(ConfigurationArea.MethodSettings, value);

                if (this._isMethodsChecked == value)
                {
                    return;
                }

                this._isMethodsChecked = value;
                this.OnPropertyChanged("IsMethodsChecked");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsMethodsLocked
        {
            get
            {
                return this._isMethodsLocked;
            }

            private set
            {
                if (this._isMethodsLocked == value)
                {
                    return;
                }

                this._isMethodsLocked = value;
                this.OnPropertyChanged("IsMethodsLocked");
            }
        }

        public bool IsMethodsAvailable
        {
            get
            {
                return this._isMethodsAvailable;
            }

            private set
            {
                if (this._isMethodsAvailable == value)
                {
                    return;
                }

                this._isMethodsAvailable = value;
                this.OnPropertyChanged("IsMethodsAvailable");
            }
        }

        /// <summary>
        /// Same pattern as IsBalanceSettingsChecked, for the test weights area.
        /// </summary>
        public bool IsTestWeightsChecked
        {
            get
            {
                return this._isTestWeightsChecked;
            }

            set
            {
                this.UpdateSelectedAreas(ConfigurationArea.TestWeights, value);

                if (this._isTestWeightsChecked == value)
                {
                    return;
                }

                this._isTestWeightsChecked = value;
                this.OnPropertyChanged("IsTestWeightsChecked");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsTestWeightsLocked
        {
            get
            {
                return this._isTestWeightsLocked;
            }

            private set
            {
                if (this._isTestWeightsLocked == value)
                {
                    return;
                }

                this._isTestWeightsLocked = value;
                this.OnPropertyChanged("IsTestWeightsLocked");
            }
        }

        public bool IsTestWeightsAvailable
        {
            get
            {
                return this._isTestWeightsAvailable;
            }

            private set
            {
                if (this._isTestWeightsAvailable == value)
                {
                    return;
                }

                this._isTestWeightsAvailable = value;
                this.OnPropertyChanged("IsTestWeightsAvailable");
            }
        }

        /// <summary>
        /// Same pattern as IsBalanceSettingsChecked, for the test settings area.
        /// </summary>
        public bool IsTestsChecked
        {
            get
            {
                return this._isTestsChecked;
            }

            set
            {
                this.UpdateSelectedAreas(ConfigurationArea.TestSettings, value);

                if (this._isTestsChecked == value)
                {
                    return;
                }

                this._isTestsChecked = value;
                this.OnPropertyChanged("IsTestsChecked");
                this.OnPropertyChanged("IsAnyItemSelected");
            }
        }

        public bool IsTestsLocked
        {
            get
            {
                return this._isTestsLocked;
            }

            private set
            {
                if (this._isTestsLocked == value)
                {
                    return;
                }

                this._isTestsLocked = value;
                this.OnPropertyChanged("IsTestsLocked");
            }
        }

        public bool IsTestsAvailable
        {
            get
            {
                return this._isTestsAvailable;
            }

            private set
            {
                if (this._isTestsAvailable == value)
                {
                    return;
                }

                this._isTestsAvailable = value;
                this.OnPropertyChanged("IsTestsAvailable");
            }
        }

        /// <summary>
        /// Adds the area when it is checked and removes it when it is unchecked. _selectedAreas is
        /// the collection that HandleCommand hands to the area step's callback.
        /// </summary>
        private void UpdateSelectedAreas(ConfigurationArea area, bool value)
        {
            if (value)
            {
                this._selectedAreas.Add(area);
            }
            else
            {
                this._selectedAreas.Remove(area);
            }
        }
        #endregion

        /// <summary>
        /// Derived from the step flags and check boxes. It is true in the strategy step regardless
        /// of the check boxes, true in the area step only when at least one area is checked, and
        /// false in the method step. Example: in the area step with only IsTestsChecked set it is
        /// true; once SetCurrentStep moves to MethodSelection it is false.
        /// </summary>
        public bool IsAnyItemSelected
        {
            get
            {
                return (this.IsAreaSelectionStep && (this.IsBalanceSettingsChecked || this.IsMethodsChecked || this.IsTestWeightsChecked || this.IsUserManagementChecked || this.IsTestsChecked)) ||
                    this.IsStrategySelectionStep;
            }
        }

        #endregion

        #region Business logic

        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Each step stores its own callback. HandleCommand calls only the callback for
        /// CurrentStep, and ReleaseResources sets all three to null.
        /// </summary>
        private Action<Workaction, IEnumerable<ConfigurationArea>> _areaSelectionHideCallback;

        private Action<Workaction, bool> _importStrategyHideCallback;

        private Action<Workaction, IEnumerable<MethodInfo>> _methodSelectionHideCallback;

        /// <summary>
        /// Created once in OnEnterContext and cleared on every entry; the Checked setters add areas
        /// to it and remove them.
        /// </summary>
        private System.Collections.ObjectModel.Collection<ConfigurationArea> _selectedAreas;
        
        /// <summary>
        /// Private copy of the methods given to the method step, searched by name when Next builds
        /// the method filter.
        /// </summary>
        private List<MethodInfo> _availableMethods;

        #endregion

        /// <summary>
        /// Static register for all properties
        /// </summary>
        private static readonly ITypeDescriptor<BalanceConfigurationImportWizardViewModel> TypeDescriptor = GetTypeDescriptor<BalanceConfigurationImportWizardViewModel>();
        /// <summary>
        /// Set once by Dispose; afterwards CheckIsReady and HideMessageBox throw
        /// ObjectDisposedException.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Captured from Application.Current on the first OnEnterContext and never cleared, so null
        /// means the context has never been entered.
        /// </summary>
        private Dispatcher _dispatcher;

        /// <summary>
        /// Handles the static constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static BalanceConfigurationImportWizardViewModel()
        {
            // TypeDescriptor is set by its field initializer before this body runs, so the
            // mappings are added to an existing descriptor, once per type.
            MapOneWayProperties();
            MapTwoWayProperties();
        }

        /// <summary>
        /// Maps the one way properties.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private static void MapOneWayProperties()
        {
            // Registered with a getter only, so these commands and the lock and availability flags
            // flow from the view model to the view.
            TypeDescriptor.MapProperty(
                "CancelCommand",
                vm => vm.CancelCommand);
            TypeDescriptor.MapProperty(
                "BackCommand",
                vm => vm.BackCommand);
            TypeDescriptor.MapProperty(
                "ConfirmCommand",
                vm => vm.ConfirmCommand);
            TypeDescriptor.MapProperty(
                "NextCommand",
                vm => vm.NextCommand);
            TypeDescriptor.MapProperty(
                "IsBalanceSettingsAvailable",
                vm => vm.IsBalanceSettingsAvailable);
            TypeDescriptor.MapProperty(
                "IsMethodsAvailable",
                vm => vm.IsMethodsAvailable);
            TypeDescriptor.MapProperty(
                "IsTestsAvailable",
                vm => vm.IsTestsAvailable);
            TypeDescriptor.MapProperty(
                "IsTestWeightsAvailable",
                vm => vm.IsTestWeightsAvailable);
            TypeDescriptor.MapProperty(
                "IsUserManagementAvailable",
                vm => vm.IsUserManagementAvailable);
            TypeDescriptor.MapProperty(
                "IsBalanceSettingsLocked",
                vm => vm.IsBalanceSettingsLocked);
            TypeDescriptor.MapProperty(
                "IsMethodsLocked",
                vm => vm.IsMethodsLocked);
            TypeDescriptor.MapProperty(
                "IsTestsLocked",
                vm => vm.IsTestsLocked);
            TypeDescriptor.MapProperty(
                "IsTestWeightsLocked",
                vm => vm.IsTestWeightsLocked);
            TypeDescriptor.MapProperty(
                "IsUserManagementLocked",
                vm => vm.IsUserManagementLocked);
        }

        /// <summary>
        /// Maps the two way properties.
        /// </summary>
        private static void MapTwoWayProperties()
        {
            // These mappings also pass a setter; that is how the area check boxes reach the
            // Checked setters and, through them, the selected areas.
            TypeDescriptor.MapProperty(
                "IsBalanceSettingsChecked",
                vm => vm.IsBalanceSettingsChecked,
                (vm, value) => vm.IsBalanceSettingsChecked = value);
            TypeDescriptor.MapProperty(
                "IsMethodsChecked",
                vm => vm.IsMethodsChecked,
                (vm, value) => vm.IsMethodsChecked = value);
            TypeDescriptor.MapProperty(
                "IsTestsChecked",
                vm => vm.IsTestsChecked,
                (vm, value) => vm.IsTestsChecked = value);
            TypeDescriptor.MapProperty(
                "IsTestWeightsChecked",
                vm => vm.IsTestWeightsChecked,
                (vm, value) => vm.IsTestWeightsChecked = value);
            TypeDescriptor.MapProperty(
                "IsUserManagementChecked",
                vm => vm.IsUserManagementChecked,
                (vm, value) => vm.IsUserManagementChecked = value);
        }

        /// <summary>
        /// Creates the four commands, each of which forwards one work action to HandleCommand.
        /// </summary>
        public BalanceConfigurationImportWizardViewModel(IContext context, INavigationRoot navigationRoot, IPermissionService permissionService)
            : base(TypeDescriptor, context, navigationRoot)
        {
            this._permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            this.ConfirmCommand = new RelayCommand(
                () =>
                {
                    this.HandleCommand(Workaction.Next);
                });
            this.NextCommand = new RelayCommand(
                () =>
                {
                    this.HandleCommand(Workaction.Next);
                });
            this.BackCommand = new RelayCommand(
                () =>
                {
                    this.HandleCommand(Workaction.Back);
                });
            this.CancelCommand = new RelayCommand(
                () =>
                {
                    this.HandleCommand(Workaction.Cancel);
                });
        }

        /// <summary>
        /// Called when a context is entered.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The dispatcher is taken only on the first entry; later entries reuse it, and
            // CheckIsReady tests callers against it.
            if (this._dispatcher == null)
            {
                this._dispatcher = Application.Current.Dispatcher;
            }

            if (this._selectedAreas == null)
            {
                this._selectedAreas = new System.Collections.ObjectModel.Collection<ConfigurationArea>();
            }
            
            // A fresh collection is needed on each entry because ReleaseResources disposed the
            // previous one and set it to null when the context was left.
            this.AvailableMethods = new ObservableCollection<MethodViewModel>();
            // Importing all methods is the default on every entry.
            this.IsImportAllMethodsSelected = true;
            this._selectedAreas.Clear();
            // A null property name is the usual property-changed signal that every property may
            // have changed, so bound views refresh all values at once.
            this.OnPropertyChanged(null);
        }

        /// <summary>
        /// Called when the active context is left.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // The order matters: the view is hidden first, ResetProperties then unchecks the areas
            // while _selectedAreas still exists, and only afterwards are the callbacks and the
            // method list released.
            this.HideView(ViewKeys.BalanceConfigurationImportWizard);
            this.ResetProperties();
            this.ReleaseResources();
        }

        /// <summary>
        /// Clears the Checked and Available flags of all five areas and leaves the Locked flags and
        /// step flags as they are. Unchecking goes through the setters, so each area is also
        /// removed from _selectedAreas.
        /// </summary>
        private void ResetProperties()
        {
            this.IsBalanceSettingsChecked = false;
            this.IsBalanceSettingsAvailable = false;
            this.IsMethodsChecked = false;
            this.IsMethodsAvailable = false;
            this.IsTestWeightsChecked = false;
            this.IsTestWeightsAvailable = false;
            this.IsTestsChecked = false;
            this.IsTestsAvailable = false;
            this.IsUserManagementChecked = false;
            this.IsUserManagementAvailable = false;
        }

        #region Step 1: Configuration area selection

        /// <summary>
        /// Step one. A null importableAreas raises ArgumentException before any state changes.
        /// CheckIsReady then requires an entered context on the UI thread. The area flags are
        /// refreshed before the step flags switch and the view is shown. hideCallback should be
        /// non-null, since HandleCommand invokes it without a check.
        /// </summary>
        public void EnterConfigurationAreaSelectionStep(IEnumerable<ConfigurationArea> importableAreas, Action<Workaction, IEnumerable<ConfigurationArea>> hideCallback)
        {
            if (importableAreas == null)
            {
                throw new ArgumentException("The importable areas cannot be null!");
            }

            this.CheckIsReady();

            this.UpdateAreasVisibilityAndLocking(importableAreas);

            // Replaces any callback kept from an earlier pass through this step.
            this._areaSelectionHideCallback = hideCallback;

            this.SetCurrentStep(BalanceConfigurationImportWizardStep.ConfigurationAreaSelection);
            // All three steps show the same view key with a new ticket; only the step flags differ
            // between them.
            this.ShowView(ViewKeys.BalanceConfigurationImportWizard, new NavigationTicket());
        }

        #endregion

        #region Step 2: Import strategy selection

        /// <summary>
        /// Step two keeps no data of its own apart from the callback; the choice lives in
        /// IsImportAllMethodsSelected, which OnEnterContext set to true.
        /// </summary>
        public void EnterMethodImportStrategySelectionStep(Action<Workaction, bool> hideCallback)
        {
            this.CheckIsReady();

            this._importStrategyHideCallback = hideCallback;

            this.SetCurrentStep(BalanceConfigurationImportWizardStep.MethodImportStrategySelection);
            this.ShowView(ViewKeys.BalanceConfigurationImportWizard, new NavigationTicket());
        }

        #endregion

        #region Step 3: Method Import

        /// <summary>
        /// Step three. AvailableMethods must exist, so OnEnterContext must have run since the last
        /// leave. A null availableMethods makes ToList throw ArgumentNullException.
        /// </summary>
        public void EnterMethodSelectionStep(IEnumerable<MethodInfo> availableMethods, Action<Workaction, IEnumerable<MethodInfo>> hideCallback)
        {
            this.CheckIsReady();
            this.AvailableMethods.Clear();

            this._methodSelectionHideCallback = hideCallback;

            // Reuses the argument when it already is a list, so the sequence is enumerated at most
            // once here.
            var methodList = availableMethods as IList<MethodInfo> ?? availableMethods.ToList();

            // Create a copy of the available methods because the rights of the user can change during the import
            this._availableMethods = methodList.ToList();

            // The step flags switch before the method rows are added and before the view is shown.
            this.SetCurrentStep(BalanceConfigurationImportWizardStep.MethodSelection);

            foreach (var availableMethod in methodList)
            {
                // Every row starts unchecked, so pressing Next without ticking a box builds an
                // empty filter.
                this.AvailableMethods.Add(new MethodViewModel(availableMethod) { IsChecked = false });
            }

            // Example: three methods passed in give three unchecked rows and MethodsAvailable
            // true; an empty list gives false.
            this.MethodsAvailable = this.AvailableMethods.Any();

            this.ShowView(ViewKeys.BalanceConfigurationImportWizard, new NavigationTicket());
        }

        #endregion

        /// <summary>
        /// Checks in a fixed order: first whether the object is disposed, then whether
        /// OnEnterContext has captured a dispatcher, then whether the caller is on that
        /// dispatcher's thread.
        /// </summary>
        private void CheckIsReady()
        {
            if (this._disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            // The dispatcher is not reset on leaving, so this catches only a context that was
            // never entered.
            if (this._dispatcher == null)
            {
                throw new InvalidOperationException("Context must be active before entering a step!");
            }

            if (!this._dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread!");
            }
        }

        /// <summary>
        /// Locks and availability are computed independently, so a locked area can still be
        /// available. Example: with importable areas BalanceSettings and TestWeights, and
        /// permission only for TestWeights, both areas are Available, BalanceSettings is Locked and
        /// TestWeights is not, and the other three areas are unavailable.
        /// </summary>
        private void UpdateAreasVisibilityAndLocking(IEnumerable<ConfigurationArea> importableAreas)
        {
            // Materializes the sequence once, because Contains runs on it five times below.
            var areas = importableAreas as IList<ConfigurationArea> ?? importableAreas.ToList();

            this.IsBalanceSettingsLocked = !TransferHelper.HasUserImportExportPermissions(ConfigurationArea.BalanceSettings);
            this.IsMethodsLocked = !TransferHelper.HasUserImportExportPermissions(ConfigurationArea.MethodSettings);
            this.IsTestWeightsLocked = !TransferHelper.HasUserImportExportPermissions(ConfigurationArea.TestWeights);
            this.IsTestsLocked = !TransferHelper.HasUserImportExportPermissions(ConfigurationArea.TestSettings);
            this.IsUserManagementLocked = !TransferHelper.HasUserImportExportPermissions(ConfigurationArea.UserManagementSettings);

            this.IsBalanceSettingsAvailable = areas.Contains(ConfigurationArea.BalanceSettings);
            this.IsMethodsAvailable = areas.Contains(ConfigurationArea.MethodSettings);
            this.IsTestWeightsAvailable = areas.Contains(ConfigurationArea.TestWeights);
            this.IsTestsAvailable = areas.Contains(ConfigurationArea.TestSettings);
            // User management also requires TypeDataSettings.IsXsrTerminal to be false.
            this.IsUserManagementAvailable = !TypeDataSettings.IsXsrTerminal && areas.Contains(ConfigurationArea.UserManagementSettings);
        }

        /// <summary>
        /// Each of the three known steps sets exactly one flag. Any other step value leaves the
        /// flags as they were but is still stored in CurrentStep.
        /// </summary>
        private void SetCurrentStep(BalanceConfigurationImportWizardStep step)
        {
            switch (step)
            {
                case BalanceConfigurationImportWizardStep.ConfigurationAreaSelection:
                    this.IsAreaSelectionStep = true;
                    this.IsStrategySelectionStep = false;
                    this.IsMethodsSelectionStep = false;
                    break;
                case BalanceConfigurationImportWizardStep.MethodImportStrategySelection:
                    this.IsAreaSelectionStep = false;
                    this.IsStrategySelectionStep = true;
                    this.IsMethodsSelectionStep = false;
                    break;
                case BalanceConfigurationImportWizardStep.MethodSelection:
                    this.IsAreaSelectionStep = false;
                    this.IsStrategySelectionStep = false;
                    this.IsMethodsSelectionStep = true;
                    break;
            }

            this.CurrentStep = step;
        }

        /// <summary>
        /// Read by HandleCommand to choose the callback and to decide whether the wizard ends.
        /// </summary>
        public BalanceConfigurationImportWizardStep CurrentStep { get; private set; }

        public void Leave()
        {
            this.LeaveContext(new NavigationTicket());
        }

        /// <summary>
        /// Unlike CheckIsReady, this returns quietly when the context was never entered, and it
        /// checks the thread before the disposed flag.
        /// </summary>
        public void HideMessageBox()
        {
            if (this._dispatcher == null)
            {
                // Hide not possible when context hasn't been entered
                return;
            }

            if (!this._dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("Must be called on UI thread");
            }

            if (this._disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            this.HideView(ViewKeys.BalanceConfigurationImportWizard);
            // Uses the LeaveContext overload without a ticket, unlike Leave.
            this.LeaveContext();
        }

        /// <summary>
        /// Handles the command.
        /// </summary>
        /// <param name="workaction">The workaction.</param>
        private void HandleCommand(Workaction workaction)
        {
            // Leave the wizard afterwards?
            bool finishImport = false;

            // Check whether last import step is requested
            if (((this.CurrentStep == BalanceConfigurationImportWizardStep.MethodSelection) && (workaction == Workaction.Next)) ||
                ((this.CurrentStep == BalanceConfigurationImportWizardStep.MethodImportStrategySelection) && this.IsImportAllMethodsSelected && (workaction == Workaction.Next)) ||
                (this.CurrentStep == BalanceConfigurationImportWizardStep.ConfigurationAreaSelection) && (workaction == Workaction.Back))
            {
                // Last step, close
                finishImport = true;
            }

            // finishImport is true for Next in the method step, for Next in the strategy step when
            // all methods are to be imported, and for Back in the area step; Cancel never sets it.
            // Example: Back in the area step gives the callback Workaction.Back with the selected
            // areas and then leaves the context.
            switch (this.CurrentStep)
            {
                case BalanceConfigurationImportWizardStep.ConfigurationAreaSelection:
                    // Passes the live selected-areas collection, not a copy of it.
                    this._areaSelectionHideCallback(workaction, this._selectedAreas);
                    break;
                case BalanceConfigurationImportWizardStep.MethodImportStrategySelection:
                    // Passes the import-all choice; when it is true and the action is Next, the
                    // context is left after this call.
                    this._importStrategyHideCallback(workaction, this.IsImportAllMethodsSelected);
                    break;
                case BalanceConfigurationImportWizardStep.MethodSelection:
                    // Stays null for Back and Cancel, so in those cases the callback receives null
                    // rather than an empty filter.
                    System.Collections.ObjectModel.Collection<MethodInfo> methodFilter = null;
                    if (workaction == Workaction.Next)
                    {
                        methodFilter = new System.Collections.ObjectModel.Collection<MethodInfo>();

                        // Take the methods passed from the BL layer that match the checked entries
                        foreach (var availableMethod in this.AvailableMethods.Where(availableMethod => availableMethod.IsChecked))
                        {
                            // Each checked row is matched to the stored method with the same
                            // MethodName; if several share a name, the first stored one is taken.
                            methodFilter.Add(this._availableMethods.FirstOrDefault(m => m.MethodName == availableMethod.MethodName));
                        }

                        // Methods were selected, the import goes on
                        if (methodFilter.Any())
                        {
                            // Example: two ticked rows give a filter of two methods and the wizard
                            // stays open. With no rows ticked, finishImport stays true and the
                            // context is left after the callback.
                            finishImport = false;
                        }
                    }

                    this._methodSelectionHideCallback(workaction, methodFilter);
                    break;
            }

            // Leaving happens only after the step's callback has returned.
            if (finishImport)
            {
                this.LeaveContext();
            }
        }

        /// <summary>
        /// Called from both OnLeaveContext and Dispose; the null check lets it run twice without
        /// touching a disposed collection.
        /// </summary>
        private void ReleaseResources()
        {
            if (this.AvailableMethods != null)
            {
                this.AvailableMethods.Clear(true);
                this.AvailableMethods.Dispose();
                this.AvailableMethods = null;
            }

            // With the callbacks cleared, a step has to be entered again before its commands can
            // be handled.
            this._areaSelectionHideCallback = null;
            this._importStrategyHideCallback = null;
            this._methodSelectionHideCallback = null;
        }

        /// <summary>
        /// _disposed is set before the release, so repeated Dispose calls release resources only
        /// once, while the base class is called every time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !this._disposed)
            {
                this._disposed = true;

                this.ReleaseResources();
            }

            base.Dispose(disposing);
        }
    }
}
