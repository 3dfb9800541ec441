/*
 * Lets the user view and change the tare settings of the current weighing task's method in a
 * popup. On entering the context it reads the method under the service lock and derives the lock
 * and enabled state from the method's lock flag, its historicized status and the edit permission.
 * It also builds the unit list and a map of translated tare-mode names, and creates two weight
 * inputs seeded from the stored configuration. Picking a mode in the selection popup resets both
 * weights to that mode's defaults. Accept compares the entries with the stored configuration,
 * saves any change through an edit copy, and may apply the pretare to the task. Leaving the
 * context or disposing releases the child view models.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// View model for tare configuration popup.
    /// </summary>
    public class PopupTaskTareConfigurationViewModel : NavigatableViewModel
    {
        /// <summary>
        /// Shared by all instances; the static constructor registers the property names the view
        /// binds to against their getters.
        /// </summary>
        private static readonly ITypeDescriptor<PopupTaskTareConfigurationViewModel> TypeDescriptor =
            GetTypeDescriptor<PopupTaskTareConfigurationViewModel>();

        /// <summary>
        /// Makes the release in Dispose run only once.
        /// </summary>
        private bool _disposed;

        private bool _isLocked;

        private bool _isEnabled;

        /// <summary>
        /// Pretare weight as loaded on entry; EnsurePretareIsApplied compares the accepted entry
        /// against it.
        /// </summary>
        private Weight _initialPretareWeight;

        /// <summary>
        /// Maps a translated display name to its mode; the keys are what the selection popup lists.
        /// It is built in OnEnterContext, so TareModeName and the tare-mode command need that call
        /// first.
        /// </summary>
        private Dictionary<string, TareMode> _tareModes;

        private TareMode _tareMode;

        private ISelectionService _selectionService;

        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// One list shared by both weight inputs, so they offer the same units.
        /// </summary>
        private ObservableCollection<GridSelectorItemViewModel> _availableUnits = new ObservableCollection<GridSelectorItemViewModel>();

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static PopupTaskTareConfigurationViewModel()
        {
            TypeDescriptor.MapProperty("TareModeName", vm => vm.TareModeName);
            TypeDescriptor.MapProperty("AutomaticTareThresholdViewModel", vm => vm.AutomaticTareThresholdViewModel);
            TypeDescriptor.MapProperty("PreTareWeightViewModel", vm => vm.PreTareWeightViewModel);
            TypeDescriptor.MapProperty("AvailableUnits", vm => vm.AvailableUnits);
            TypeDescriptor.MapProperty("IsLocked", vm => vm.IsLocked);
            TypeDescriptor.MapProperty("IsEnabled", vm => vm.IsEnabled);
            TypeDescriptor.MapProperty("CancelCommand", vm => vm.CancelCommand);
            TypeDescriptor.MapProperty("AcceptCommand", vm => vm.AcceptCommand);
            TypeDescriptor.MapProperty("TareModeCommand", vm => vm.TareModeCommand);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupTaskTareConfigurationViewModel"/> class.
        /// </summary>
        /// <param name="context"> The view model context.</param>
        /// <param name="navigationRoot">The navigation root.</param>
        public PopupTaskTareConfigurationViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            // The selection service is resolved once here, while the task facade is resolved on
            // every entry.
            _selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();

            CancelCommand = new RelayCommand(HandleCancelCommand);
            AcceptCommand = new RelayCommand(HandleAcceptCommand);
            TareModeCommand = new RelayCommand(HandleTareModeCommand);

            // The validators read the weight inputs' current units only when they run, so they
            // depend on OnEnterContext having created those inputs.
            RegisterValidator("AutomaticTareThresholdTextBox", (text, intermediate) => GuiValidationHelper.ValidateThreshold(text, AutomaticTareThresholdViewModel.WeightUnit, intermediate));
            RegisterValidator("PreTareWeightTextBox", (text, intermediate) => GuiValidationHelper.ValidatePreTareWeight(text, PreTareWeightViewModel.WeightUnit, intermediate));
        }

        /// <summary>
        /// Enters the view context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        [SuppressMessage(
            "Microsoft.Maintainability",
            "CA1506:AvoidExcessiveClassCoupling", 
            Justification = "Initialization method.")]
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();            
            
            // Every read of the method and its configuration below happens while the service lock
            // is held.
            using (new LockScope(ServiceLock.Instance))
            {
                var weighingTask = _weighingTaskApplicationFacade.CurrentTask;
                var method = weighingTask.Method;

                // A historicized method only triggers an informational popup; entry continues and
                // the fields are disabled through IsEnabled below.
                if (method.Status == MethodStatus.Historicized)
                {
                    ServiceLocator.Default.GetInstance<IWeighingTaskGuiService>().ShowMethodHistoricizedPopup();
                }

                var editMethodsPermission = ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.EditMethods);

                // Example: an unlocked method viewed by a user without EditMethods permission
                // gives IsLocked true and IsEnabled false.
                IsLocked = method.Locked || !editMethodsPermission;
                IsEnabled = method.Status != MethodStatus.Historicized && !IsLocked;

                // Custom1 is filtered out, so it is never offered as a unit for either weight.
                foreach (var weightUnit in method.AvailableThresholdUnits.Where(unit => unit != WeightUnit.Custom1))
                {
                    _availableUnits.Add(new GridSelectorItemViewModel { ItemContent = WeightUnitStringMapper.GetStringValue(weightUnit), IsEnabled = true });
                }

                // A direct cast, so a method that does not implement the provider interface throws
                // InvalidCastException here.
                var automaticZeroTareConfigurationProvider = ((IAutomaticZeroTareConfigurationProvider)method);

                // This is set before the weight inputs exist, which are null after construction or
                // ReleaseResources. OnTareModeChanged therefore returns early and the stored
                // weights are not replaced by defaults.
                TareMode = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode;
                // Sorting by numeric enum value fixes the order in which the modes appear in the
                // popup.
                var availableModes = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AvailableTareModes.OrderBy(mode => (int)mode).ToList();
                _tareModes = new Dictionary<string, TareMode>();
                foreach (var availableTareMode in availableModes)
                {
                    // Keys are translated names, so two modes translating to the same text would
                    // make Add throw ArgumentException.
                    _tareModes.Add(MethodsValueTranslator.Translate(availableTareMode), availableTareMode);
                }

                // Both inputs share one converter built from the method's current custom unit
                // definition.
                var unitConverter = new DefaultWeightUnitStringConverter(method.CurrentCustomUnitDefinition);
                // An entry counts as valid when the validation returns a null or empty message.
                PreTareWeightViewModel = new WeightInputViewModel((weightValue, weightUnit) =>
                    string.IsNullOrEmpty(MethodsValidation.ValidatePreTareWeight(weightValue, weightUnit)), unitConverter)
                {
                    Weight = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.PreTareWeight
                };
                AutomaticTareThresholdViewModel = new WeightInputViewModel((weightValue, weightUnit) =>
                    string.IsNullOrEmpty(MethodsValidation.ValidateThreshold(weightValue, weightUnit, null)), unitConverter)
                {
                    Weight = automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold
                };

                PreTareWeightViewModel.AvailableUnits = _availableUnits;
                AutomaticTareThresholdViewModel.AvailableUnits = _availableUnits;

                // Snapshot taken after the input holds the stored pretare weight.
                _initialPretareWeight = PreTareWeightViewModel.Weight;
            }

            // A null property name raises a change notice for every binding at once, after all
            // state is filled in.
            OnPropertyChanged(null);
            ShowView(ViewKeys.PopupTaskTareConfiguration, navigationTicket);
        }

        /// <summary>
        /// Leaves the view context.
        /// </summary>
        /// <param name="navigationTicket">The navigation ticket.</param>
        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Only resources are released here; nothing is saved on leaving.
            ReleaseResources();
        }

        /// <summary>
        /// Called when [cancel edit].
        /// </summary>
        public override void OnCancelEdit()
        {
            base.OnCancelEdit();

            // Any validation message still shown for the text boxes is hidden when editing is
            // cancelled.
            GuiValidationHelper.HideValidationMessageIfShown();
        }

        /// <summary>
        /// Gets the name of the tare mode.
        /// </summary>
        /// <value>
        /// The name of the tare mode.
        /// </value>
        public string TareModeName
        {
            get
            {
                // First throws InvalidOperationException if the current mode is not among the
                // available modes. Translate is applied to the already-translated key.
                return _tareModes.First(mode => mode.Value == TareMode).Key.Translate();
            }
        }

        /// <summary>
        /// Gets or sets the tare mode.
        /// </summary>
        /// <value>
        /// The tare mode.
        /// </value>
        public TareMode TareMode
        {
            get
            {
                return _tareMode;
            }
            set
            {
                // Only a real change resets the weights. Reselecting the current mode keeps what
                // the user typed.
                if (_tareMode != value)
                {
                    _tareMode = value;
                    OnTareModeChanged();
                    OnPropertyChanged("TareMode");
                }
            }
        }

        private void OnTareModeChanged()
        {
            // Skips the reset while the inputs are not built, as during OnEnterContext or after
            // release.
            if (PreTareWeightViewModel == null || AutomaticTareThresholdViewModel == null)
            {
                return;
            }

            var automaticZeroTareConfigurationDefaultsProvider =
                ((IAutomaticZeroTareConfigurationDefaultsProvider)_weighingTaskApplicationFacade.CurrentTask.Method);

            // Example: switching to PreTare fills the method's default pretare weight and clears
            // the threshold. Enum values not listed leave both weights as they are.
            switch (_tareMode)
            {
                case TareMode.NoTare:
                    PreTareWeightViewModel.Weight = null;
                    AutomaticTareThresholdViewModel.Weight = null;
                    break;
                case TareMode.PreTare:
                    PreTareWeightViewModel.Weight = automaticZeroTareConfigurationDefaultsProvider.DefaultPreTareWeight;
                    AutomaticTareThresholdViewModel.Weight = null;
                    break;
                case TareMode.AutomaticTare:
                    PreTareWeightViewModel.Weight = null;
                    AutomaticTareThresholdViewModel.Weight = automaticZeroTareConfigurationDefaultsProvider.DefaultAutomaticTareThreshold;
                    break;
            }
        }

        /// <summary>
        /// Gets the automatic tare threshold view model.
        /// </summary>
        /// <value>
        /// The automatic tare threshold view model.
        /// </value>
        public WeightInputViewModel AutomaticTareThresholdViewModel { get; set; }

        /// <summary>
        /// Gets the pre tare weight view model.
        /// </summary>
        /// <value>
        /// The pre tare weight view model.
        /// </value>
        public WeightInputViewModel PreTareWeightViewModel { get; private set; }

        /// <summary>
        /// Gets the available units.
        /// </summary>
        /// <value>
        /// The available units.
        /// </value>
        public IEnumerable<GridSelectorItemViewModel> AvailableUnits => _availableUnits;

        /// <summary>
        /// Gets if the task is locked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return _isLocked;
            }
            private set
            {
                if (_isLocked != value)
                {
                    _isLocked = value;
                    OnPropertyChanged("IsLocked");
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is enabled.
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                return _isEnabled;
            }
            private set
            {
                if (_isEnabled != value)
                {
                    _isEnabled = value;
                    OnPropertyChanged("IsEnabled");
                }
            }
        }

        /// <summary>
        /// Gets a value for the cancel command.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Gets a value for the accept command.
        /// </summary>
        public ICommand AcceptCommand { get; private set; }

        /// <summary>
        /// Gets a value for the tare mode command.
        /// </summary>
        public ICommand TareModeCommand { get; private set; }

        /// <summary>
        /// Nothing is written to the method; the popup just closes.
        /// </summary>
        private void HandleCancelCommand()
        {
            LeaveContext();
        }

        private void HandleAcceptCommand()
        {
            var weighingMethodService = ServiceLocator.Default.GetInstance<IWeighingMethodService>();
            var weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();

            // The finally block closes the popup on every path: early return, save, or exception.
            try
            {
                using (new LockScope(ServiceLock.Instance))
                {                    
                    var method = weighingTaskApplicationFacade.CurrentTask.Method;
                    var  automaticZeroTareConfigurationProvider = (IAutomaticZeroTareConfigurationProvider)method;
                    Weight pretareWeight = null;                    
                                     
                    Weight automaticTareThreshold = null;

                    // This first pass decides whether anything needs saving. Each case returns
                    // before StartEdit when its relevant value already matches the stored
                    // configuration.
                    switch (TareMode)
                    {
                        case TareMode.NoTare:
                            // NoTare is saved only when the stored mode is something else.
                            if (automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.TareMode == TareMode.NoTare)
                            {
                                return;
                            }

                            break;

                        case TareMode.AutomaticTare:
                            automaticTareThreshold = AutomaticTareThresholdViewModel.Weight;
                            // Example: a stored threshold equal to the entered one returns without
                            // editing; only the threshold is compared here.
                            if (automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.AutomaticTareThreshold == automaticTareThreshold)
                            {
                                return;
                            }

                            break;
                        case TareMode.PreTare:
                            pretareWeight = PreTareWeightViewModel.Weight;
                            if (automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.PreTareWeight == pretareWeight)
                            {
                                // An unchanged pretare weight is not saved again, but it may still
                                // be applied to the task.
                                EnsurePretareIsApplied(pretareWeight);
                                return;
                            }

                            break;
                        default:
                            // Reached only for a TareMode value outside these three cases, before
                            // any edit is started.
                            throw new InvalidOperationException("Unknown TareMode: " + TareMode);
                    }

                    // Changes go to the edit copy returned by StartEdit, which SaveChanges
                    // persists below; the provider is re-cast on that copy.
                    var editingMethod = weighingMethodService.StartEdit(method);
                    automaticZeroTareConfigurationProvider = (IAutomaticZeroTareConfigurationProvider)editingMethod;

                    // Each Change method returns a new configuration, which must be assigned back
                    // to take effect on the copy.
                    switch (TareMode)
                    {
                        case TareMode.AutomaticTare:
                            automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                               automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeAutomaticTareThreshold(automaticTareThreshold);
                            break;
                        case TareMode.PreTare:
                             automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                                automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangePreTareWeight(pretareWeight);
                            break;
                        case TareMode.NoTare:
                            automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration =
                                automaticZeroTareConfigurationProvider.AutomaticZeroTareConfiguration.ChangeTareModeToNoTare();
                            break;
                    }

                    // The save runs under the busy indicator on the worker registered as
                    // BlockableBusinessWorker, wrapped in ServiceLock.DoSafe.
                    ServiceLocator.Default.GetInstance<IBusyIndicatorService>()
                        .ShowDuringAction(ServiceLocator.Default.GetInstance<IWorker>("BlockableBusinessWorker"), () =>
                            ServiceLock.Instance.DoSafe(() =>
                            {
                                weighingMethodService.SaveChanges(editingMethod);
                                // For NoTare and AutomaticTare, pretareWeight stays null and the
                                // mode check inside makes this call do nothing.
                                EnsurePretareIsApplied(pretareWeight);
                            
                            }));
                }
            }
            finally
            {
                LeaveContext();
            }
        }

        /// <summary>
        /// this ensure that pretareWeight will be applied if it is in he Pretare mode and weight is equal to the initial pretare weight
        /// </summary>
        /// <param name="pretareWeight">Pretare Weight</param>
        private void EnsurePretareIsApplied(Weight pretareWeight)
        {
            // Applying a pretare only makes sense in PreTare mode.
            var taretodoes = TareMode != TareMode.PreTare;
            if (taretodoes)
            {
                return;
            }
              
            // Uses Weight's != operator. When the accepted weight matches the one loaded on entry,
            // the pretare is applied to the current task; otherwise nothing is done here.
            var hasTareWeightChanged = pretareWeight != _initialPretareWeight;
            if (hasTareWeightChanged)
            {
                return;
            }

            _weighingTaskApplicationFacade.CurrentTask.ApplyPretare();
        }

        private void HandleTareModeCommand()
        {
            // Shows the translated mode names with the current one preselected; the callback runs
            // with the user's choice.
            _selectionService.ShowSelection("{GlobalMethodAutomaticTareMode}".Translate(), _tareModes.Keys, TareModeName, (selectedItem, isInputAccepted) =>
            {
                TareMode tareMode;
                // Empty or unknown selections are ignored. The isInputAccepted flag is not
                // consulted.
                if (!string.IsNullOrEmpty(selectedItem) && _tareModes.TryGetValue(selectedItem, out tareMode))
                {
                    TareMode = tareMode;
                    // Raised here because the TareMode setter only announces "TareMode", not the
                    // derived display name.
                    OnPropertyChanged("TareModeName");
                }
            });
        }

        /// <summary>
        /// Called on leaving the context and on dispose. The null checks mean a second call leaves
        /// the already-released inputs alone.
        /// </summary>
        private void ReleaseResources()
        {
            _availableUnits.Clear(true);

            if (PreTareWeightViewModel != null)
            {
                PreTareWeightViewModel.Dispose();
                PreTareWeightViewModel = null;
            }

            if (AutomaticTareThresholdViewModel != null)
            {
                AutomaticTareThresholdViewModel.Dispose();
                AutomaticTareThresholdViewModel = null;
            }           
        }

        /// <summary>
        /// Disposes all managed and unmanaged resources
        /// </summary>
        /// <param name="disposing">True if called in real disposal process, false if called by GC.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Disposal work runs once and only for an explicit dispose, never from the finalizer
            // path.
            if (disposing && !_disposed)
            {
                _disposed = true;

                ReleaseResources();
                // After this the unit collection is gone, so the instance cannot be entered again.
                _availableUnits.Dispose();

                _availableUnits = null;
                _selectionService = null;
                _weighingTaskApplicationFacade = null;
            }
        }
    }
}
