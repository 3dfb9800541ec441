/*
 * Drives the production terminal's main screen. It turns load cell, inclinometer, process and
 * display-line data into bindable properties, and sends operator commands to the AIS service, the
 * load cell and navigation. OnEnterContext resolves its services lazily from the service locator,
 * subscribes to their events and shows the view. OnLeaveContext removes the same subscriptions,
 * and Dispose runs it once before marking the instance disposed. Device events may arrive on any
 * thread, so each handler re-posts itself to the GUI worker and changes properties only there. The
 * selected display value sets the Show* flags and switches the inclinometer and load cell into the
 * update modes each value needs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;
using System.Threading;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Gui.GuiServices;
using PRIRONOR.DaVinci.Gui.GuiServices.Production;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Collections;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

using AdjustmentState = PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState;
using ICommand = PRIRONOR.Spectra.XamlBridge.Framework.Input.ICommand;
using NavigatableViewModel = PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableViewModel;
using RelayCommand = PRIRONOR.Spectra.XamlBridge.Framework.Input.RelayCommand;

using AdjustmentInfo = PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.IAdjustmentInfo;
using DavinciKey = PRIRONOR.DaVinci.BusinessLogic.Peripherals.Key;
using DlcRpcDevice = PRIRONOR.DaVinci.Devices.SerialRpcDevice.ISerialRpcDevice;
using DlcRpcDeviceState = PRIRONOR.DaVinci.Devices.SerialRpcDevice.SerialRpcDeviceState;
using IInclinometer = PRIRONOR.DaVinci.Devices.Inclinometer.IInclinometer;
using ILoadcell = PRIRONOR.DaVinci.Devices.Loadcell.ILoadcell;
using ILoadcellSettings = PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings;
using IProduction = PRIRONOR.DaVinci.Devices.Production.IProduction;
using OperatingState = PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingState;
using ServiceLocator = PRIRONOR.DaVinci.Base.Ioc.ServiceLocator;
using KeyMode = PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal.KeyMode;

namespace PRIRONOR.DaVinci.Gui
{
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
  public class ProductionMainViewModel : NavigatableViewModel
  {
    private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(ProductionMainViewModel));

    /// <summary>
    /// These strings are both the grid selector labels and the values SelectedValue is compared
    /// against, so changing one also changes which Show flags the setter raises.
    /// </summary>
    private const string DisplayValueNetWeight = "Net weight";
    private const string DisplayValueGrossWeight = "Gross weight";
    private const string DisplayValueDeadload = "Deadload";
    private const string DisplayValueInclinometer = "Inclinometer";
    private const string DisplayValueTemperature1 = "Temperature 1";
    private const string DisplayValueTemperature2 = "Temperature 2";

    /// <summary>
    /// Minimum time in milliseconds a SmartSens status stays visible; the timer in
    /// SmartSensOnSmartSensTriggered is armed 500 ms beyond it.
    /// </summary>
    private const int SmartSensStatusTimeout = 2000;

    /// <summary>
    /// Shared property map the base view model uses to resolve bindings by name; it is filled once
    /// in the static constructor.
    /// </summary>
    private static readonly ITypeDescriptor<ProductionMainViewModel> TypeDescriptor;
    /// <summary>
    /// Items of the value selector. The list starts with five entries and gains or loses the
    /// Temperature 2 entry as sensor readings report two temperatures or fewer.
    /// </summary>
    private readonly ObservableCollection<GridSelectorItemViewModel> _availableValues = new ObservableCollection<GridSelectorItemViewModel>();

    /// <summary>
    /// Cached process state objects, filled once by index and afterwards refreshed in place by
    /// UpdateProcessStates.
    /// </summary>
    private readonly List<Devices.Production.Generated.ProcessState> _processStates = new List<Devices.Production.Generated.ProcessState>();

    /// <summary>
    /// Static instances so the message box callbacks can recognise the pressed button by comparing
    /// against the same object with ==.
    /// </summary>
    private static readonly Workaction TareWorkaction = new Workaction("Clear Tare Value", false, "reset_listitem_re", "reset_listitem_re", false);
    private static readonly Workaction ExportLogFilesWorkAction = new Workaction("Export log files", true, "save_workaction_re", "save_workaction_re", false);

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    static ProductionMainViewModel()
    {
      // Only SelectedValue and SelectedUnit get setters here, so they are the only mapped
      // properties a binding can write back.
      TypeDescriptor = GetTypeDescriptor<ProductionMainViewModel>();

      TypeDescriptor.MapProperty("InfoCommand", model => model.InfoCommand);
      TypeDescriptor.MapProperty("RepeatCommand", model => model.RepeatCommand);
      TypeDescriptor.MapProperty("SetStartCommand", model => model.SetStartCommand);
      TypeDescriptor.MapProperty("NextCommand", model => model.NextCommand);
      TypeDescriptor.MapProperty("StopCommand", model => model.StopCommand);
      TypeDescriptor.MapProperty("MotorStepCommand", model => model.MotorStepCommand);
      TypeDescriptor.MapProperty("EmvTestsCommand", model => model.EmvTestsCommand);
      TypeDescriptor.MapProperty("InclinometerCommand", model => model.InclinometerCommand);
      TypeDescriptor.MapProperty("ShowDeviceErrorsCommand", model => model.ShowDeviceErrorsCommand);
      TypeDescriptor.MapProperty("WeighingViewModel", model => model.WeighingViewModel);
      TypeDescriptor.MapProperty("AvailableValues", model => model.AvailableValues);
      TypeDescriptor.MapProperty("SelectedValue", model => model.SelectedValue, (model, s) => model.SelectedValue = s);
      TypeDescriptor.MapProperty("SelectedUnit", model => model.SelectedUnit, (model, s) => model.SelectedUnit = s);
      TypeDescriptor.MapProperty("InclinometerTilt", model => model.InclinometerTilt);
      TypeDescriptor.MapProperty("IsBalanceInLevel", model => model.IsBalanceInLevel);
      TypeDescriptor.MapProperty("Temperature1", model => model.Temperature1);
      TypeDescriptor.MapProperty("Temperature2", model => model.Temperature2);
      TypeDescriptor.MapProperty("ShowWeight", model => model.ShowWeight);
      TypeDescriptor.MapProperty("ShowDisplayWeight", model => model.ShowDisplayWeight);
      TypeDescriptor.MapProperty("ShowNetWeight", model => model.ShowNetWeight);
      TypeDescriptor.MapProperty("ShowGrossWeight", model => model.ShowGrossWeight);
      TypeDescriptor.MapProperty("ShowDeadload", model => model.ShowDeadload);
      TypeDescriptor.MapProperty("ShowInclinometer", model => model.ShowInclinometer);
      TypeDescriptor.MapProperty("ShowTemperature", model => model.ShowTemperature);
      TypeDescriptor.MapProperty("ShowTemperature1", model => model.ShowTemperature1);
      TypeDescriptor.MapProperty("ShowTemperature2", model => model.ShowTemperature2);
      TypeDescriptor.MapProperty("ProcessStatesRepresentation", model => model.ProcessStatesRepresentation);
      TypeDescriptor.MapProperty("Title", model => model.Title);
      TypeDescriptor.MapProperty("Line1", model => model.Line1);
      TypeDescriptor.MapProperty("Line2", model => model.Line2);
      TypeDescriptor.MapProperty("Line3", model => model.Line3);
      TypeDescriptor.MapProperty("AisProcessCommandsEnabled", model => model.AisProcessCommandsEnabled);
      TypeDescriptor.MapProperty("CommandExecutionEnabled", model => model.CommandExecutionEnabled);
    }

    /// <summary>
    /// Starts true, so a first UpdateCommands that resolves to Execute or Send finds no change and
    /// leaves CancelExecution on the command service untouched.
    /// </summary>
    private bool _commandExecutionEnabled = true;

    private string _selectedUnit;
    private IProduction _production;
    private IAis _ais;
    private IProductionAdjustmentService _adjustmentService;

    private string _title;
    private string _line1;
    private string _line2;
    private string _line3;
    /// <summary>
    /// True after AIS lines were last shown. It lets UpdateDisplayLines clear the leftover AIS
    /// Line1 once when an adjustment starts without an instruction.
    /// </summary>
    private bool _initialAdjustmentLinesUpdate;
    private bool _aisProcessCommandsEnabled;

    private IWorker _guiWorker;
    /// <summary>
    /// Volatile because event handlers read it on device threads before they marshal to the GUI
    /// worker.
    /// </summary>
    private volatile bool _disposed;

    private ILoadcell _loadcell;
    /// <summary>
    /// Last states seen by UpdateDlcStatus; only a change in either one triggers messages or status
    /// bars.
    /// </summary>
    private AdjustmentState _adjustmentState;
    private OperatingState _operatingState;

    private IInclinometer _inclinometer;
    private readonly IDoorService _doorService;
    private IProductSoftwareInfo _productSoftwareInfo;
    private DlcRpcDevice _dlcDevice;
    private IDaVinciProductionBusinessLogic _productionBusinessLogic;
    private IProductionGuiService _productionGuiService;
    private string _selectedValue;

    private string _inclinometerTilt;
    private bool _isBalanceInLevel;
    private string _temperature1;
    private string _temperature2;

    private bool _showWeight;
    private bool _showDisplayWeight;
    private bool _showNetWeight;
    private bool _showGrossWeight;
    private bool _showDeadload;
    private bool _showInclinometer;
    private bool _showTemperature;
    private bool _showTemperature1;
    private bool _showTemperature2;

    private string _processStatesRepresentation;

    private bool _isWeighingDisplayTestActive;

    private IProductionSmartSensService _smartSens;
    private readonly Timer _smartSensStatusTimer;
    /// <summary>
    /// Id of the SmartSens status currently shown, or null when none is shown; the timer callback
    /// uses it to hide the status.
    /// </summary>
    private Guid? _smartSensStatusGuid;
    /// <summary>
    /// Time of the last SmartSens status, compared against SmartSensStatusTimeout before the status
    /// is hidden.
    /// </summary>
    private DateTime _lastSmartSensStatus = DateTime.Now;

    private bool _isProductionModeEnabled;
    private IProductionBridge _productionBridge;
    private ICommandService _commandService;

    public ProductionMainViewModel(PRIRONOR.Spectra.GuiFramework.Navigation.IContext context, PRIRONOR.Spectra.GuiFramework.Navigation.INavigationRoot navigationRoot, IDoorService doorService)
        : base(TypeDescriptor, context, navigationRoot)
    {
      // The door service is the only injected dependency; all other services are resolved from the
      // service locator on entry.
      _doorService = Spectra.BaseFramework.ParameterHelper.ThrowIfNull(doorService, "doorService");
      // Created disabled, with due time and period both -1; it is armed only when a SmartSens
      // event is shown.
      _smartSensStatusTimer = new Timer(SmartSensMessageTimerCallback, this, -1, -1);

      InfoCommand = new RelayCommand(HandleInfoCommand);
      RepeatCommand = new RelayCommand(HandleRepeatCommand);
      SetStartCommand = new RelayCommand(HandleSetStartCommand);
      NextCommand = new RelayCommand(HandleNextCommand);
      StopCommand = new RelayCommand(HandleStopCommand);
      MotorStepCommand = new RelayCommand(HandleMotorStepCommand);
      EmvTestsCommand = new RelayCommand(HandleEmvTestsCommand);
      InclinometerCommand = new RelayCommand(HandleInclinometerCommand);
      ShowDeviceErrorsCommand = new RelayCommand(HandleShowDeviceErrorsCommand);

      // Temperature 2 is not added here; it appears only once a sensor reading carries a second
      // temperature.
      _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueNetWeight, IsEnabled = true });
      _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueGrossWeight, IsEnabled = true });
      _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueDeadload, IsEnabled = true });
      _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueInclinometer, IsEnabled = true });
      _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueTemperature1, IsEnabled = true });
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public override void OnEnterContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      // Guarded because Dispose clears the device references that this method would otherwise
      // resolve again.
      if (_disposed)
      {
        throw new ObjectDisposedException(GetType().Name);
      }

      // Each service is resolved only on the first entry and kept afterwards. The subscriptions
      // below run on every entry and are matched by removals in OnLeaveContext, so re-entering
      // does not add handlers twice.
      if (_guiWorker == null)
      {
        _guiWorker = ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
      }

      if (_productionBridge == null)
      {
        _productionBridge = ServiceLocator.Default.GetInstance<IProductionBridge>();
      }

      _productionBridge.PropertyChanged += ProductionBridgeOnPropertyChanged;

      if (_loadcell == null)
      {
        _loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
      }

      _loadcell.PropertyChanged += LoadcellOnPropertyChanged;
      _loadcell.StateChanged += LoadcellOnStateChanged;
      _loadcell.SensorValuesUpdate += LoadcellOnSensorValuesUpdate;

      if (_inclinometer == null)
      {
        _inclinometer = ServiceLocator.Default.GetInstance<IInclinometer>();
      }

      _inclinometer.PropertyChanged += InclinometerOnPropertyChanged;

      _doorService.DoorStatusChanged += OnDoorStatusChanged;

      if (_productionBusinessLogic == null)
      {
        _productionBusinessLogic = ServiceLocator.Default.GetInstance<IDaVinciProductionBusinessLogic>();
      }

      _productionBusinessLogic.SicsServerAlreadySetup += ProductionBlOnSicsServerAlreadySetup;

      if (_production == null)
      {
        _production = ServiceLocator.Default.GetInstance<IProduction>();
      }

      if (_commandService == null)
      {
        _commandService = ServiceLocator.Default.GetInstance<ICommandService>();
      }

      if (_productionGuiService == null)
      {
        _productionGuiService = ServiceLocator.Default.GetInstance<IProductionGuiService>();
      }

      _production.ProcessStateChanged += ProductionOnProcessStateChanged;

      // Reads process states before the view is shown; this does nothing while the production
      // service is not running.
      UpdateProcessStates();

      if (WeighingViewModel == null)
      {
        // Must exist before Activate below; it is created once and reused on later entries.
        WeighingViewModel = new WeighingViewModelBase(ServiceLocator.Default.GetInstance<IGuiWeightStream>(), ServiceLocator.Default.GetInstance<ILoadcellSettings>(), _guiWorker);
      }

      // Defaults to net weight only on the first entry. The old value is null, so neither the
      // inclinometer fast mode nor the load cell update mode is touched.
      if (SelectedValue == null)
      {
        SelectedValue = DisplayValueNetWeight;
      }

      // Written to the field directly, so the unit is not sent back to the load cell and no change
      // notification is raised.
      _selectedUnit = Devices.Utilities.WeightUnitStringMapper.GetStringValue(_loadcell.DisplayUnit);

      WeighingViewModel.Activate();

      if (_smartSens == null)
      {
        _smartSens = ServiceLocator.Default.GetInstance<IProductionSmartSensService>();
      }

      _smartSens.SmartSensTriggered += SmartSensOnSmartSensTriggered;

      if (_ais == null)
      {
        _ais = ServiceLocator.Default.GetInstance<IAis>();
      }

      _ais.DisplayLineChanged += AisOnDisplayLineChanged;
      _ais.DisplayTitleChanged += AisOnDisplayTitleChanged;
      _ais.KeyModeChanged += AisOnKeyModeChanged;

      // Needs _ais and _commandService to be resolved already, because the CommandExecutionEnabled
      // setter writes CancelExecution on the command service.
      UpdateCommands();
      // On the very first entry _adjustmentService is still null here, so title and lines come
      // from the AIS. Later entries already see any current adjustment.
      UpdateDisplayLines();
      UpdateDisplayTitle();

      if (_adjustmentService == null)
      {
        _adjustmentService = ServiceLocator.Default.GetInstance<IProductionAdjustmentService>();
      }

      _adjustmentService.PropertyChanged += AdjustmentServiceOnPropertyChanged;

      if (_productSoftwareInfo == null)
      {
        _productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
      }

      if (_dlcDevice == null)
      {
        _dlcDevice = ServiceLocator.Default.GetInstance<DlcRpcDevice>("DlcDevice");
      }

      // Outdated firmware is checked each time this device reaches DataExchange while the screen
      // is active.
      _dlcDevice.StateChanged += DlcDeviceStateChanged;

      ShowView(ViewKeys.ProductionMain, navigationTicket);
    }

    public override void OnLeaveContext(PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket navigationTicket)
    {
      if (_disposed)
      {
        throw new ObjectDisposedException(GetType().Name);
      }

      // Any zeroing or taring progress bar would otherwise stay visible after leaving.
      this.HideStandaloneStatusBar(_zeroingStatusBarId);
      this.HideStandaloneStatusBar(_taringStatusBarId);

      if (_productionBridge != null)
      {
        _productionBridge.PropertyChanged -= ProductionBridgeOnPropertyChanged;
      }

      if (_loadcell != null)
      {
        _loadcell.PropertyChanged -= LoadcellOnPropertyChanged;
        _loadcell.StateChanged -= LoadcellOnStateChanged;
        _loadcell.SensorValuesUpdate -= LoadcellOnSensorValuesUpdate;
      }

      if (_inclinometer != null)
      {
        _inclinometer.PropertyChanged -= InclinometerOnPropertyChanged;
      }

      _doorService.DoorStatusChanged -= OnDoorStatusChanged;

      if (_productionBusinessLogic != null)
      {
        _productionBusinessLogic.SicsServerAlreadySetup -= ProductionBlOnSicsServerAlreadySetup;
      }

      if (_production != null)
      {
        _production.ProcessStateChanged -= ProductionOnProcessStateChanged;
      }

      if (_ais != null)
      {
        _ais.DisplayLineChanged -= AisOnDisplayLineChanged;
        _ais.DisplayTitleChanged -= AisOnDisplayTitleChanged;
        _ais.KeyModeChanged -= AisOnKeyModeChanged;
      }

      if (WeighingViewModel != null)
      {
        WeighingViewModel.Deactivate();
      }

      if (_smartSens != null)
      {
        _smartSens.SmartSensTriggered -= SmartSensOnSmartSensTriggered;
      }

      if (_dlcDevice != null)
      {
        _dlcDevice.StateChanged -= DlcDeviceStateChanged;
      }

      // Clears the key block that is set while command execution is disabled, so those keys are
      // not blocked outside this screen.
      if (_commandService != null)
      {
        _commandService.CancelExecution = new List<DavinciKey>();
      }
    }

    public WeighingViewModelBase WeighingViewModel { get; private set; }


    public IEnumerable<GridSelectorItemViewModel> AvailableValues
    {
      get { return _availableValues; }
    }

    public string SelectedValue
    {
      get { return _selectedValue; }
      private set
      {
        // Example: switching from "Inclinometer" to "Gross weight" sets ShowGrossWeight,
        // ShowDisplayWeight and ShowWeight true, clears ShowInclinometer and turns inclinometer
        // fast mode off.
        if (_selectedValue != value)
        {
          var oldValue = _selectedValue;
          _selectedValue = value;
          OnPropertyChanged("SelectedValue");

          ShowNetWeight = _selectedValue == DisplayValueNetWeight;
          ShowGrossWeight = _selectedValue == DisplayValueGrossWeight;
          ShowDeadload = _selectedValue == DisplayValueDeadload;
          // ShowDisplayWeight covers net and gross weight; ShowWeight also covers deadload.
          ShowDisplayWeight = (ShowGrossWeight || ShowNetWeight);
          ShowWeight = (ShowDeadload || ShowDisplayWeight);

          ShowInclinometer = _selectedValue == DisplayValueInclinometer;

          ShowTemperature1 = (_selectedValue == DisplayValueTemperature1);
          ShowTemperature2 = (_selectedValue == DisplayValueTemperature2);
          ShowTemperature = (ShowTemperature1 || ShowTemperature2);

          // Fast mode is switched off only when leaving the inclinometer value, so changes between
          // other values leave the inclinometer alone.
          if (SelectedValue == DisplayValueInclinometer)
          {
            _inclinometer.InFastMode = true;
          }
          else if (oldValue == DisplayValueInclinometer)
          {
            _inclinometer.InFastMode = false;
          }

          // Full sensor updates carry temperatures. Leaving a temperature value falls back to
          // weighing updates; other changes keep the current mode.
          if (SelectedValue == DisplayValueTemperature1 || SelectedValue == DisplayValueTemperature2)
          {
            _loadcell.SensorValuesUpdateMode = Devices.Loadcell.SensorValuesUpdateMode.Full;
          }
          else if (oldValue == DisplayValueTemperature1 || oldValue == DisplayValueTemperature2)
          {
            _loadcell.SensorValuesUpdateMode = Devices.Loadcell.SensorValuesUpdateMode.Weighing;
          }
        }
      }
    }

    public string SelectedUnit
    {
      get => _selectedUnit;
      set
      {
        // The load cell is written first. The field and notification follow only if that succeeds,
        // so on a SpectraException the old unit stays selected and an error box is shown.
        if (_selectedUnit != value)
        {
          try
          {
            _loadcell.DisplayUnit = Devices.Utilities.WeightUnitStringMapper.GetWeightUnit(value);
            _selectedUnit = value;
            OnPropertyChanged("SelectedUnit");
          }
          catch (Spectra.BaseFramework.Exceptions.SpectraException e)
          {
            HandleError("Error changing unit", "Error while changing unit", "Exception while changing unit", e);
          }
        }
      }
    }

    public string InclinometerTilt
    {
      get { return _inclinometerTilt; }
      private set
      {
        if (_inclinometerTilt != value)
        {
          _inclinometerTilt = value;
          OnPropertyChanged("InclinometerTilt");
        }
      }
    }

    public bool IsBalanceInLevel
    {
      get { return _isBalanceInLevel; }
      private set
      {
        if (_isBalanceInLevel != value)
        {
          _isBalanceInLevel = value;
          OnPropertyChanged("IsBalanceInLevel");
        }
      }
    }

    public string Temperature1
    {
      get { return _temperature1; }
      private set
      {
        if (_temperature1 != value)
        {
          _temperature1 = value;
          OnPropertyChanged("Temperature1");
        }
      }
    }

    public string Temperature2
    {
      get { return _temperature2; }
      private set
      {
        if (_temperature2 != value)
        {
          _temperature2 = value;
          OnPropertyChanged("Temperature2");
        }
      }
    }

    public bool IsProductionModeEnabled
    {
      get { return _isProductionModeEnabled; }
      private set
      {
        if (_isProductionModeEnabled != value)
        {
          _isProductionModeEnabled = value;
          OnPropertyChanged("IsProductionModeEnabled");
        }
      }
    }
      
    public bool ShowWeight
    {
      get { return _showWeight; }
      private set
      {
        if (_showWeight != value)
        {
          _showWeight = value;
          OnPropertyChanged("ShowWeight");
        }
      }
    }

    public bool ShowDisplayWeight
    {
      get { return _showDisplayWeight; }
      private set
      {
        if (_showDisplayWeight != value)
        {
          _showDisplayWeight = value;
          OnPropertyChanged("ShowDisplayWeight");
        }
      }
    }

    public bool ShowNetWeight
    {
      get { return _showNetWeight; }
      private set
      {
        if (_showNetWeight != value)
        {
          _showNetWeight = value;
          OnPropertyChanged("ShowNetWeight");
        }
      }
    }
      
    public bool ShowGrossWeight
    {
      get { return _showGrossWeight; }
      private set
      {
        if (_showGrossWeight != value)
        {
          _showGrossWeight = value;
          OnPropertyChanged("ShowGrossWeight");
        }
      }
    }

    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Deadload")]
    public bool ShowDeadload
    {
      get { return _showDeadload; }
      private set
      {
        if (_showDeadload != value)
        {
          _showDeadload = value;
          OnPropertyChanged("ShowDeadload");
        }
      }
    }

    public bool ShowInclinometer
    {
      get { return _showInclinometer; }
      private set
      {
        if (_showInclinometer != value)
        {
          _showInclinometer = value;
          OnPropertyChanged("ShowInclinometer");
        }
      }
    }

    public bool ShowTemperature
    {
      get => _showTemperature;
      private set
      {
        if (_showTemperature != value)
        {
          _showTemperature = value;
          OnPropertyChanged("ShowTemperature");
        }
      }
    }

    public bool ShowTemperature1
    {
      get => _showTemperature1;
      private set
      {
        if (_showTemperature1 != value)
        {
          _showTemperature1 = value;
          OnPropertyChanged("ShowTemperature1");
        }
      }
    }

    public bool ShowTemperature2
    {
      get => _showTemperature2;
      private set
      {
        if (_showTemperature2 != value)
        {
          _showTemperature2 = value;
          OnPropertyChanged("ShowTemperature2");
        }
      }
    }

    public string ProcessStatesRepresentation
    {
      get { return _processStatesRepresentation; }
      set
      {
        if (_processStatesRepresentation != value)
        {
          _processStatesRepresentation = value;
          OnPropertyChanged("ProcessStatesRepresentation");
        }
      }
    }

    public string Title
    {
      get { return _title; }
      private set
      {
        if (_title != value)
        {
          _title = value;
          OnPropertyChanged("Title");
        }
      }
    }
    public string Line1
    {
      get { return _line1; }
      private set
      {
        if (_line1 != value)
        {
          _line1 = value;
          OnPropertyChanged("Line1");
        }
      }
    }

    public string Line2
    {
      get { return _line2; }
      private set
      {
        if (_line2 != value)
        {
          _line2 = value;
          OnPropertyChanged("Line2");
        }
      }
    }
    public string Line3
    {
      get { return _line3; }
      private set
      {
        if (_line3 != value)
        {
          _line3 = value;
          OnPropertyChanged("Line3");
        }
      }
    }

    public bool AisProcessCommandsEnabled
    {
      get { return _aisProcessCommandsEnabled; }
      private set
      {
        if (_aisProcessCommandsEnabled != value)
        {
          _aisProcessCommandsEnabled = value;
          OnPropertyChanged("AisProcessCommandsEnabled");
        }
      }
    }

    public bool CommandExecutionEnabled
    {
      get { return _commandExecutionEnabled; }
      private set
      {
        if (_commandExecutionEnabled != value)
        {
          _commandExecutionEnabled = value;

          // Enabling passes an empty list. Disabling passes keys 0 to 8 (nine keys) as
          // CancelExecution on the command service.
          if (_commandExecutionEnabled)
          {
            _commandService.CancelExecution = new List<DavinciKey>();
          }
          else
          {
            _commandService.CancelExecution = new List<DavinciKey>
            {
                DavinciKey.Key0,
                DavinciKey.Key1,
                DavinciKey.Key2,
                DavinciKey.Key3,
                DavinciKey.Key4,
                DavinciKey.Key5,
                DavinciKey.Key6,
                DavinciKey.Key7,
                DavinciKey.Key8
            };
          }

          OnPropertyChanged("CommandExecutionEnabled");
        }
      }
    }

    public ICommand InfoCommand { get; private set; }
    public ICommand RepeatCommand { get; private set; }
    public ICommand SetStartCommand { get; private set; }
    public ICommand NextCommand { get; private set; }
    public ICommand StopCommand { get; private set; }
    public ICommand MotorStepCommand { get; private set; }
    public ICommand EmvTestsCommand { get; private set; }
    public ICommand InclinometerCommand { get; private set; }
    public ICommand ShowDeviceErrorsCommand { get; private set; }

    /// <summary>
    /// Reacts only to DisplayUnit. The SelectedUnit setter writes the unit back only if the string
    /// differs from the stored one, so this round trip stops after one step.
    /// </summary>
    private void LoadcellOnPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (!_disposed && args.PropertyName == "DisplayUnit")
      {
        // Off the GUI thread, the call is re-posted to the GUI worker with the same arguments; the
        // handlers below follow the same pattern.
        if (_guiWorker.CheckAccess())
        {
          SelectedUnit = Devices.Utilities.WeightUnitStringMapper.GetStringValue(_loadcell.DisplayUnit);
        }
        else
        {
          _guiWorker.DoTask(() => LoadcellOnPropertyChanged(sender, args));
        }
      }
    }

    private void LoadcellOnStateChanged(object sender, Devices.Loadcell.StateChangedEventArgs args)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          // The state is updated first, because UpdateDisplayLines reads _adjustmentState to pick
          // the adjustment instruction.
          UpdateDlcStatus(args.OperatingState, args.AdjustmentState);
          UpdateDisplayTitle();
          UpdateDisplayLines();
        }
        else
        {
          _guiWorker.DoTask(() => LoadcellOnStateChanged(sender, args));
        }
      }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void UpdateDlcStatus(OperatingState operatingState, AdjustmentState adjustmentState)
    {
      if (_adjustmentState != adjustmentState)
      {
        _adjustmentState = adjustmentState;

        // States not listed in the switch leave the text empty, so no box is shown for them.
        var text = string.Empty;
        switch (adjustmentState)
        {
          case AdjustmentState.AtSelftestChecked:
            text = "Timeout while zeroing/taring or adjustment/calibration.";
            break;
          case AdjustmentState.AtSelftestSkipped:
            text = "Overload/Above range while zeroing/taring or adjustment/calibration";
            break;
          case AdjustmentState.AtIllegalWeight:
            text = "Underload/Below range while zeroing/taring or adjustment/calibration";
            break;
          case AdjustmentState.AtMechanicalTestFailed:
            text = "Error while zeroing/taring or adjustment/calibration";
            break;
          case AdjustmentState.AtNegativeGrossAborted:

            if (operatingState == OperatingState.Taring)
            {
              // The Clear Tare Value button clears the tare on the load cell; Close does nothing
              // further.
              this.ShowExtraSmallMessageBoxStandalone("Tare aborted", MessageBoxIcon.Warning, null, new List<Workaction> { TareWorkaction, Workaction.Close }, "Tare was aborted due to negative gross weight.", x =>
              {
                if (x == TareWorkaction)
                {
                  _loadcell.ClearTare();
                }
              });
            }

            break;
        }

        if (!string.IsNullOrEmpty(text))
        {
          this.ShowExtraSmallMessageBoxStandalone("Production", MessageBoxIcon.Warning, null, new[] { Workaction.Close }, text, null);
        }
      }

      if (_operatingState != operatingState)
      {
        switch (operatingState)
        {
          case OperatingState.Zeroing:
            // The Cancel action is passed only while command execution is enabled; otherwise the
            // bar gets null as its action.
            _zeroingStatusBarId = this.ShowStandaloneProgressStatusBar(StatusBarMode.Progress, "Zeroing...", "Cancel", CommandExecutionEnabled ? CancelZeroOrTare : null as Action);
            break;
          case OperatingState.Taring:
            _taringStatusBarId = this.ShowStandaloneProgressStatusBar(StatusBarMode.Progress, "Taring...", "Cancel", CommandExecutionEnabled ? CancelZeroOrTare : null as Action);
            break;
          // Leaving zeroing or taring for any other state hides the bar that was shown for the
          // previous state.
          default:

            if (_operatingState == OperatingState.Zeroing)
            {
              this.HideStandaloneStatusBar(_zeroingStatusBarId);
            }

            if (_operatingState == OperatingState.Taring)
            {
              this.HideStandaloneStatusBar(_taringStatusBarId);
            }

            break;
        }

        // Stored only after the switch, because the default branch compares against the previous
        // state.
        _operatingState = operatingState;
      }
    }

    private void LoadcellOnSensorValuesUpdate(object sender, Devices.Loadcell.SensorValuesUpdateEventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          // Missing sensor values or a missing temperature array clear both readings.
          if (e.SensorValues == null || e.SensorValues.Temperature == null)
          {
            Temperature1 = Temperature2 = null;
            return;
          }

          // Four decimals, e.g. 23.45678 becomes "23.4568"; an empty array gives null.
          Temperature1 = e.SensorValues.Temperature.Length > 0 ? Spectra.BaseFramework.StringHelper.Format("{0:0.0000}", e.SensorValues.Temperature[0]) : null;
          Temperature2 = HandleTemperature2DependingOnAvailavility(e.SensorValues.Temperature);
        }
        else
        {
          _guiWorker.DoTask(() => LoadcellOnSensorValuesUpdate(sender, e));
        }
      }
    }

    private string HandleTemperature2DependingOnAvailavility(float[] temperatureValues)
    {
      string result = null;

      // Two or more values add the Temperature 2 selector entry, and fewer remove it. Both helpers
      // look the entry up by label first, so it is never added twice.
      if (temperatureValues.Length > 1)
      {
        EnableTemperature2Availability();
        result = Spectra.BaseFramework.StringHelper.Format("{0:0.0000}", temperatureValues[1]);
      }
      else
      {
        DisableTemeprature2Availability();
      }

      return result;
    }

    private void DisableTemeprature2Availability()
    {
      var temperature2GridSelectorItem = _availableValues.FirstOrDefault(gridselectorItem => gridselectorItem.ItemContent.Equals(DisplayValueTemperature2));
      if (temperature2GridSelectorItem != null)
      {
        _availableValues.Remove(temperature2GridSelectorItem);
      }
    }

    private void EnableTemperature2Availability()
    {
      var temperature2GridSelectorItem = _availableValues.FirstOrDefault(gridselectorItem => gridselectorItem.ItemContent.Equals(DisplayValueTemperature2));
      if (temperature2GridSelectorItem == null)
      {
        _availableValues.Add(new GridSelectorItemViewModel { ItemContent = DisplayValueTemperature2, IsEnabled = true });
      }
    }

    /// <summary>
    /// Only the DataExchange state triggers the check; every other device state is ignored.
    /// </summary>
    private void DlcDeviceStateChanged(object sender, Devices.SerialRpcDevice.StateChangedEventArgs<DlcRpcDeviceState> args)
    {
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => DlcDeviceStateChanged(sender, args));
        return;
      }

      if (args.State != DlcRpcDeviceState.DataExchange)
      {
        return;
      }

      if (HasOutdatedSubsystems())
      {
        ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox("Production outdated subsystems detected", MessageBoxIcon.Warning, null, new[] { Workaction.Close },
          "Outdated subsystems can result in unexpected behavior. It is strongly recommended that the firmware versions on the terminal and on the bridge are the same!", null);
      }
    }

    /// <summary>
    /// The main device must appear in the product software list with the same version. Internal
    /// devices are compared only when they are listed. Example: matching main version and an
    /// unlisted internal device give false. SingleOrDefault throws if a hardware id is listed more
    /// than once.
    /// </summary>
    private bool HasOutdatedSubsystems()
    {
      var dlcDeviceSoftwareInfo = _productSoftwareInfo.DeviceSoftware.SingleOrDefault(pdlc => pdlc.HardwareId == _dlcDevice.Device.DeviceSoftwareInfo.HardwareId);

      if (dlcDeviceSoftwareInfo == null || dlcDeviceSoftwareInfo.Version != _dlcDevice.Device.DeviceSoftwareInfo.Version)
      {
        return true;
      }

      foreach (var device in _dlcDevice.InternalDevices)
      {
        var deviceSoftware = _productSoftwareInfo.DeviceSoftware.SingleOrDefault(ds => ds.HardwareId == device.DeviceSoftwareInfo.HardwareId);
        if (deviceSoftware != null && deviceSoftware.Version != device.DeviceSoftwareInfo.Version)
        {
          return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Runs on a thread-pool thread of System.Threading.Timer, so the work is posted to the GUI
    /// worker, where the SmartSens fields are changed.
    /// </summary>
    private void SmartSensMessageTimerCallback(object state)
    {
      _guiWorker.DoTask(() =>
      {
        var timeDifference = DateTime.Now.Subtract(_lastSmartSensStatus);

        // Example: a status shown at t = 0 arms the timer for 2500 ms. At that tick 2500 ms is at
        // least 2000 ms, so the status is hidden and the timer stopped. Nothing happens when no
        // status is shown or it is younger than the timeout.
        if (!_smartSensStatusGuid.HasValue || timeDifference < TimeSpan.FromMilliseconds(SmartSensStatusTimeout))
        {
          return;
        }

        ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone").Hide(_smartSensStatusGuid.Value);
        _smartSensStatusTimer.Change(-1, -1);
        _smartSensStatusGuid = null;
      });
    }

    private void SmartSensOnSmartSensTriggered(object sender, SmartSensTriggeredEventArgs args)
    {
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => SmartSensOnSmartSensTriggered(sender, args));
        return;
      }

      var statusBar = ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone");

      // In case there is already a popup for smartsens it is replaced by the new one.
      if (_smartSensStatusGuid != null)
      {
        statusBar.Hide(_smartSensStatusGuid.Value);
      }

      _smartSensStatusGuid = statusBar.ShowStatus(StatusBarMode.Information, "SmartSens: " + args.Event);
      // First tick 2500 ms after the status, then every second until the callback hides it; a new
      // event restarts this schedule.
      _smartSensStatusTimer.Change(SmartSensStatusTimeout + 500, 1000);
      _lastSmartSensStatus = DateTime.Now;
    }

    private void InclinometerOnPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          switch (e.PropertyName)
          {
            case "LevelStatus":
              // In level unless the status is OutOfLevel or Unknown. Unknown also raises a
              // critical lost-connection box.
              IsBalanceInLevel = _inclinometer.LevelStatus != Devices.Inclinometer.LevelStatus.OutOfLevel && _inclinometer.LevelStatus != Devices.Inclinometer.LevelStatus.Unknown;

              if (_inclinometer.LevelStatus == Devices.Inclinometer.LevelStatus.Unknown)
              {
                ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox("Production", MessageBoxIcon.Critical, null, new[] { Workaction.Close }, "Lost connection to inclinometer!", null);
              }

              break;
            case "TiltX":
            case "TiltY":
              // Both tilts with one decimal, e.g. "(0.3, -1.2)", or "-" while the level status is
              // Unknown.
              InclinometerTilt = _inclinometer.LevelStatus != Devices.Inclinometer.LevelStatus.Unknown ? Spectra.BaseFramework.StringHelper.Format("({0:0.0}, {1:0.0})", _inclinometer.TiltX, _inclinometer.TiltY) : "-";
              break;
          }
        }
        else
        {
          _guiWorker.DoTask(() => InclinometerOnPropertyChanged(sender, e));
        }
      }
    }

    private void OnDoorStatusChanged(object sender, DoorStatusChangedEventArgs args)
    {
      if (!_guiWorker.CheckAccess())
      {
        _guiWorker.DoTask(() => OnDoorStatusChanged(sender, args));
        return;
      }

      // Only FailedPositionInfoNotReceived produces a message; other door states are ignored.
      if (args.DoorStatus == Devices.Door.Generated.Status.FailedPositionInfoNotReceived)
      {
        const string Caption = "Automatic door not working";
        const string Text = "The automatic door doesn't work as expected. Please operate the door manually or power the balance off and on again.";

        this.ShowExtraSmallMessageBoxStandalone(Caption, MessageBoxIcon.Warning, null, new[] { Workaction.Close }, Text, null);
      }
    }

    private void ProductionBlOnSicsServerAlreadySetup(object sender, EventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          // Raised by the business logic when another production tool tries to connect.
          this.ShowExtraSmallMessageBoxStandalone("Production", MessageBoxIcon.Critical, null, new[] { Workaction.Close }, "Only one production tool can be connected at a time!", null);
        }
        else
        {
          _guiWorker.DoTask(() => ProductionBlOnSicsServerAlreadySetup(sender, e));
        }
      }
    }

    private void ProductionOnProcessStateChanged(object sender, EventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          UpdateProcessStates();
        }
        else
        {
          _guiWorker.DoTask(() => ProductionOnProcessStateChanged(sender, e));
        }
      }
    }

    private void UpdateProcessStates()
    {
      // Returns without a change while the service is not running, so the list and text keep their
      // previous contents.
      if (_production.ServiceStatus != ServiceStatus.Running)
      {
        return;
      }

      // The list is built only while it is empty: the process count is read and each index from 0
      // upward is fetched. Later calls only refresh it.
      if (_processStates.Count == 0)
      {
        try
        {
          var noOfProcesses = _production.GetNoOfProcesses();
          for (short i = 0; i < noOfProcesses; i++)
          {
            _processStates.Add(_production.GetProcessState(i));
          }
        }
        catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
        {
          Logger.Debug("Error while reading state of the production process.", ex);
        }
      }

      try
      {
        // Each entry is fetched by its stored index and copied into the existing object, so the
        // list keeps its order. A SpectraException stops the refresh at that entry and is logged
        // at debug level; the text is rebuilt either way.
        foreach (var ps in _processStates)
        {
          var processState = _production.GetProcessState(ps.Index);

          ps.ProcessId = processState.ProcessId;
          ps.NoOfRuns = processState.NoOfRuns;
          ps.NoOfVerifications = processState.NoOfVerifications;
          ps.QualityCode = processState.QualityCode;
          ps.Status = processState.Status;
        }
      }
      catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
      {
        Logger.Debug("Error while reading state of the production process.", ex);
      }

      SynchronizeProcessStatesRepresentation();
    }

    private void SynchronizeProcessStatesRepresentation()
    {
      var sb = new StringBuilder(200);
      // Entries with status 0 are left out. Example: processes with ids 3 and 7, quality codes 1
      // and 0 and non-zero status give "3:1 7:0 ", trailing space included.
      var usedProcesses = _processStates.AsEnumerable().Where(s => s.Status != 0);

      foreach (var process in usedProcesses)
      {
        sb.Append(Spectra.BaseFramework.StringHelper.Format("{0}:{1} ", process.ProcessId, process.QualityCode));
      }

      ProcessStatesRepresentation = sb.ToString();
    }

    private void AdjustmentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (!_disposed)
      {
        // Any adjustment property change re-evaluates both title and lines.
        if (!_guiWorker.CheckAccess())
        {
          _guiWorker.DoTask(() => AdjustmentServiceOnPropertyChanged(sender, args));
        }
        else
        {
          UpdateDisplayTitle();
          UpdateDisplayLines();
        }
      }
    }

    private void ProductionBridgeOnPropertyChanged(object sender, PropertyChangedEventArgs args)
    {
      if (!_disposed)
      {
        if (!_guiWorker.CheckAccess())
        {
          _guiWorker.DoTask(() => ProductionBridgeOnPropertyChanged(sender, args));
        }
        else
        {
          // The operating mode is read only after the bridge reports it is initialised; before
          // that IsProductionModeEnabled keeps its last value.
          if (_productionBridge.IsInitialized)
          {
            IsProductionModeEnabled = ServiceLocator.Default.GetInstance<ILoadcellSettings>().OperatingMode == Devices.Loadcell.Generated.OperatingMode.Production;
          }
        }
      }
    }

    private void UpdateDisplayTitle()
    {
      // A current adjustment takes priority and its name becomes the title. Otherwise the AIS
      // title is used, or an empty string when no AIS is resolved.
      if (_adjustmentService != null)
      {
        AdjustmentInfo currentAdjustment;
        if ((currentAdjustment = _adjustmentService.CurrentAdjustment) != null)
        {
          Title = AdjustmentHelper.GetName(currentAdjustment);
          return;
        }
      }

      if (_ais != null)
      {
        Title = _ais.DisplayTitle;
      }
      else
      {
        Title = string.Empty;
      }
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    private void UpdateDisplayLines()
    {
      if (_adjustmentService != null)
      {
        AdjustmentInfo currentAdjustment;
        // Example: AIS lines were shown, so the flag is true. An adjustment then starts with no
        // instruction, so Line1 is cleared and the flag drops. A later instruction "X" fills
        // Line1, and a following update without an instruction keeps "X".
        if ((currentAdjustment = _adjustmentService.CurrentAdjustment) != null)
        {
          string adjustmentInstruction;
          if ((adjustmentInstruction = AdjustmentHelper.GetInstruction(currentAdjustment, _adjustmentState)) != null)
          {
            Line1 = adjustmentInstruction;
          }
          else if (_initialAdjustmentLinesUpdate)
          {
            Line1 = string.Empty;
          }

          Line2 = string.Empty;
          Line3 = string.Empty;

          _initialAdjustmentLinesUpdate = false;
          return;
        }
      }

      // Set whenever the AIS lines are used, so the next adjustment clears Line1 once.
      _initialAdjustmentLinesUpdate = true;
      if (_ais != null)
      {
        var lines = _ais.DisplayLines;
        // Enumerates DisplayLines only once. Missing lines become null, e.g. two AIS lines leave
        // Line3 null.
        var enumerable = lines as string[] ?? lines.ToArray();
        Line1 = enumerable.Length > 0 ? enumerable[0] : null;
        Line2 = enumerable.Length > 1 ? enumerable[1] : null;
        Line3 = enumerable.Length > 2 ? enumerable[2] : null;
      }
      else
      {
        Line1 = Line2 = Line3 = String.Empty;
      }
    }

    private void UpdateCommands()
    {
      // ExecuteAndSend enables only the AIS process commands, Send enables both, and Execute
      // enables only command execution; any other mode disables both.
      AisProcessCommandsEnabled = (_ais.KeyMode == KeyMode.ExecuteAndSend || _ais.KeyMode == KeyMode.Send);
      CommandExecutionEnabled = (_ais.KeyMode == KeyMode.Execute || _ais.KeyMode == KeyMode.Send);
    }

    private void AisOnKeyModeChanged(object sender, EventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          UpdateCommands();
        }
        else
        {
          _guiWorker.DoTask(() => AisOnKeyModeChanged(sender, e));
        }
      }
    }

    private void AisOnDisplayTitleChanged(object sender, EventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          UpdateDisplayTitle();
        }
        else
        {
          _guiWorker.DoTask(() => AisOnDisplayTitleChanged(sender, e));
        }
      }
    }

    private void AisOnDisplayLineChanged(object sender, EventArgs e)
    {
      if (!_disposed)
      {
        if (_guiWorker.CheckAccess())
        {
          UpdateDisplayLines();
        }
        else
        {
          _guiWorker.DoTask(() => AisOnDisplayLineChanged(sender, e));
        }
      }
    }

    /// <summary>
    /// Each AIS command is ignored when no AIS is resolved, for example before the first entry or
    /// after Dispose.
    /// </summary>
    private void HandleRepeatCommand()
    {
      if (_ais != null)
      {
        _ais.AisRepeat();
      }
    }

    private void HandleSetStartCommand()
    {
      if (_ais != null)
      {
        _ais.AisStart();
      }
    }

    private void HandleNextCommand()
    {
      if (_ais != null)
      {
        _ais.AisNext();
      }
    }

    private void HandleStopCommand()
    {
      if (_ais != null)
      {
        _ais.AisStop();
      }
    }

    /// <summary>
    /// With an exception, its message is appended to the log text. The critical box always shows
    /// the content text, not the exception.
    /// </summary>
    private void HandleError(string title, string content, string log, Spectra.BaseFramework.Exceptions.SpectraException ex)
    {
      if (ex == null)
      {
        Logger.Debug(log);
      }
      else
      {
        Logger.DebugFormat(log + ": {0}", ex.Message);
      }

      this.ShowExtraSmallMessageBoxStandalone(title, MessageBoxIcon.Critical, null, new[] { Workaction.Close }, content, null);
    }

    /// <summary>
    /// Static, so these ids are shared by all instances of this view model.
    /// </summary>
    private static Guid _zeroingStatusBarId;
    private static Guid _taringStatusBarId;

    /// <summary>
    /// Reads the software info on each call. The Export log files button hands over to the
    /// production GUI service.
    /// </summary>
    private void HandleInfoCommand()
    {
      const string infoFormat = "DaVinci Production Terminal\nVersion: {0}";

      var productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
      var mtRpcVersion = productSoftwareInfo.Version;

      var infoText = Spectra.BaseFramework.StringHelper.Format(infoFormat, mtRpcVersion);

      this.ShowExtraSmallMessageBoxStandalone("Version Information", MessageBoxIcon.Information, null, new Workaction[] { ExportLogFilesWorkAction, Workaction.Close }, infoText, (workaction) =>
      {
        if (workaction == ExportLogFilesWorkAction)
        {
          _productionGuiService.ExportLogFiles();
        }
      });
    }

    /// <summary>
    /// Used as the Cancel action of the zeroing and taring bars. It calls Clear on the load cell
    /// and reports a SpectraException through HandleError instead of letting it escape the status
    /// bar.
    /// </summary>
    private void CancelZeroOrTare()
    {
      try
      {
        _loadcell.Clear();
      }
      catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
      {
        HandleError("Tare/Zero canceling error", "Error canceling tare or zero", "Exception while canceling tare/zero", ex);
      }
    }

    /// <summary>
    /// Each press moves the internal weight one step: Zero, CalibrationMass, AdjustmentMass,
    /// Calibrated, then back to Zero. Unknown and NotPresent also go to Zero. A failed write shows
    /// a motor step error.
    /// </summary>
    private void HandleMotorStepCommand()
    {
      try
      {
        var currentPosition = _loadcell.InternalWeightPosition;
        switch (currentPosition)
        {
          case Devices.Loadcell.Generated.InternalWeightPosition.Zero:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.CalibrationMass;
            break;
          case Devices.Loadcell.Generated.InternalWeightPosition.CalibrationMass:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.AdjustmentMass;
            break;
          case Devices.Loadcell.Generated.InternalWeightPosition.AdjustmentMass:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.Calibrated;
            break;
          case Devices.Loadcell.Generated.InternalWeightPosition.Calibrated:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.Zero;
            break;
          case Devices.Loadcell.Generated.InternalWeightPosition.Unknown:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.Zero;
            break;
          case Devices.Loadcell.Generated.InternalWeightPosition.NotPresent:
            _loadcell.InternalWeightPosition = Devices.Loadcell.Generated.InternalWeightPosition.Zero;
            break;
        }
      }
      catch (Spectra.BaseFramework.Exceptions.SpectraException ex)
      {
        HandleError("Motor step error", "Error changing motor step", "Exception while changing internal weight position", ex);
      }
    }

    /// <summary>
    /// The stored flag changes only if the weighing display accepts the test mode. A deactivated
    /// display or a failed SetTestMode shows an error and keeps the old value.
    /// </summary>
    public bool IsWeighingDisplayTestActive
    {
      get => _isWeighingDisplayTestActive;
      set
      {
        if (_isWeighingDisplayTestActive != value)
        {
          var weighingDisplayService = ServiceLocator.Default.GetInstance<IWeighingDisplayService>();
          if (weighingDisplayService.IsDeactivated)
          {
            ServiceLocator.Default.GetInstance<IMessageBoxGuiService>().ShowExtraSmallMessageBox("Production", MessageBoxIcon.Critical, null, new[] { Workaction.Close },
              "Weighing display is not available!", null);
          }
          else
          {
            var success = weighingDisplayService.SetTestMode(value);
            if (success)
            {
              _isWeighingDisplayTestActive = value;
            }
            else
            {
              HandleError("Weighing display test error", "Error toggling weighing display test", "Error toggling weighing display test", null);
            }
          }

          // The notification is posted in every case, including failure, so a bound toggle
          // re-reads the stored value.
          _guiWorker.DoTask(() =>
          {
            OnPropertyChanged("IsWeighingDisplayTestActive");
          });
        }
      }
    }

    private void HandleEmvTestsCommand()
    {
      // Navigates within this view model's own navigation, whereas the inclinometer command opens
      // its context in the overlay scope.
      base.NavigateToContext(ContextKeys.EmvTests);
    }

    private void HandleInclinometerCommand()
    {
      base.NavigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.LevelingAid, new PRIRONOR.Spectra.GuiFramework.Navigation.NavigationTicket());
    }

    private void HandleShowDeviceErrorsCommand()
    {
      _productionGuiService.ShowDeviceErrors();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && !_disposed)
      {
        // Runs while _disposed is still false, because OnLeaveContext throws once it is set.
        OnLeaveContext(null);

        _availableValues.Clear(true);
        _availableValues.Dispose();

        if (WeighingViewModel != null)
        {
          WeighingViewModel.Dispose();
          WeighingViewModel = null;
        }

        // With these references cleared, the AIS command handlers fall through their null checks.
        _loadcell = null;
        _production = null;
        _ais = null;

        // Disposing the timer stops it from scheduling further SmartSens ticks.
        _smartSensStatusTimer.Dispose();

        _disposed = true;
      }

      base.Dispose(disposing);
    }
  }
}
