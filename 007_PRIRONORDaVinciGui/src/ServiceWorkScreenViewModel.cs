/*
 * Drives the service-mode work screen: on entering the navigation context it resolves services,
 * subscribes to load cell, service-mode, application and display events, builds the weighing
 * sub-view-models and shows the view; on leaving or disposal it unsubscribes and drops services.
 * Event handlers may fire on any thread, so each checks IsActive and then re-runs itself on the
 * GUI worker or the dispatcher before touching bound properties. Place and remove weight actions
 * go through MoveDosingPin, which reserves the dosing module, moves the pin and keeps both buttons
 * disabled until the move or reservation ends. A unit selection dialog lets the user change the
 * service method's display unit.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Gui.GuiServices.Weighing;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using log4net;
using RelayCommand = PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand;

namespace PRIRONOR.DaVinci.Gui
{
    public partial class ServiceWorkScreenViewModel : NavigatableViewModel
    {
        #region Static and constant fields

        /// <summary>
        /// Shared descriptor that maps binding names to getters; filled once in the static
        /// constructor and passed to the base on every instance.
        /// </summary>
        private static readonly ITypeDescriptor<ServiceWorkScreenViewModel> TypeDescriptor;
        private static readonly ILog Log;

        #endregion

        #region Constructors

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static ServiceWorkScreenViewModel()
        {
            TypeDescriptor = GetTypeDescriptor<ServiceWorkScreenViewModel>();
            Log = LogManager.GetLogger(typeof(ServiceWorkScreenViewModel));

            // Each bindable property is registered by name; keep these strings identical to the
            // names raised through OnPropertyChanged, or the view will not see the value or its
            // changes.
            TypeDescriptor.MapProperty("DisplayWeightCommand", vm => vm.DisplayWeightCommand);
            TypeDescriptor.MapProperty("WeighingViewModel", vm => vm.WeighingViewModel);
            TypeDescriptor.MapProperty("ToleranceProfileIndicatorViewModel", vm => vm.ToleranceProfileIndicatorViewModel);
            TypeDescriptor.MapProperty("IsInServiceMode", vm => vm.IsInServiceMode);
            TypeDescriptor.MapProperty("IsTareholderPositioningActive", vm => vm.IsTareholderPositioningActive);
            TypeDescriptor.MapProperty("DisplayMessage", vm => vm.DisplayMessage);
            TypeDescriptor.MapProperty("IsDisplayMessageShown", vm => vm.IsDisplayMessageShown);
            TypeDescriptor.MapProperty("ModeInformation", vm => vm.ModeInformation);
            TypeDescriptor.MapProperty("Temperature1", vm => vm.Temperature1);
            TypeDescriptor.MapProperty("Temperature2", vm => vm.Temperature2);
            TypeDescriptor.MapProperty("IsTemperature2Visible", vm => vm.IsTemperature2Visible);
            TypeDescriptor.MapProperty("InfoState", vm => vm.InfoState);
            TypeDescriptor.MapProperty("IsPlaceWeightEnabled", vm => vm.IsPlaceWeightEnabled);
            TypeDescriptor.MapProperty("IsRemoveWeightEnabled", vm => vm.IsRemoveWeightEnabled);

            TypeDescriptor.MapProperty("PlaceWeightCommand", vm => vm.PlaceWeightCommand);
            TypeDescriptor.MapProperty("RemoveWeightCommand", vm => vm.RemoveWeightCommand);
        }

        /// <summary>
        /// Both weight buttons start enabled; AvailableUnits starts empty and is filled from the
        /// service method on every OnEnterContext.
        /// </summary>
        public ServiceWorkScreenViewModel(IContext context, INavigationRoot navigationRoot)
            : base(TypeDescriptor, context, navigationRoot)
        {
            DisplayWeightCommand = new RelayCommand(HandleDisplayWeightCommand);
            PlaceWeightCommand = new RelayCommand(HandlePlaceWeightCommand);
            RemoveWeightCommand = new RelayCommand(HandleRemoveWeightCommand);
            _isPlaceWeightEnabled = true;
            _isRemoveWeightEnabled = true;
            AvailableUnits = new ObservableCollection<string>();
        }

        /// <summary>
        /// Opens a grid selection with a snapshot copy of AvailableUnits and the current display
        /// unit preselected, converted to its string through WeightUnitStringMapper.
        /// </summary>
        private void HandleDisplayWeightCommand()
        {
            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            var selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
            selectionService.ShowGridSelection(
                LocalizationHelper.Translate("{ServiceModeUnitSelectorTitle}"),
                AvailableUnits.ToList(),
                WeightUnitStringMapper.GetStringValue(serviceModeController.ServiceMethod.DisplayUnit),
                (s, isInputAccepted) =>
                { 
                    // Only the chosen string decides: a null or empty choice leaves the display
                    // unit unchanged, otherwise the string is mapped back to a weight unit and
                    // written straight to the service method.
                    if (!string.IsNullOrEmpty(s))
                    {
                        serviceModeController.ServiceMethod.DisplayUnit = WeightUnitStringMapper.GetWeightUnit(s);
                    }
                });
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public override void OnEnterContext(NavigationTicket navigationTicket)
        {
            // The null-coalescing resolves each service only when the field is empty;
            // ReleaseResources nulls the weighing GUI service, weighing service, GUI worker and
            // bridge info, so those four are fetched again on the next entry while the others are
            // kept.
            _bridgeInfo = _bridgeInfo ?? ServiceLocator.Default.GetInstance<IBridgeInfo>();
            _dispatcher = _dispatcher ?? Application.Current.Dispatcher;
            _loadcell = _loadcell ?? ServiceLocator.Default.GetInstance<ILoadcell>();
            _serviceModeController = _serviceModeController ?? ServiceLocator.Default.GetInstance<IServiceModeController>();
            _daVinciApplication = _daVinciApplication ?? ServiceLocator.Default.GetInstance<IDaVinciApplication>();
            _display = _display ?? ServiceLocator.Default.GetInstance<IDisplay>();
            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            _weighingGuiService = _weighingGuiService ?? ServiceLocator.Default.GetInstance<IWeighingGuiService>();
            _weighingService = _weighingService ?? ServiceLocator.Default.GetInstance<IDaVinciWeighingService>();
            _weighingTaskApplicationFacade = _weighingTaskApplicationFacade ?? ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            _dosingModuleService = _dosingModuleService ?? ServiceLocator.Default.GetInstance<IDosingModuleService>();

            // Set before subscribing so events that arrive at once already pass the IsActive check
            // in the handlers.
            _isInContext = true;
            _loadcell.SensorValuesUpdate += OnLoadcellSensorValuesUpdate;
            _serviceModeController.IsLarsConnectedChanged += OnStateChange;
            _serviceModeController.IsTareholderPositioningActiveChanged += ServiceModeControllerOnIsTareholderPositioningActiveChanged;
            _daVinciApplication.OperationStateChanged += OnStateChange;
            _display.PropertyChanged += OnDisplayPropertyChanged;
            // PropertyChanged only reports later changes, so the current display text is pushed
            // once here.
            UpdataDisplayMessage(_display.DisplayText);
            // The second temperature is shown for every bridge type except DAL.
            IsTemperature2Visible = _bridgeInfo.BridgeType != BridgeType.DAL;

            var weightStream = ServiceLocator.Default.GetInstance<IGuiWeightStream>();

            // The returned id is kept so OnLeaveContext can hide exactly this status request.
            _weighingStatusSubscriptionId = _weighingGuiService.ShowStatus();

            // Both sub-view-models are created on the first entry only and reused afterwards; they
            // are activated on each entry and deactivated on each leave.
            WeighingViewModel = WeighingViewModel ?? new WeighingViewModel(
                weightStream,
                ServiceLocator.Default.GetInstance<ILoadcellSettings>(),
                ServiceLocator.Default.GetInstance<IDaVinciWeighingService>(),
                _weighingTaskApplicationFacade,
                () => new GwpIconStatusHidden(),
                _guiWorker);

            ToleranceProfileIndicatorViewModel = ToleranceProfileIndicatorViewModel ?? new ToleranceProfileIndicatorViewModel(_weighingService, _guiWorker);

            WeighingViewModel.Activate();
            ToleranceProfileIndicatorViewModel.Activate();

            ShowView(ViewKeys.ServiceWorkScreen, navigationTicket);

            // Sensor values are read once directly, since the update event only delivers later
            // changes.
            var sensorValues = _loadcell.GetSensorValues();
            UpdateTemperature(sensorValues);

            // Raised explicitly because these values depend on services that may only now have
            // been resolved.
            OnPropertyChanged("WeighingViewModel");

            OnPropertyChanged("ModeInformation");
            OnPropertyChanged("IsInServiceMode");
            UpdateUnits();

            // Entering always re-enables both weight buttons, even if a pin move left them
            // disabled.
            IsPlaceWeightEnabled = true;
            IsRemoveWeightEnabled = true;
        }

        /// <summary>
        /// Runs on whatever thread raises the event; if not on the GUI worker it queues itself
        /// there and the IsActive check runs again on that thread.
        /// </summary>
        private void ServiceModeControllerOnIsTareholderPositioningActiveChanged(object sender, EventArgs args)
        {
            if (!IsActive)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => ServiceModeControllerOnIsTareholderPositioningActiveChanged(sender, args));
                return;
            }

            IsTareholderPositioningActive = _serviceModeController.IsTareholderPositioningActive;
        }

        public override void OnLeaveContext(NavigationTicket navigationTicket)
        {
            // Cleared first so handlers already queued or still arriving return early from their
            // IsActive check.
            _isInContext = false;
            // Null only when no status subscription has ever been made.
            if (_weighingStatusSubscriptionId != null)
            {
                _weighingGuiService.HideStatus(_weighingStatusSubscriptionId.Value);
            }

            WeighingViewModel.Deactivate();
            ToleranceProfileIndicatorViewModel.Deactivate();

            // Unsubscribes before the view is hidden and the dialog scope is left.
            ReleaseResources();
            HideView(ViewKeys.ServiceWorkScreen, navigationTicket);
            this.NavigationRoot.LeaveContext(ScopeKeys.Dialog);
        }

        /// <summary>
        /// Clears before refilling so repeated entries do not duplicate units; each unit is stored
        /// as its mapped string.
        /// </summary>
        private void UpdateUnits()
        {
            var serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            AvailableUnits.Clear();
            foreach (var unit in serviceModeController.ServiceMethod.AvailableDisplayUnits)
            {
                AvailableUnits.Add(WeightUnitStringMapper.GetStringValue(unit));
            }
        }

        /// <summary>
        /// Shared by the IsLarsConnected and operation-state events; both only change
        /// IsInServiceMode and ModeInformation, which are recomputed from services on read.
        /// </summary>
        private void OnStateChange(object sender, EventArgs args)
        {
            if (!IsActive)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                _guiWorker.DoTask(() => OnStateChange(sender, args));
                return;
            }

            OnPropertyChanged("IsInServiceMode");
            OnPropertyChanged("ModeInformation");
        }

        /// <summary>
        /// Uses the dispatcher rather than the GUI worker; when called off the dispatcher thread it
        /// re-posts itself with the same arguments and checks IsActive again there.
        /// </summary>
        private void OnLoadcellSensorValuesUpdate(object sender, SensorValuesUpdateEventArgs e)
        {
            if (!IsActive)
            {
                return;
            }

            if (_dispatcher.CheckAccess())
            {
                UpdateTemperature(e.SensorValues);
            }
            else
            {
                _dispatcher.BeginInvoke(() => OnLoadcellSensorValuesUpdate(sender, e));
            }
        }

        /// <summary>
        /// A null sensor set or null temperature array clears both labels; otherwise each label
        /// comes from its own array slot and is null when that slot is missing. Example: one
        /// reading of 23.45678 gives Temperature1 as "23.4568" inserted into the translated
        /// temperature format and Temperature2 null.
        /// </summary>
        private void UpdateTemperature(SensorValues sensorValues)
        {
            if (sensorValues == null || sensorValues.Temperature == null)
            {
                Temperature1 = Temperature2 = null;
                return;
            }

            Temperature1 = sensorValues.Temperature.Length > 0 ? LocalizationHelper.Translate("{TemperatureFormat}", StringHelper.Format("{0:0.0000}", sensorValues.Temperature[0])) : null;
            Temperature2 = sensorValues.Temperature.Length > 1 ? LocalizationHelper.Translate("{TemperatureFormat}", StringHelper.Format("{0:0.0000}", sensorValues.Temperature[1])) : null;
        }

        /// <summary>
        /// Any property change on the display refreshes the message, whichever property name is
        /// reported.
        /// </summary>
        private void OnDisplayPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            UpdataDisplayMessage(((IDisplay)sender).DisplayText);
        }

        /// <summary>
        /// Non-empty text both sets the message and shows it; null or empty text hides the message
        /// area while DisplayMessage keeps that empty value.
        /// </summary>
        private void UpdataDisplayMessage(string displayText)
        {
            if (!IsActive)
            {
                return;
            }

            if (!_dispatcher.CheckAccess())
            {
                _dispatcher.BeginInvoke(() => UpdataDisplayMessage(displayText));
                return;
            }

            IsDisplayMessageShown = !string.IsNullOrEmpty(displayText);
            DisplayMessage = displayText;
        }

        /// <summary>
        /// Both buttons are disabled before the reservation request, so a second press cannot start
        /// another move meanwhile. The reservation id is passed both to movePin and to the
        /// completion callback, which releases it.
        /// </summary>
        private void MoveDosingPin(Action<Guid, AsyncCallback<MovePinResult>> movePin)
        {
            IsPlaceWeightEnabled = false;
            IsRemoveWeightEnabled = false;
            // Reservation length handed to the dosing module service, in seconds as the name
            // states.
            const int durationInSeconds = 10;
            _dosingModuleService.Reserve(durationInSeconds, result => result.HandleWithNotCompleted(
                completedResult => movePin(completedResult.Result, asyncResult => OnMovePinCompleted(completedResult.Result, asyncResult)),
                notCompletedResult =>
                {
                    // On a failed reservation no pin move starts, so the buttons must be
                    // re-enabled here; this is posted to the dispatcher because the callback may
                    // run on another thread.
                    Log.Error("MoveDosingPin reservation failed");
                    _dispatcher.BeginInvoke(() =>
                    {
                        IsPlaceWeightEnabled = true;
                        IsRemoveWeightEnabled = true;
                    });

                    // Rethrowing surfaces the stored failure so a SpectraException can be logged
                    // with its details; other exception types are not caught here.
                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException e)
                    {
                        Log.Error("MoveDosingPin reservation failed with SpectraException", e);
                    }
                }));
        }

        /// <summary>
        /// The reservation is released first, whether the move succeeded or failed.
        /// </summary>
        private void OnMovePinCompleted(Guid reservationId, AsyncResult<MovePinResult> asyncResult)
        {
            _dosingModuleService.Release(reservationId);
            // A successful move needs no extra handling; only the failure branch logs.
            asyncResult.HandleWithNotCompleted(
                completedResult =>
                {
                },
                notCompletedResult =>
                {
                    Log.Error("MoveDosingPin failed");

                    try
                    {
                        notCompletedResult.RethrowException();
                    }
                    catch (SpectraException e)
                    {
                        Log.Error("MoveDosingPin failed with SpectraException", e);
                    }
                });
            // Runs for both outcomes, so the buttons disabled by MoveDosingPin always come back
            // once the move ends.
            _dispatcher.BeginInvoke(() =>
            {
                IsPlaceWeightEnabled = true;
                IsRemoveWeightEnabled = true;
            });
        }

        /// <summary>
        /// The _disposed flag makes a second call skip this class's cleanup, while the base Dispose
        /// is still called each time.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                // Safe to run even if the screen was never entered, since ReleaseResources checks
                // each service for null before unsubscribing.
                ReleaseResources();
                if (ToleranceProfileIndicatorViewModel != null)
                {
                    ToleranceProfileIndicatorViewModel.Dispose();
                }
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Null checks cover disposal before any OnEnterContext; removing a handler that was never
        /// added has no effect on a .NET event.
        /// </summary>
        private void ReleaseResources()
        {
            if (_loadcell != null)
            {
                _loadcell.SensorValuesUpdate -= OnLoadcellSensorValuesUpdate;
            }
            if (_serviceModeController != null)
            {
                _serviceModeController.IsLarsConnectedChanged -= OnStateChange;
                _serviceModeController.IsTareholderPositioningActiveChanged -= ServiceModeControllerOnIsTareholderPositioningActiveChanged;
            }
            if (_daVinciApplication != null)
            {
                _daVinciApplication.OperationStateChanged -= OnStateChange;
            }
            if (_display != null)
            {
                _display.PropertyChanged -= OnDisplayPropertyChanged;
            }

            // Dropping these forces OnEnterContext to resolve them again; the load cell,
            // controller, application and display stay cached.
            _weighingGuiService = null;
            _weighingService = null;
            _guiWorker = null;
            _bridgeInfo = null;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Volatile because the event handlers read these flags through IsActive on threads other
        /// than the one that sets them.
        /// </summary>
        private volatile bool _disposed;
        private volatile bool _isInContext;
        /// <summary>
        /// Captured from Application.Current on first entry and kept for later entries.
        /// </summary>
        private Dispatcher _dispatcher;
        private ILoadcell _loadcell;
        private string _temperature1;
        private string _temperature2;
        private bool _isTemperature2Visible;
        private IServiceModeController _serviceModeController;
        private IDaVinciApplication _daVinciApplication;
        private IDisplay _display;
        private IBridgeInfo _bridgeInfo;
        private IWorker _guiWorker;
        private IWeighingGuiService _weighingGuiService;
        private IDaVinciWeighingService _weighingService;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private IDosingModuleService _dosingModuleService;
        private string _displayMessage;
        private bool _isDisplayMessageShown;
        private bool _isTareholderPositioningActive;
        private bool _isPlaceWeightEnabled;
        private bool _isRemoveWeightEnabled;
        /// <summary>
        /// Set by each ShowStatus call on entry.
        /// </summary>
        private Guid? _weighingStatusSubscriptionId;

        #endregion

        #region Public properties

        /// <summary>
        /// Like the other setters, equal values return early so no redundant change notification
        /// reaches the view.
        /// </summary>
        public string Temperature1
        {
            get { return _temperature1; }
            set
            {
                if (_temperature1 == value)
                {
                    return;
                }
                _temperature1 = value;
                OnPropertyChanged("Temperature1");
            }
        }
        
        public string Temperature2
        {
            get { return _temperature2; }
            set
            {
                if (_temperature2 == value)
                {
                    return;
                }
                _temperature2 = value;
                OnPropertyChanged("Temperature2");
            }
        }

        public bool IsTemperature2Visible
        {
            get { return _isTemperature2Visible; }
            private set
            {
                if (_isTemperature2Visible == value)
                {
                    return;
                }

                _isTemperature2Visible = value;
                OnPropertyChanged("IsTemperature2Visible");
            }
        }

        public WeighingViewModel WeighingViewModel { get; private set; }

        public ToleranceProfileIndicatorViewModel ToleranceProfileIndicatorViewModel { get; set; }

        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                if (_displayMessage == value)
                {
                    return;
                }

                _displayMessage = value;
                OnPropertyChanged("DisplayMessage");
            }
        }

        /// <summary>
        /// Also raises InfoState, which is derived from this flag and has no setter of its own.
        /// </summary>
        public bool IsDisplayMessageShown
        {
            get { return _isDisplayMessageShown; }
            set
            {
                if (_isDisplayMessageShown == value)
                {
                    return;
                }

                _isDisplayMessageShown = value;
                OnPropertyChanged("InfoState");
                OnPropertyChanged("IsDisplayMessageShown");
            }
        }

        /// <summary>
        /// Example: with a message shown on an XSR terminal the state is
        /// "SmallDisplayMessageShown"; with no message it is "DisplayMessageNotShown" whatever the
        /// terminal.
        /// </summary>
        public string InfoState
        {
            get
            {
                return !IsDisplayMessageShown ? "DisplayMessageNotShown" : (TypeDataSettings.IsXsrTerminal ? "SmallDisplayMessageShown" : "DisplayMessageShown");
            }
        }

        /// <summary>
        /// True only in the CalculatingServiceMode operation state; the view learns of changes
        /// through OnStateChange.
        /// </summary>
        public bool IsInServiceMode
        {
            get { return _daVinciApplication.OperationState == OperationState.CalculatingServiceMode; }
        }

        /// <summary>
        /// Any change of the positioning flag also re-enables both weight buttons before notifying
        /// the view.
        /// </summary>
        public bool IsTareholderPositioningActive
        {
            get { return _isTareholderPositioningActive; }
            private set
            {
                if (_isTareholderPositioningActive != value)
                {
                    _isTareholderPositioningActive = value;
                    IsPlaceWeightEnabled = true;
                    IsRemoveWeightEnabled = true;
                    OnPropertyChanged("IsTareholderPositioningActive");
                }
            }
        }

        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "Bound properties cannot be static.")]
        public string ModeInformation
        {
            get
            {
                // Before the first OnEnterContext the services are unresolved, so an empty string
                // is returned instead of a status.
                if (_daVinciApplication == null || _serviceModeController == null)
                {
                    return string.Empty;
                }

                // Default text for every operation state not handled below, and for user mode
                // without a connection.
                var currentLarsStatus = "---";
                switch (_daVinciApplication.OperationState)
                {
                    // In user mode the connection flag is read from a freshly resolved controller;
                    // only a connected state replaces the default text.
                    case OperationState.CalculatingUserMode:
                        if (ServiceLocator.Default.GetInstance<IServiceModeController>().IsLarsConnected)
                        {
                            currentLarsStatus = LocalizationHelper.Translate("{UserModeLarsConnectedLabel}");
                        }
                        break;
                    // In service mode both the connected and disconnected cases get their own
                    // translated label.
                    case OperationState.CalculatingServiceMode:
                        currentLarsStatus = _serviceModeController.IsLarsConnected ? LocalizationHelper.Translate("{ServiceModeLarsConnectedLabel}") : LocalizationHelper.Translate("{ServiceModeLarsDisconnectedLabel}");
                        break;
                }
                return currentLarsStatus;
            }
        }

        public bool IsPlaceWeightEnabled
        {
            get { return _isPlaceWeightEnabled; }
            private set
            {
                if (_isPlaceWeightEnabled != value)
                {
                    _isPlaceWeightEnabled = value;
                    OnPropertyChanged("IsPlaceWeightEnabled");
                }
            }
        }

        public bool IsRemoveWeightEnabled
        {
            get { return _isRemoveWeightEnabled; }
            private set
            {
                if (_isRemoveWeightEnabled != value)
                {
                    _isRemoveWeightEnabled = value;
                    OnPropertyChanged("IsRemoveWeightEnabled");
                }
            }
        }

        /// <summary>
        /// Gates every event handler: true only between OnEnterContext and OnLeaveContext and
        /// before disposal.
        /// </summary>
        private bool IsActive
        {
            get { return _isInContext && !_disposed; }
        }

        /// <summary>
        /// Holds display unit names as mapped strings; rebuilt by UpdateUnits on each entry.
        /// </summary>
        public ObservableCollection<string> AvailableUnits { get; private set; }

        /// <summary>
        /// Gets the command that will show the selection dialog with display weight units.
        /// </summary>
        public ICommand DisplayWeightCommand { get; private set; }

        /// <summary>
        /// Gets/sets the command that will place a weight on the balance.
        /// </summary>
        public ICommand PlaceWeightCommand { get; set; }

        /// <summary>
        /// Gets/sets the command that will remove a weight.
        /// </summary>
        public ICommand RemoveWeightCommand { get; set; }

        #endregion
    }
}
