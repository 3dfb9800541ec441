using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Standardized view model for the GWP configuration.
    /// </summary>
    public class ServiceGwpConfigurationViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="context">Navigation context containing the action arguments.</param>
        /// <param name="navigationRoot">Navigation root that created this view model.</param>
        public ServiceGwpConfigurationViewModel(IContext context, INavigationRoot navigationRoot) :
            base(TypeDescriptor, context, navigationRoot)
        {
            CancelCommand = new RelayCommand(HandleCancelCommand);
            ConfirmEntryCommand = new RelayCommand(HandleConfirmEntryCommand);
            ConfirmToleranceProfilesCommand = new RelayCommand(HandleConfirmToleranceProfilesCommand);
            ConfirmDefaultToleranceProfileCommand = new RelayCommand(HandleConfirmDefaultToleranceProfileCommand);
            ConfirmRoutineTestsCommand = new RelayCommand(HandleConfirmRoutineTestsCommand);
            ConfirmActivationCommand = new RelayCommand(HandleConfirmActivationCommand);
            BackToleranceProfilesCommand = new RelayCommand(HandleBackToleranceProfilesCommand);
            BackDefaultToleranceProfileCommand = new RelayCommand(HandleBackDefaultToleranceProfileCommand);
            BackRoutineTestsCommand = new RelayCommand(HandleBackRoutineTestsCommand);
            BackActivationCommand = new RelayCommand(HandleBackActivationCommand);
        }

        /// <summary>
        /// For the entry step, if true then it indicates,
        /// that no tolerance profiles are applicable for GWP requirements.
        /// So the GWP configuration can't be done.
        /// </summary>
        public bool IsNotOkPreconditionToleranceProfiles { get; private set; }

        /// <summary>
        /// For the entry step, if true then it indicates,
        /// that no routine tests are applicable for GWP requirements.
        /// So the GWP configuration can't be done.
        /// </summary>
        public bool IsNotOkPreconditionRoutineTests { get; private set; }

        /// <summary>
        /// For the entry step, if true then it indicates,
        /// that the adjustment related precondition is not fulfilled for GWP requirements.
        /// So the GWP configuration can't be done.
        /// </summary>
        public bool IsNotOkPreconditionAdjustment { get; private set; }

        /// <summary>
        /// For the entry step, if true then it indicates,
        /// that the leveling warning mode precondition is not fulfilled for GWP requirements.
        /// So the GWP configuration can't be done.
        /// </summary>
        public bool IsNotOkPreconditionLeveling { get; private set; }

        /// <summary>
        /// True if all preconditions are fulfilled.
        /// A GWP configuration can be done or is already applied.
        /// </summary>
        public bool CanConfigure { get; private set; }

        /// <summary>
        /// List containing all compatible tolerance profiles.
        /// </summary>
        public ObservableCollection<ServiceGwpConfigurationItemViewModel> CompatibleToleranceProfileItems { get; private set; }

        /// <summary>
        /// List containing the selected tolerance profile related to the GWP configuration.
        /// </summary>
        public ObservableCollection<ServiceGwpConfigurationItemViewModel> MarkedToleranceProfileItems { get; private set; }

        /// <summary>
        /// List containing all compatible routine tests.
        /// </summary>
        public ObservableCollection<ServiceGwpConfigurationItemViewModel> CompatibleRoutineTestItems { get; private set; }

        /// <summary>
        /// Cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Confirms the only shown entry -> switch to tolerance profile selection.
        /// </summary>
        public ICommand ConfirmEntryCommand { get; private set; }

        /// <summary>
        /// Confirms the currently selected tolerance profiles.
        /// </summary>
        public ICommand ConfirmToleranceProfilesCommand { get; private set; }

        /// <summary>
        /// Confirms the currently selected default tolerance profile.
        /// </summary>
        public ICommand ConfirmDefaultToleranceProfileCommand { get; private set; }

        /// <summary>
        /// Confirms the currently selected routine tests.
        /// </summary>
        public ICommand ConfirmRoutineTestsCommand { get; private set; }

        /// <summary>
        /// Confirms the currently given configuration -> switch to readonly mode.
        /// </summary>
        public ICommand ConfirmActivationCommand { get; private set; }

        /// <summary>
        /// Handles navigation to previous step.
        /// </summary>
        public ICommand BackToleranceProfilesCommand { get; private set; }

        /// <summary>
        /// Handles navigation to previous step.
        /// </summary>
        public ICommand BackDefaultToleranceProfileCommand { get; private set; }

        /// <summary>
        /// Handles navigation to previous step.
        /// </summary>
        public ICommand BackRoutineTestsCommand { get; private set; }

        /// <summary>
        /// Handles navigation to previous step.
        /// </summary>
        public ICommand BackActivationCommand { get; private set; }

        #region NavigatableViewModel overrides

        /// <summary>
        /// Context entry handler.
        /// </summary>
        /// <param name="navigationTicket">Information about navigation that triggered context change.</param>
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The preconditions are evaluated on every entry, so the entry view shows the current
            // state of the services and settings.
            UpdateEntryState();
            ShowView(ViewKeys.ServiceGwpConfigurationEntry, navigationTicket);
        }

        /// <summary>
        /// Context exit handler.
        /// </summary>
        /// <param name="navigationTicket">Information about navigation that triggered context change.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            ReleaseResources();
        }
        #endregion

        /// <summary>
        /// Selecting another tolerance profile need to unselect the current selected one.
        /// Because only one tolerance profile is relevant for GWP.
        /// </summary>
        private void OnMarkedToleranceProfilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            ServiceGwpConfigurationItemViewModel vm = sender as ServiceGwpConfigurationItemViewModel;
            // Clearing a selection raises this handler too; returning early keeps that from
            // clearing further items.
            if (vm == null || !vm.IsSelected)
            {
                return;
            }

            // Items are told apart by label, so every other item with a different label is cleared
            // and at most one stays selected.
            foreach (ServiceGwpConfigurationItemViewModel s in MarkedToleranceProfileItems.Where(s => s.Label != vm.Label))
            {
                s.IsSelected = false;
            }
        }

        /// <summary>
        /// Updates the view model state related to entry.
        /// </summary>
        private void UpdateEntryState()
        {
            IServiceLocator serviceLocator = ServiceLocator.Default;
            IToleranceProfileService toleranceProfileService = serviceLocator.GetInstance<IToleranceProfileService>();
            IRoutineTestService routineTestService = serviceLocator.GetInstance<IRoutineTestService>();
            IAdjustmentService adjustmentService = serviceLocator.GetInstance<IAdjustmentService>();

            // The compatible lists are captured once on entry and reused by the later steps, so
            // changes made elsewhere during the wizard are not seen until the context is entered
            // again.
            _compatibleToleranceProfiles = toleranceProfileService.ToleranceProfiles.Where(t => t.IsGwpCompatible).ToList();
            // Routine tests are read under the service lock, as they are below while items are
            // built and while saving.
            using (new LockScope(ServiceLock.Instance))
            {
                _compatibleRoutineTests = routineTestService.RoutineTests.Where(r => r.IsGwpCompatible).ToList();
            }

            BaseAdjustmentConfiguration adjustmentConfiguration = adjustmentService.AdjustmentConfiguration;

            // An empty compatible list blocks configuration, since the following steps each
            // require at least one selection.
            IsNotOkPreconditionToleranceProfiles = !_compatibleToleranceProfiles.Any();
            IsNotOkPreconditionRoutineTests = !_compatibleRoutineTests.Any();
            // A missing adjustment configuration counts as not fulfilled.
            IsNotOkPreconditionAdjustment = adjustmentConfiguration == null ||
                                            !adjustmentConfiguration.IsGwpCompatible;
            // Any leveling warning mode other than DeactivateWarning blocks configuration.
            IsNotOkPreconditionLeveling = SystemSettings.Balance.GetLevelingWarningMode() != LevelingWarningMode.Off;

            bool conditionsFulfilled = IsNotOkPreconditionToleranceProfiles ||
                                       IsNotOkPreconditionRoutineTests ||
                                       IsNotOkPreconditionAdjustment ||
                                       IsNotOkPreconditionLeveling;
            // CanConfigure is true only when none of the four checks failed.
            CanConfigure = !conditionsFulfilled;

            // A null property name notifies every binding, so all four precondition flags and
            // CanConfigure refresh at once.
            OnPropertyChanged(null);
        }

        /// <summary>
        /// Updates the compatible tolerance profile items.
        /// </summary>
        private void UpdateCompatibleToleranceProfileItems()
        {
            if (CompatibleToleranceProfileItems == null)
            {
                CompatibleToleranceProfileItems = new ObservableCollection<ServiceGwpConfigurationItemViewModel>();
                OnPropertyChanged(nameof(CompatibleToleranceProfileItems));
            }

            // Items are kept when their translated name matches, so selections made before going
            // back survive; the initial selection comes from the stored relevance flag.
            CompatibleToleranceProfileItems.SynchronizeFrom(_compatibleToleranceProfiles,
                (source, vm) => 
                    LocalizationHelper.Translate(source.Name) == vm.Label,
                source => new ServiceGwpConfigurationItemViewModel(LocalizationHelper.Translate(source.Name), source.IsGwpRelevant));
        }

        /// <summary>
        /// Updates the marked tolerance profile items.
        /// </summary>
        private void UpdateMarkedToleranceProfileItems()
        {
            if (MarkedToleranceProfileItems == null)
            {
                MarkedToleranceProfileItems = new ObservableCollection<ServiceGwpConfigurationItemViewModel>();
                OnPropertyChanged(nameof(MarkedToleranceProfileItems));
            }

            List<ServiceGwpConfigurationItemViewModel> selectedItems = CompatibleToleranceProfileItems.Where(vm => vm.IsSelected).ToList();
            // The profile that is currently default pre-selects its item, so an unchanged
            // configuration keeps its default.
            IToleranceProfile defaultProfile = _compatibleToleranceProfiles.FirstOrDefault(tp => tp.IsDefault);
            string defaultLabel = defaultProfile != null ? LocalizationHelper.Translate(defaultProfile.Name) : string.Empty;
            // Items are matched by label, so marks that are still present keep their state when
            // the user goes back and forth; unmarked items are removed.
            MarkedToleranceProfileItems.SynchronizeFrom(selectedItems, 
                (source, vm) => 
                    source.Label == vm.Label,
                source =>
                {
                    ServiceGwpConfigurationItemViewModel item = new ServiceGwpConfigurationItemViewModel(source.Label, source.Label == defaultLabel);
                    item.PropertyChanged += OnMarkedToleranceProfilePropertyChanged;
                    return item;
                });
            // When the current default is not among the marked profiles, the first marked item is
            // selected, so the default step always starts with one selection. Example: marking B
            // and C while A is default selects B.
            if (MarkedToleranceProfileItems.Any() && !MarkedToleranceProfileItems.Any(vm => vm.IsSelected))
            {
                MarkedToleranceProfileItems.First().IsSelected = true;
            }
        }

        /// <summary>
        /// Updates the compatible routine test items.
        /// </summary>
        private void UpdateCompatibleRoutineTestItems()
        {
            if (CompatibleRoutineTestItems == null)
            {
                CompatibleRoutineTestItems = new ObservableCollection<ServiceGwpConfigurationItemViewModel>();
                OnPropertyChanged(nameof(CompatibleRoutineTestItems));
            }

            using (new LockScope(ServiceLock.Instance))
            {
                // The test names and flags are read under the service lock, as in UpdateEntryState
                // and PrepareActivation.
                CompatibleRoutineTestItems.SynchronizeFrom(_compatibleRoutineTests,
                    (source, vm) =>
                        LocalizationHelper.Translate(source.Name) == vm.Label,
                    source => new ServiceGwpConfigurationItemViewModel(LocalizationHelper.Translate(source.Name),
                        source.IsGwpTest));
            }
        }

        /// <summary>
        /// Shows an invalid configuration message box.
        /// </summary>
        private void ShowMissingSelectionMessageBox()
        {
            this.ShowExtraSmallMessageBoxStandalone(LocalizationHelper.Translate("{GlobalInvalidConfigurationMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                LocalizationHelper.Translate("{ServiceGwpConfigurationMissingSelectionMessageBoxMessage}"),
                null);
        }

        /// <summary>
        /// Handles the cancel command.
        /// </summary>
        private void HandleCancelCommand()
        {
            LeaveContext();
        }

        /// <summary>
        /// Handles the confirm entry command.
        /// </summary>
        private void HandleConfirmEntryCommand()
        {
            UpdateCompatibleToleranceProfileItems();
            ShowView(ViewKeys.ServiceGwpConfigurationToleranceProfiles, new NavigationTicket());
        }

        /// <summary>
        /// Handles the confirm tolerance profile command.
        /// </summary>
        private void HandleConfirmToleranceProfilesCommand()
        {
            // At least one profile must be selected before the default step, otherwise there is
            // nothing to choose a default from.
            if (!CompatibleToleranceProfileItems.Any(vm => vm.IsSelected))
            {
                ShowMissingSelectionMessageBox();
                return;
            }
            // The marked list is rebuilt from the current selection on every confirm, so changes
            // made after going back are applied.
            UpdateMarkedToleranceProfileItems();
            ShowView(ViewKeys.ServiceGwpConfigurationDefaultToleranceProfile, new NavigationTicket());
        }

        /// <summary>
        /// Handles the confirm default tolerance profile command.
        /// </summary>
        private void HandleConfirmDefaultToleranceProfileCommand()
        {
            // A default profile must be selected before the routine test step.
            if (!MarkedToleranceProfileItems.Any(vm => vm.IsSelected))
            {
                ShowMissingSelectionMessageBox();
                return;
            }
            UpdateCompatibleRoutineTestItems();
            ShowView(ViewKeys.ServiceGwpConfigurationRoutineTests, new NavigationTicket());
        }

        /// <summary>
        /// Handles the confirm routine test command.
        /// </summary>
        private void HandleConfirmRoutineTestsCommand()
        {
            // At least one routine test must be selected before the activation step.
            if (!CompatibleRoutineTestItems.Any(vm => vm.IsSelected))
            {
                ShowMissingSelectionMessageBox();
                return;
            }
            ShowView(ViewKeys.ServiceGwpConfigurationActivation, new NavigationTicket());
        }

        /// <summary>
        /// Handles the confirm activation command.
        /// </summary>
        private void HandleConfirmActivationCommand()
        {
            // The selections are saved before the approved mode is switched on, so the mode only
            // becomes active after the locked profiles and tests are stored.
            PrepareActivation();
            ExecuteActivation();
            // The context is left right after activation; leaving runs ReleaseResources, which
            // drops all item lists.
            LeaveContext();
        }

        /// <summary>
        /// All selected properties will be set.
        /// </summary>
        private void PrepareActivation()
        {
            // The service lock and the lock transaction scope span every write below; when
            // Complete is not reached, for example after an exception in one Save, the scope is
            // disposed without completion.
            using (new LockScope(ServiceLock.Instance))
            using (ITransactionScope lockTransactionScope = ServiceLocator.Default.GetInstance<ILockTransactionScopeFactory>().CreateLockTransactionScope())
            {
                IServiceLocator serviceLocator = ServiceLocator.Default;
                IToleranceProfileService toleranceProfileService = serviceLocator.GetInstance<IToleranceProfileService>();
                IRoutineTestService routineTestService = serviceLocator.GetInstance<IRoutineTestService>();

                // Every profile on the balance is written, not only the compatible ones: marked
                // ones become relevant and all others are cleared, so no relevance from an earlier
                // configuration survives.
                List<IToleranceProfile> profilesSetToLock = toleranceProfileService.ToleranceProfiles.Where(LockRequired).ToList();
                // The two lists partition the full profile list, so each profile is saved exactly
                // once by the lock loops.
                List<IToleranceProfile> profilesUnsetFromLock = toleranceProfileService.ToleranceProfiles.Where(tp => !LockRequired(tp)).ToList();
                // The default is the marked profile that is selected on the default step; matching
                // runs through the translated name, as the item view models keep only a label.
                IToleranceProfile defaultProfile = toleranceProfileService.ToleranceProfiles.FirstOrDefault(SetAsDefaultRequired);
                // Routine tests follow the same rule as profiles: selected compatible tests are
                // set, every other test is cleared.
                List<BaseRoutineTest> testsSetToLock = routineTestService.RoutineTests.Where(LockRequired).ToList();
                List<BaseRoutineTest> testsUnsetFromLock = routineTestService.RoutineTests.Where(tp => !LockRequired(tp)).ToList();

                foreach (IToleranceProfile toleranceProfile in profilesSetToLock)
                {
                    toleranceProfile.IsGwpRelevant = true;
                    toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile);
                }

                foreach (IToleranceProfile toleranceProfile in profilesUnsetFromLock)
                {
                    toleranceProfile.IsGwpRelevant = false;
                    toleranceProfileService.AddOrUpdateToleranceProfile(toleranceProfile);
                }

                // The default flag is set after both lock loops, so the last saved state of the
                // default profile carries both its relevance and its default flag.
                defaultProfile.IsDefault = true;
                toleranceProfileService.AddOrUpdateToleranceProfile(defaultProfile);

                foreach (BaseRoutineTest routineTest in testsSetToLock)
                {
                    routineTest.IsGwpTest = true;
                    routineTest.Save(true);
                }

                foreach (BaseRoutineTest routineTest in testsUnsetFromLock)
                {
                    routineTest.IsGwpTest = false;
                    routineTest.Save(true);
                }

                // Complete is the last step, after all profiles and tests have been written.
                lockTransactionScope.Complete();
            }
        }

        /// <summary>
        /// Activates gwp approved mode.
        /// </summary>
        private static void ExecuteActivation()
        {
            ServiceLocator.Default.GetInstance<IQualityStateService>().GwpApprovedModeEnabled = true;
        }

        /// <summary>
        /// Returns true if the given tolerance profile is selected for locked mode.
        /// </summary>
        private bool LockRequired(IToleranceProfile toleranceProfile)
        {
            // Profiles are matched to items by their translated name; two profiles whose names
            // translate to the same text would both match one item.
            string name = LocalizationHelper.Translate(toleranceProfile.Name);
            // Membership in the marked list is enough; the selection on the default step only
            // picks the default and does not limit which profiles are locked.
            return MarkedToleranceProfileItems.Any(vm => vm.Label == name);
        }

        /// <summary>
        /// Returns true if the given routine test is selected for locked mode.
        /// </summary>
        private bool LockRequired(BaseRoutineTest routineTest)
        {
            string name = LocalizationHelper.Translate(routineTest.Name);
            // Unlike profiles, a routine test needs the item to be selected, because the routine
            // test list holds every compatible test.
            return CompatibleRoutineTestItems.Any(vm => vm.Label == name && vm.IsSelected);
        }

        /// <summary>
        /// Returns true if the given tolerance profile is selected as default.
        /// </summary>
        private bool SetAsDefaultRequired(IToleranceProfile toleranceProfile)
        {
            string name = LocalizationHelper.Translate(toleranceProfile.Name);
            // Only one marked item is expected to be selected, so FirstOrDefault in
            // PrepareActivation picks that profile.
            return MarkedToleranceProfileItems.Any(vm => vm.Label == name && vm.IsSelected);
        }

        /// <summary>
        /// Handles the back command.
        /// </summary>
        private void HandleBackToleranceProfilesCommand()
        {
            ShowView(ViewKeys.ServiceGwpConfigurationEntry, new NavigationTicket());
        }

        /// <summary>
        /// Handles the back default tolerance profile command.
        /// </summary>
        private void HandleBackDefaultToleranceProfileCommand()
        {
            ShowView(ViewKeys.ServiceGwpConfigurationToleranceProfiles, new NavigationTicket());
        }

        /// <summary>
        /// Handles the back routine test command.
        /// </summary>
        private void HandleBackRoutineTestsCommand()
        {
            ShowView(ViewKeys.ServiceGwpConfigurationDefaultToleranceProfile, new NavigationTicket());
        }

        /// <summary>
        /// Handles the back command.
        /// </summary>
        private void HandleBackActivationCommand()
        {
            ShowView(ViewKeys.ServiceGwpConfigurationRoutineTests, new NavigationTicket());
        }

        /// <summary>
        /// See <see cref="IDisposable.Dispose()"/> for description and inheritance information;
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!_disposed)
                {
                    _disposed = true;
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Frees all acquired resources.
        /// </summary>
        private void ReleaseResources()
        {
            // Each list is cleared and disposed before the property is set to null, so the Update
            // methods create fresh collections on the next entry.
            if (CompatibleToleranceProfileItems != null)
            {
                CompatibleToleranceProfileItems.Clear(true);
                CompatibleToleranceProfileItems.Dispose();
                CompatibleToleranceProfileItems = null;
            }

            if (MarkedToleranceProfileItems != null)
            {
                foreach (ServiceGwpConfigurationItemViewModel vm in MarkedToleranceProfileItems)
                {
                    // Handlers are detached before the items are cleared so the cleared items no
                    // longer call back into this view model.
                    vm.PropertyChanged -= OnMarkedToleranceProfilePropertyChanged;
                }
                MarkedToleranceProfileItems.Clear(true);
                MarkedToleranceProfileItems.Dispose();
                MarkedToleranceProfileItems = null;
            }

            if (CompatibleRoutineTestItems != null)
            {
                CompatibleRoutineTestItems.Clear(true);
                CompatibleRoutineTestItems.Dispose();
                CompatibleRoutineTestItems = null;
            }

            // The cached lists are dropped here and rebuilt by UpdateEntryState on the next entry.
            _compatibleRoutineTests = null;
            _compatibleToleranceProfiles = null;
        }

        private volatile bool _disposed;
        private List<IToleranceProfile> _compatibleToleranceProfiles;
        private List<BaseRoutineTest> _compatibleRoutineTests;

        /// <summary>
        /// The type descriptor maps the property names that bindings resolve through the
        /// NotifyPropertyChangedBase infrastructure.
        /// </summary>
        private static readonly ITypeDescriptor<ServiceGwpConfigurationViewModel> TypeDescriptor =
            NotifyPropertyChangedBase.GetTypeDescriptor<ServiceGwpConfigurationViewModel>();

        static ServiceGwpConfigurationViewModel()
        {
            TypeDescriptor.MapProperty("CanConfigure", vm => vm.CanConfigure);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("ConfirmEntryCommand", vm => vm.ConfirmEntryCommand);
            TypeDescriptor.MapProperty("ConfirmToleranceProfilesCommand", vm => vm.ConfirmToleranceProfilesCommand);
            TypeDescriptor.MapProperty("ConfirmDefaultToleranceProfileCommand", vm => vm.ConfirmDefaultToleranceProfileCommand);
            TypeDescriptor.MapProperty("ConfirmRoutineTestsCommand", vm => vm.ConfirmRoutineTestsCommand);
            TypeDescriptor.MapProperty("ConfirmActivationCommand", vm => vm.ConfirmActivationCommand);
            TypeDescriptor.MapProperty("BackToleranceProfilesCommand", vm => vm.BackToleranceProfilesCommand);
            TypeDescriptor.MapProperty("BackDefaultToleranceProfileCommand", vm => vm.BackDefaultToleranceProfileCommand);
            TypeDescriptor.MapProperty("BackRoutineTestsCommand", vm => vm.BackRoutineTestsCommand);
            TypeDescriptor.MapProperty("BackActivationCommand", vm => vm.BackActivationCommand);
        }
    }
}
