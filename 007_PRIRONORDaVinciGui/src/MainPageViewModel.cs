/*
 * View model for the main page. It exposes relay commands that turn GUI presses (fly-ins, doors,
 * home, tare, zero, standby, power on, add result) into key executions on the command service, and
 * it exposes z-index and overlay flags that the page binds to. The constructor builds the
 * commands. Outside production terminal mode it also subscribes to key configuration changes and
 * to operation state changes. The fly-in controller and the application GUI state provider are
 * attached later through the two Register methods, and their property changes then drive the
 * z-index properties. Handlers that may be raised off the GUI thread re-post themselves to the
 * "GuiWorker" before touching bindable state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    public class MainPageViewModel : NotifyPropertyChangedBase
    {
        #region TypeDescriptor

        /// <summary>
        /// Shared by every instance and built once in the static constructor before any instance
        /// exists; each MapProperty call pairs a bindable property name with a getter lambda for
        /// the base class.
        /// </summary>
        private static readonly ITypeDescriptor<MainPageViewModel> TypeDescriptor;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static MainPageViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<MainPageViewModel>();

            TypeDescriptor.MapProperty("TopFlyInCommand", vm => vm.TopFlyInCommand);
            TypeDescriptor.MapProperty("RightFlyInCommand", vm => vm.RightFlyInCommand);
            TypeDescriptor.MapProperty("LeftFlyInCommand", vm => vm.LeftFlyInCommand);
            TypeDescriptor.MapProperty("DoorCommand", model => model.DoorCommand);
            TypeDescriptor.MapProperty("DoorLeftCommand", model => model.DoorLeftCommand);
            TypeDescriptor.MapProperty("DoorRightCommand", model => model.DoorRightCommand);
            TypeDescriptor.MapProperty("HomeCommand", model => model.HomeCommand);
            TypeDescriptor.MapProperty("PowerOnCommand", model => model.PowerOnCommand);
            TypeDescriptor.MapProperty("TareCommand", model => model.TareCommand);
            TypeDescriptor.MapProperty("ZeroCommand", model => model.ZeroCommand);
            TypeDescriptor.MapProperty("StandbyCommand", model => model.StandbyCommand);
            TypeDescriptor.MapProperty("AddResultCommand", vm => vm.AddResultCommand);
            TypeDescriptor.MapProperty("FlyInZIndex", vm => vm.FlyInZIndex);
            TypeDescriptor.MapProperty("HeaderZIndex", vm => vm.HeaderZIndex);
            TypeDescriptor.MapProperty("InputControlsZIndex", vm => vm.InputControlsZIndex);
            TypeDescriptor.MapProperty("IsMtSicsKCommandInteractionBlockerOverlayVisible", vm => vm.IsMtSicsKCommandInteractionBlockerOverlayVisible);
            TypeDescriptor.MapProperty("IsMtSicsKCommandInteractionBlockerOverlayFullVisible", vm => vm.IsMtSicsKCommandInteractionBlockerOverlayFullVisible);
        }

        /// <summary>
        /// Creates the commands of the main page and follows the operation state and the key
        /// configuration (keys blocked by the MT-SICS K command show the blocker overlay).
        /// </summary>
        public MainPageViewModel(INavigationRoot navigationRoot, bool productionTerminalEnabled)
            : base(TypeDescriptor)
        {
            // A null navigation root throws here; the three fly-in view model getters depend on
            // it.
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _productionTerminalEnabled = productionTerminalEnabled;
            // Resolved by name; the handlers use CheckAccess/DoTask on this worker to move work
            // onto the GUI thread.
            _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");

            TopFlyInCommand = new RelayCommand(HandleTopFlyInCommand);
            RightFlyInCommand = new RelayCommand(HandleRightFlyInCommand);
            LeftFlyInCommand = new RelayCommand(HandleLeftFlyInCommand);
            DoorCommand = new RelayCommand(HandleDoorCommand);
            DoorLeftCommand = new RelayCommand(HandleDoorLeftCommand);
            DoorRightCommand = new RelayCommand(HandleDoorRightCommand);
            HomeCommand = new RelayCommand(HandleHomeCommand);
            TareCommand = new RelayCommand(HandleTareCommand);
            ZeroCommand = new RelayCommand(HandleZeroCommand);
            StandbyCommand = new RelayCommand(HandleStandbyCommand);
            PowerOnCommand = new RelayCommand(HandlePowerOnCommand);
            AddResultCommand = new RelayCommand(HandleAddResultCommand);

            // The production terminal has neither key configurators nor the application service.
            if (_productionTerminalEnabled)
            {
                // Returning here leaves _keyConfigurator and the blocker key array null and
                // subscribes to nothing, so both overlay flags keep their default false.
                return;
            }

            _keyConfigurator = ServiceLocator.Default.GetInstance<IKeyConfigurator>("KeyConfiguratorStandalone");
            // The blocker key set is fixed at construction: every Key enum value for which
            // IsAvailable returns true at this moment; keys that become available later are not
            // tracked.
            _mtSicsKCommandInteractionBlockerKeys = ((Key[])Enum.GetValues(typeof(Key))).Where(_keyConfigurator.IsAvailable).ToArray();
            _keyConfigurator.KeyConfigurationChanged += OnKeyConfiguratorPropertyChanged;
            ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationStateChanged += HandleOperationStateChanged;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Filled lazily by the CommandService property on first use.
        /// </summary>
        private ICommandService _commandService;
        /// <summary>
        /// Hard-key event id recorded by PowerOn while standby is active; a Standby command
        /// carrying the same id is skipped. Starts at 0.
        /// </summary>
        private int _hardKeyEventId;
        /// <summary>
        /// Null until RegisterFlyInController; SetFlyInZIndex does nothing while it is null.
        /// </summary>
        private IFlyInController _flyInController;
        private int _flyInZIndex;
        private bool _isMtSicsKCommandInteractionBlockerOverlayVisible;
        private bool _isMtSicsKCommandInteractionBlockerOverlayFullVisible;
        private IKeyConfigurator _keyConfigurator;
        /// <summary>
        /// Null until RegisterApplicationGuiStateProvider; only HandleApplicationGuiStateChanged
        /// reads it, and that handler is attached at registration.
        /// </summary>
        private IApplicationGuiStateProvider _applicationGuiStateProvider;
        private int _headerZIndex;
        private int _inputControlsZIndex;
        private bool _productionTerminalEnabled;

        private readonly IWorker _guiWorker;
        private readonly INavigationRoot _navigationRoot;
        private readonly Key[] _mtSicsKCommandInteractionBlockerKeys;

        #endregion

        #region Event handlers

        /// <summary>
        /// Recomputes the header and input-control z-indexes from the provider's current state
        /// whenever one of the three relevant properties changes.
        /// </summary>
        private void HandleApplicationGuiStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StandaloneContentState" ||
                e.PropertyName == "IsLabXViewNavigated")
            {
                // While a LabX view is navigated the NavigatedLabXView branch owns these values,
                // so standalone state changes are ignored.
                if (_applicationGuiStateProvider.IsLabXViewNavigated)
                {
                    return;
                }

                // For example, Login gives header 31 and inputs 38, ElevatedLogin gives 91 and 92,
                // and any other state falls back to 6 and 38.
                switch (_applicationGuiStateProvider.StandaloneContentState)
                {
                    case StandaloneContentState.Login:
                        HeaderZIndex = 31;
                        InputControlsZIndex = 38;
                        break;
                    case StandaloneContentState.ElevatedLogin:
                        HeaderZIndex = 91;
                        InputControlsZIndex = 92;
                        break;
                    default:
                        HeaderZIndex = 6;
                        InputControlsZIndex = 38;
                        break;
                }
            }
            else if (e.PropertyName == "NavigatedLabXView")
            {
                // Leaving LabX resets to the standalone default of 6 and 38 without looking at
                // StandaloneContentState.
                if (!_applicationGuiStateProvider.IsLabXViewNavigated)
                {
                    HeaderZIndex = 6;
                    InputControlsZIndex = 38;
                    return;
                }

                // In LabX the inputs always sit at 73. The header becomes 66 for Login and 46 for
                // Content, and any other view leaves the header unchanged.
                InputControlsZIndex = 73;
                switch (_applicationGuiStateProvider.NavigatedLabXView)
                {
                    case NavigatedLabXView.Login:
                        HeaderZIndex = 66;
                        break;
                    case NavigatedLabXView.Content:
                        HeaderZIndex = 46;
                        break;
                }
            }
        }

        private void OnKeyConfiguratorPropertyChanged(object sender, KeyConfigurationChangedEventArgs args)
        {
            // Changes to keys outside the blocker set cannot alter the overlay, so they are
            // dropped before any thread hop.
            if (!_mtSicsKCommandInteractionBlockerKeys.Contains(args.Key))
            {
                return;
            }

            // if are in non-UI thread (can happen when called from command thread)
            if (!_guiWorker.CheckAccess())
            {
                // redo in correct thread
                _guiWorker.DoTask(() => OnKeyConfiguratorPropertyChanged(sender, args));
                return;
            }

            // The state is recomputed over all blocker keys, not just the changed one. The full
            // overlay needs both the basic overlay and an open dialog, fly-in, message or input
            // control.
            IsMtSicsKCommandInteractionBlockerOverlayVisible = CheckMtSicsKCommandInterationBlocker();
            IsMtSicsKCommandInteractionBlockerOverlayFullVisible = IsMtSicsKCommandInteractionBlockerOverlayVisible && CheckIfDialogOpen();
        }

        private bool CheckMtSicsKCommandInterationBlocker()
        {
            // True as soon as any blocker key is AccessIsDenied or NotUsable; e.g. if the set held
            // Tare and Zero and only Zero were NotUsable, the result is true. An empty set gives
            // false.
            return _mtSicsKCommandInteractionBlockerKeys.Any(key =>
            {
                KeyMode keyMode = _keyConfigurator.GetKeyMode(key);
                return keyMode == KeyMode.AccessIsDenied ||
                       keyMode == KeyMode.NotUsable;
            });
        }

        private static bool CheckIfDialogOpen()
        {
            // The service is resolved on every call rather than cached.
            IApplicationGuiService applicationGuiService = ServiceLocator.Default.GetInstance<IApplicationGuiService>();
            return applicationGuiService.IsAnyGenericDialogOpen ||
                   applicationGuiService.IsAnyStandaloneFlyInOpen ||
                   applicationGuiService.IsAnyMessageShown ||
                   applicationGuiService.IsAnyInputControlShown;
        }

        private void HandleFlyInLayerChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only FlyInLayer changes matter; other controller property changes are ignored.
            if (e.PropertyName != "FlyInLayer")
            {
                return;
            }

            SetFlyInZIndex();
        }

        private void SetFlyInZIndex()
        {
            if (_flyInController == null)
            {
                return;
            }

            // Standalone maps to 10 and LabX to 50; any other layer keeps the previous value.
            switch (_flyInController.FlyInLayer)
            {
                case FlyInLayer.Standalone:
                    FlyInZIndex = 10;
                    break;
                case FlyInLayer.LabX:
                    FlyInZIndex = 50;
                    break;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// This and the following four setters return early on an equal value, so change
        /// notifications fire only on a real change.
        /// </summary>
        public int FlyInZIndex
        {
            get
            {
                return _flyInZIndex;
            }
            set
            {
                if (_flyInZIndex == value)
                {
                    return;
                }

                _flyInZIndex = value;
                OnPropertyChanged("FlyInZIndex");
            }
        }

        public int HeaderZIndex
        {
            get
            {
                return _headerZIndex;
            }
            set
            {
                if (_headerZIndex == value)
                {
                    return;
                }

                _headerZIndex = value;
                OnPropertyChanged("HeaderZIndex");
            }
        }

        public int InputControlsZIndex
        {
            get
            {
                return _inputControlsZIndex;
            }
            set
            {
                if (_inputControlsZIndex == value)
                {
                    return;
                }

                _inputControlsZIndex = value;
                OnPropertyChanged("InputControlsZIndex");
            }
        }

        public bool IsMtSicsKCommandInteractionBlockerOverlayVisible
        {
            get
            {
                return _isMtSicsKCommandInteractionBlockerOverlayVisible;
            }
            set
            {
                if (_isMtSicsKCommandInteractionBlockerOverlayVisible == value)
                {
                    return;
                }

                _isMtSicsKCommandInteractionBlockerOverlayVisible = value;
                OnPropertyChanged("IsMtSicsKCommandInteractionBlockerOverlayVisible");
            }
        }

        public bool IsMtSicsKCommandInteractionBlockerOverlayFullVisible
        {
            get
            {
                return _isMtSicsKCommandInteractionBlockerOverlayFullVisible;
            }
            set
            {
                if (_isMtSicsKCommandInteractionBlockerOverlayFullVisible == value)
                {
                    return;
                }

                _isMtSicsKCommandInteractionBlockerOverlayFullVisible = value;
                OnPropertyChanged("IsMtSicsKCommandInteractionBlockerOverlayFullVisible");
            }
        }

        /// <summary>
        /// All command properties are assigned once in the constructor and never replaced.
        /// </summary>
        public ICommand TopFlyInCommand { get; private set; }

        public ICommand RightFlyInCommand { get; private set; }

        public ICommand LeftFlyInCommand { get; private set; }

        public ICommand DoorCommand { get; private set; }

        public ICommand DoorLeftCommand { get; private set; }

        public ICommand DoorRightCommand { get; private set; }

        public ICommand HomeCommand { get; private set; }

        public ICommand TareCommand { get; private set; }

        public ICommand ZeroCommand { get; private set; }

        public ICommand StandbyCommand { get; private set; }

        public ICommand PowerOnCommand { get; private set; }

        public ICommand AddResultCommand { get; private set; }

        private ICommandService CommandService
        {
            // Resolved on first command execution and reused afterwards.
            get { return _commandService ?? (_commandService = ServiceLocator.Default.GetInstance<ICommandService>()); }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Property used in XAML")]
        public NavigatableViewModel LeftFlyInViewModel
        {
            get
            {
                // Returns null in production terminal mode, where this content is not available.
                // The same holds for the right and top fly-ins.
                if (_productionTerminalEnabled)
                {
                    return null;
                }

                IDaVinciApplication daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                // The context is chosen on every read from the current operation state: LabX
                // selects the LabX content, any other state selects the standalone content. The
                // view therefore picks up the switch once HandleOperationStateChanged raises the
                // notification.
                string contextKey = daVinciApplication.OperationState == OperationState.LabX
                    ? ContextKeys.LeftFlyInLabXContent
                    : ContextKeys.LeftFlyInStandaloneContent;
                return _navigationRoot.GetContextViewModel(ScopeKeys.LeftFlyInContent, contextKey);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Property used in XAML")]
        public NavigatableViewModel RightFlyInViewModel
        {
            get
            {
                if (_productionTerminalEnabled)
                {
                    return null;
                }

                IDaVinciApplication daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                // Same selection as the left fly-in, using the right fly-in scope and keys.
                string contextKey = daVinciApplication.OperationState == OperationState.LabX
                    ? ContextKeys.RightFlyInLabX
                    : ContextKeys.RightFlyIn;
                return _navigationRoot.GetContextViewModel(ScopeKeys.RightFlyIn, contextKey);
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Property used in XAML")]
        public NavigatableViewModel TopFlyInViewModel
        {
            get
            {
                if (_productionTerminalEnabled)
                {
                    return null;
                }

                IDaVinciApplication daVinciApplication = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
                // Same selection as the left fly-in, using the top fly-in scope and keys.
                string contextKey = daVinciApplication.OperationState == OperationState.LabX
                    ? ContextKeys.TopFlyInLabX
                    : ContextKeys.TopFlyIn;
                return _navigationRoot.GetContextViewModel(ScopeKeys.TopFlyIn, contextKey);
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Re-posts itself to the GUI thread if needed, then asks the view to re-read the three
        /// fly-in view models, whose context depends on the new operation state.
        /// </summary>
        private void HandleOperationStateChanged(object sender, OperationStateChangedEventArgs args)
        {
            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => HandleOperationStateChanged(sender, args));
                return;
            }

            OnPropertyChanged("LeftFlyInViewModel");
            OnPropertyChanged("TopFlyInViewModel");
            OnPropertyChanged("RightFlyInViewModel");
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each simple handler executes one fixed key on the command service with
        /// RequestSource.Gui.
        /// </summary>
        private void HandleTopFlyInCommand()
        {
            CommandService.Execute(Key.TopFlyIn, RequestSource.Gui);
        }

        private void HandleRightFlyInCommand()
        {
            CommandService.Execute(Key.RightFlyIn, RequestSource.Gui);
        }

        private void HandleLeftFlyInCommand()
        {
            CommandService.Execute(Key.LeftFlyIn, RequestSource.Gui);
        }

        private void HandleDoorCommand()
        {
            CommandService.Execute(Key.Door, RequestSource.Gui);
        }

        private void HandleDoorLeftCommand()
        {
            CommandService.Execute(Key.DoorLeft, RequestSource.Gui);
        }

        private void HandleDoorRightCommand()
        {
            CommandService.Execute(Key.DoorRight, RequestSource.Gui);
        }

        private void HandleHomeCommand()
        {
            CommandService.Execute(Key.Home, RequestSource.Gui);
        }

        private void HandlePowerOnCommand(object args)
        {
            // In production terminal mode a message box is shown and nothing is executed.
            if (FilterForProductionTerminal("PowerOn is not available in production terminal!"))
            {
                return;
            }

            // The filter is recorded before the PowerOn key executes, so a Standby command with
            // the same event id arriving afterwards is skipped.
            if (ServiceLocator.Default.GetInstance<IStandbyService>().IsStandbyActive)
            {
                SetStandbyCommandFilter(args);
            }

            CommandService.Execute(Key.PowerOn, RequestSource.Gui);
        }

        /// <summary>
        /// Checks production mode first, then the hard-key filter; only if both pass is Standby
        /// executed.
        /// </summary>
        private void HandleStandbyCommand(object args)
        {
            if (FilterForProductionTerminal("Standby is not available in production terminal!"))
            {
                return;
            }

            if (IsStandbyCommandFilterActive(args))
            {
                return;
            }

            CommandService.Execute(Key.Standby, RequestSource.Gui);
        }

        private void SetStandbyCommandFilter(object args)
        {
            // Arguments that are not an object array, such as null, leave the stored id unchanged.
            // Element 0 is unboxed as int, so an empty array or a non-int first element throws.
            var argArray = args as object[];
            if (argArray != null)
            {
                _hardKeyEventId = (int)argArray[0];
            }
        }

        private bool IsStandbyCommandFilterActive(object args)
        {
            var argArray = args as object[];
            // For example, PowerOn with {42} during standby stores 42; Standby with {42} then
            // returns true and is skipped, while {43} runs. Because the field starts at 0, a
            // Standby with {0} is also skipped before any PowerOn.
            return argArray != null && _hardKeyEventId == (int)argArray[0];
        }

        private void HandleTareCommand()
        {
            CommandService.Execute(Key.Tare, RequestSource.Gui);
        }

        private void HandleZeroCommand()
        {
            CommandService.Execute(Key.Zero, RequestSource.Gui);
        }

        private void HandleAddResultCommand()
        {
            CommandService.Execute(Key.AddResult, RequestSource.Gui);
        }

        private bool FilterForProductionTerminal(string messageIfInProductionTerminal)
        {
            // Returns true after showing a critical extra-small message box with only a Close
            // action, which tells the caller to stop.
            if (_productionTerminalEnabled)
            {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox(
                    "Production",
                    MessageBoxIcon.Critical,
                    null,
                    new[] { Workaction.Close },
                    messageIfInProductionTerminal,
                    null);
                return true;
            }

            return false;
        }

        #endregion

        #region Internal functionality
        internal void RegisterFlyInController(IFlyInController flyInController)
        {
            ParameterHelper.ThrowIfNull(flyInController, "flyInController");
            _flyInController = flyInController;
            // The current layer is applied right after subscribing, so FlyInZIndex is correct
            // before the first change event.
            _flyInController.PropertyChanged += HandleFlyInLayerChanged;
            SetFlyInZIndex();
        }

        internal void RegisterApplicationGuiStateProvider(IApplicationGuiStateProvider applicationGuiStateProvider)
        {
            ParameterHelper.ThrowIfNull(applicationGuiStateProvider, "applicationGuiStateProvider");
            _applicationGuiStateProvider = applicationGuiStateProvider;
            // No initial evaluation is done here, so the header and input z-indexes stay 0 until
            // the provider raises one of the handled property changes.
            _applicationGuiStateProvider.PropertyChanged += HandleApplicationGuiStateChanged;
        }
        #endregion
    }
}
