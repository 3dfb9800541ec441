/*
 * Drives a weighing screen on top of the weight stream handled by WeighingViewModelBase, adding a
 * display message, info-weight layout, quality icon flags and static-charge flags. Activate
 * resolves the loadcell, display and static-charge services through ServiceLocator, subscribes to
 * their events and to the task facade's events, then pulls initial values. Deactivate and Dispose
 * both go through ReleaseResources to unsubscribe again. Event handlers hand their work to the GUI
 * thread or the worker before changing bound properties. InfoState folds terminal type,
 * info-weight visibility and message visibility into a single state name for the view.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.XamlBridge.Framework.Base;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// The suppression is for the class as a whole.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
    public class WeighingViewModel : WeighingViewModelBase
    {
        /// <summary>
        /// Shared by every instance and filled once by the static constructor, which maps property
        /// names to getters. It is also passed to the base constructor.
        /// </summary>
        private static readonly ITypeDescriptor<WeighingViewModel> TypeDescriptor = GetTypeDescriptor<WeighingViewModel>();
        /// <summary>
        /// Set on the first disposing call to Dispose, so a repeated Dispose skips
        /// ReleaseResources.
        /// </summary>
        private volatile bool _disposed;
        /// <summary>
        /// Called on every Activate to create a new icon status, because ReleaseResources disposes
        /// the previous one.
        /// </summary>
        private readonly Func<IGwpIconStatus> _gwpIconStatusFactoryMethod;
        private bool _isMinWeighStatusShown;
        private bool _isGwpStatusShown;
        private bool _isGwpWeightPotentiallyValid;
        private bool _isGwpBalanceInvalid;
        private bool _isGwpWeightInvalid;
        private bool _isDischargingExternal;
        private bool _isDischargingInternal;
        private IGwpIconStatus _gwpIconStatus;
        private bool _showInfoWeight;
        private bool _isSmallDisplay;
        private IDisplay _display;
        private string _displayMessage;
        private bool _isStaticChargeDetecting;
        private bool _isStaticChargeNotOk;
        private bool _isStaticChargeOk;
        private IStaticChargeAvoidanceGuiService _staticChargeAvoidanceGuiService;
        private bool _hasStaticChargeDetectionFailed;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IDaVinciWeighingService _weighingService;
        private ILoadcell _loadcell;
        /// <summary>
        /// Only InfoState reads this. ShowInfoWeight is still computed normally when this flag is
        /// set; the flag only suppresses the info-weight layouts.
        /// </summary>
        private readonly bool _hideInfoWeight;
        /// <summary>
        /// Only the constructor taking isInLabXState sets this; the other constructors leave it
        /// false. It changes how UpdateInfoValueSettings decides whether to show the info weight.
        /// </summary>
        private readonly bool _isInLabXState;

        #region PropertyMappings
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        static WeighingViewModel()
        {
            // Base mappings go first, and this class's own properties are added after them on the
            // same shared descriptor.
            WeighingViewModelBase.MapProperties(TypeDescriptor);
            TypeDescriptor.MapProperty("IsMinWeighStatusShown", (WeighingViewModel vm) => vm.IsMinWeighStatusShown);
            TypeDescriptor.MapProperty("IsGwpStatusShown",
                                      (WeighingViewModel vm) => vm.IsGwpStatusShown);
            TypeDescriptor.MapProperty("IsGwpWeightPotentiallyValid",
                                      (WeighingViewModel vm) => vm.IsGwpWeightPotentiallyValid);
            TypeDescriptor.MapProperty("IsGwpBalanceInvalid",
                                      (WeighingViewModel vm) => vm.IsGwpBalanceInvalid);
            TypeDescriptor.MapProperty("IsGwpWeightInvalid",
                                      (WeighingViewModel vm) => vm.IsGwpWeightInvalid);
            TypeDescriptor.MapProperty("IsDischargingExternal",
                                      (WeighingViewModel vm) => vm.IsDischargingExternal);
            TypeDescriptor.MapProperty("IsDischargingInternal",
                                      (WeighingViewModel vm) => vm.IsDischargingInternal);
            TypeDescriptor.MapProperty("IsStaticChargeDetecting",
                                      (WeighingViewModel vm) => vm.IsStaticChargeDetecting);
            TypeDescriptor.MapProperty("IsStaticChargeNotOk",
                                      (WeighingViewModel vm) => vm.IsStaticChargeNotOk);
            TypeDescriptor.MapProperty("IsStaticChargeOk",
                                      (WeighingViewModel vm) => vm.IsStaticChargeOk);
            TypeDescriptor.MapProperty("HasStaticChargeDetectionFailed",
                                      (WeighingViewModel vm) => vm.HasStaticChargeDetectionFailed);
            // InfoState has no backing field and is computed on each read. Its change
            // notifications come from the DisplayMessage, ShowInfoWeight and IsSmallDisplay
            // setters.
            TypeDescriptor.MapProperty("InfoState", (WeighingViewModel model) => model.InfoState);
            TypeDescriptor.MapProperty("ShowInfoWeight", (WeighingViewModel model) => model.ShowInfoWeight);
            TypeDescriptor.MapProperty("IsSmallDisplay", (WeighingViewModel model) => model.IsSmallDisplay);
        }
                #endregion


        /// <summary>
        /// Same as the next constructor with hideInfoWeight set to false.
        /// </summary>
        public WeighingViewModel(IGuiWeightStream weightStream, ILoadcellSettings loadcellSettings, IDaVinciWeighingService weighingService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, Func<IGwpIconStatus> gwpIconStatusFactoryMethod, IWorker guiWorker)
            : this(weightStream, loadcellSettings, weighingService, weighingTaskApplicationFacade, gwpIconStatusFactoryMethod, false, guiWorker)
        {
        }

        /// <summary>
        /// Serializes Activate, Deactivate and the static-charge handler, so that one cannot run
        /// while another is subscribing or releasing.
        /// </summary>
        private readonly object _lockObj = new object();
        /// <summary>
        /// Throws for a null factory, weighing service or task facade.
        /// </summary>
        public WeighingViewModel(IGuiWeightStream weightStream, ILoadcellSettings loadcellSettings, IDaVinciWeighingService weighingService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, Func<IGwpIconStatus> gwpIconStatusFactoryMethod, bool hideInfoWeight, IWorker guiWorker)
            : base(weightStream, loadcellSettings, guiWorker,TypeDescriptor)
        {
            _gwpIconStatusFactoryMethod = ParameterHelper.ThrowIfNull(gwpIconStatusFactoryMethod,
                                                                      "gwpIconStatusFactoryMethod");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService,"weighingService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade,"weighingTaskApplicationFacade");
            _hideInfoWeight = hideInfoWeight;
           
        }

        /// <summary>
        /// Stores the LabX flag, while _hideInfoWeight stays false.
        /// </summary>
        public WeighingViewModel(IGuiWeightStream weightStream, ILoadcellSettings loadcellSettings, IDaVinciWeighingService weighingService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, Func<IGwpIconStatus> gwpIconStatusFactoryMethod, IWorker guiWorker, bool isInLabXState)
            : base(weightStream, loadcellSettings, guiWorker,TypeDescriptor)
        {
            _isInLabXState = isInLabXState;
            _gwpIconStatusFactoryMethod = gwpIconStatusFactoryMethod;
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
        }
        /// <summary>
        /// Returns early when already active. The IsActive check happens before the lock is taken.
        /// The loadcell and display are reused if still set; ReleaseResources nulls them, so an
        /// Activate after a Deactivate resolves fresh instances. _loadcell is assigned before
        /// UpdateInfoValueSettings is queued, because that update reads it in the LabX case.
        /// </summary>
        public override void Activate()
        {
            if(IsActive)
            {
                return;
            }
            lock (_lockObj)
            {
                // UpdateQualityIndicators at the end of this block does nothing unless IsActive is
                // already true when it runs.
                base.Activate();
                _loadcell = _loadcell ?? ServiceLocator.Default.GetInstance<ILoadcell>();
                _loadcell.PropertyChanged += LoadcellOnPropertyChanged;

                _display = _display ?? ServiceLocator.Default.GetInstance<IDisplay>();
                _display.PropertyChanged += OnDisplayPropertyChanged; 
                
                // Both facade events use the same handler, so either a task switch or a property
                // change on the current tasks re-evaluates the info-value settings.
                _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged; 
                _weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;

                // Resolved again on every activation, because ReleaseResources sets this field to
                // null.
                _staticChargeAvoidanceGuiService = ServiceLocator.Default.GetInstance<IStaticChargeAvoidanceGuiService>();
                _staticChargeAvoidanceGuiService.StaticChargeEnvironmentStateChanged += OnStaticChargeEnvironmentStateChanged;

                UpdataDisplayMessage(_display.DisplayText);
                UpdateInfoValueSettings();

                // The icon status must exist before UpdateQualityIndicators, which reads it
                // directly.
                _gwpIconStatus = _gwpIconStatusFactoryMethod.Invoke();
                _gwpIconStatus.PropertyChanged += GwpIconStatusOnPropertyChanged;
                UpdateQualityIndicators();
                UpdateStaticChargeAvoidanceProperties();
            }
        }

        /// <summary>
        /// Returns early when inactive; otherwise it deactivates the base and releases
        /// subscriptions under the same lock as Activate.
        /// </summary>
        public override void Deactivate()
        {
            if (!IsActive)
            {
                return;
            }
            lock (_lockObj)
            {
                base.Deactivate();
                ReleaseResources();
            }
        }

        /// <summary>
        /// Shared by Deactivate and Dispose. The loadcell, display and static-charge service
        /// references are set to null so the next Activate resolves them again. Setting the
        /// static-charge service to null also makes OnStaticChargeEnvironmentStateChanged ignore
        /// late events. The facade is readonly, so it is only unsubscribed here. The icon status is
        /// disposed but its field is not cleared.
        /// </summary>
        private void ReleaseResources()
        {
            if (_loadcell != null)
            {
                _loadcell.PropertyChanged -= LoadcellOnPropertyChanged;
                _loadcell = null;
            }
            if (_gwpIconStatus != null)
            {
                _gwpIconStatus.PropertyChanged -= GwpIconStatusOnPropertyChanged;
                _gwpIconStatus.Dispose();
            }
            if (_display != null)
            {
                _display.PropertyChanged -= OnDisplayPropertyChanged;
                _display = null;
            }
            if (_staticChargeAvoidanceGuiService != null)
            {
                _staticChargeAvoidanceGuiService.StaticChargeEnvironmentStateChanged -= OnStaticChargeEnvironmentStateChanged;
                _staticChargeAvoidanceGuiService = null;
            }
            if (_weighingTaskApplicationFacade != null)
            {
                _weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
                _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            }
        }

        #region Avoidance of static charge

        #region Properties
        /// <summary>
        /// Each of these bound flags raises PropertyChanged only when the value actually changes.
        /// They can only be set from inside this class, by UpdateQualityIndicators and
        /// UpdateStaticChargeAvoidanceProperties.
        /// </summary>
        public bool IsMinWeighStatusShown
        { get { return _isMinWeighStatusShown; } private set { if (_isMinWeighStatusShown != value) { _isMinWeighStatusShown = value; OnPropertyChanged("IsMinWeighStatusShown"); } } }
        public bool IsGwpStatusShown
        { get { return _isGwpStatusShown; } private set { if (_isGwpStatusShown != value) { _isGwpStatusShown = value; OnPropertyChanged("IsGwpStatusShown"); } } }
        public bool IsGwpWeightPotentiallyValid
        { get { return _isGwpWeightPotentiallyValid; } private set { if (_isGwpWeightPotentiallyValid != value) { _isGwpWeightPotentiallyValid = value; OnPropertyChanged("IsGwpWeightPotentiallyValid"); } } }
        public bool IsGwpBalanceInvalid
        { get { return _isGwpBalanceInvalid; } private set { if (_isGwpBalanceInvalid != value) { _isGwpBalanceInvalid = value; OnPropertyChanged("IsGwpBalanceInvalid"); } } }
        public bool IsGwpWeightInvalid
        { get { return _isGwpWeightInvalid; } private set { if (_isGwpWeightInvalid != value) { _isGwpWeightInvalid = value; OnPropertyChanged("IsGwpWeightInvalid"); } } }
        public bool IsDischargingExternal
        { get { return _isDischargingExternal; } private set { if (_isDischargingExternal != value) { _isDischargingExternal = value; OnPropertyChanged("IsDischargingExternal"); } } }
        public bool IsDischargingInternal
        { get { return _isDischargingInternal; } private set { if (_isDischargingInternal != value) { _isDischargingInternal = value; OnPropertyChanged("IsDischargingInternal"); } } }

        public bool IsStaticChargeDetecting
        { get { return _isStaticChargeDetecting; } private set { if (_isStaticChargeDetecting != value) { _isStaticChargeDetecting = value; OnPropertyChanged("IsStaticChargeDetecting"); } } }
        public bool IsStaticChargeNotOk
        { get { return _isStaticChargeNotOk; } private set { if (_isStaticChargeNotOk != value) { _isStaticChargeNotOk = value; OnPropertyChanged("IsStaticChargeNotOk"); } } }
        public bool IsStaticChargeOk
        { get { return _isStaticChargeOk; } private set { if (_isStaticChargeOk != value) { _isStaticChargeOk = value; OnPropertyChanged("IsStaticChargeOk"); } } }
        public bool HasStaticChargeDetectionFailed
        { get { return _hasStaticChargeDetectionFailed; } private set { if (_hasStaticChargeDetectionFailed != value) { _hasStaticChargeDetectionFailed = value; OnPropertyChanged("HasStaticChargeDetectionFailed"); } } }
        #endregion
        #region EventHandling
        /// <summary>
        /// Handles both CurrentTaskChanged and CurrentTasksPropertyChanged.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs args)
        {
            UpdateInfoValueSettings();
        }

        /// <summary>
        /// The indicator refresh is handed to the worker instead of running on the thread that
        /// raised the event.
        /// </summary>
        private void GwpIconStatusOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // ignore all events coming from icon status if already disposed
            if (IsDisposed)
            {
                return;
            }
            WorkerDispatcher.DispatchToWorker(UpdateQualityIndicators);
        }
        #endregion
        #region Updaters
        /// <summary>
        /// Runs on the UI thread while holding ServiceLock.Instance. With no current task, nothing
        /// changes. In LabX state the first operand is false, so the info weight shows only when
        /// the loadcell's InfoUnit differs from its DisplayUnit, whatever the terminal type.
        /// Outside LabX state it shows only on a non-XSR terminal whose task has the info value
        /// enabled. Example: non-XSR, not LabX, IsInfoValueEnabled true gives true. The same task
        /// on an XSR terminal gives false.
        /// </summary>
        private void UpdateInfoValueSettings()
        {
            ExecuteOnUiThread(() =>
                                  {
                                      using (new LockScope(ServiceLock.Instance))
                                      {
                                          IWeighingTask weighingTask = _weighingTaskApplicationFacade.CurrentTask;
                                          if (weighingTask != null)
                                          {
                                              bool showInfoWeight = ((!TypeDataSettings.IsXsrTerminal && (!_isInLabXState && weighingTask.IsInfoValueEnabled)
                                                                      )  ||
                                                                      (_isInLabXState && (_loadcell.InfoUnit != _loadcell.DisplayUnit))) ? true : false;

                                              ShowInfoWeight = showInfoWeight;
                                              // Set on every run, so the XSR layout flag follows
                                              // TypeDataSettings whenever the task or units
                                              // change.
                                              IsSmallDisplay = TypeDataSettings.IsXsrTerminal;
                                              if (showInfoWeight)
                                              {
                                                  // The current task supplies the info value provider
                                                  // only when the info weight is visible.
                                                  SetInfoValueProvider(weighingTask.GetInfoValueProvider);
                                              }
                                              else
                                              {
                                                  // When the info weight is hidden, a new
                                                  // DefaultInfoValueProvider is installed instead of
                                                  // the task's provider.
                                                  SetInfoValueProvider(new DefaultInfoValueProvider());
                                              }
                                          }
                                      }
                                  });
        }

        /// <summary>
        /// Copies the icon status flags into bound properties. The IsActive guard drops refreshes
        /// that the worker runs after deactivation.
        /// </summary>
        private void UpdateQualityIndicators()
        {
            // don't ever update properties if viewmodel not active
            if (!IsActive)
            {
                return;
            }

            IsGwpBalanceInvalid = _gwpIconStatus.IsBalanceInvalid;
            IsGwpWeightInvalid = _gwpIconStatus.IsWeightInvalid;
            IsGwpWeightPotentiallyValid = _gwpIconStatus.IsWeightPotentiallyValid;
            IsGwpStatusShown = _gwpIconStatus.IsShown;

            // min weigh status is shown when the GWP feature is inactive
            IsMinWeighStatusShown = !_gwpIconStatus.IsEnabled;
        }
        #endregion
        #endregion

        private void OnDisplayPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The new text is read from the display that raised the event, not from the _display
            // field.
            UpdataDisplayMessage(((IDisplay)sender).DisplayText);
        }

        private void LoadcellOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only unit changes matter here, since InfoUnit and DisplayUnit feed the LabX
            // visibility rule.
            if (args.IsPropertyNotified("DisplayUnit", "InfoUnit"))
            {
                UpdateInfoValueSettings();
            }
        }

        /// <summary>
        /// When called off the GUI thread, it posts itself to the GUI worker with the same text and
        /// returns. A null or empty text hides the message. IsDisplayMessageShown is set before
        /// DisplayMessage, so the InfoState notification raised by the DisplayMessage setter
        /// already sees the new visibility.
        /// </summary>
        private void UpdataDisplayMessage(string displayText)
        {
            // update weighing screen must be done in the ui thread
            if (!this.GuiWorker.CheckAccess())
            {
                this.GuiWorker.DoTask(() => UpdataDisplayMessage(displayText));
                return;
            }

            IsDisplayMessageShown = !string.IsNullOrEmpty(displayText);
            DisplayMessage = displayText;
        }

        /// <summary>
        /// Re-posts itself to the GUI worker when called from another thread. Under the lock, a
        /// null service means ReleaseResources has run, so the event is ignored.
        /// </summary>
        private void OnStaticChargeEnvironmentStateChanged(object sender, EventArgs e)
        {
            // update weighing screen must be done in the ui thread
            if (!this.GuiWorker.CheckAccess())
            {
                this.GuiWorker.DoTask(() => OnStaticChargeEnvironmentStateChanged(sender, e));
                return;
            }

            lock (_lockObj)
            {
                if (_staticChargeAvoidanceGuiService == null)
                {
                    return;
                }
                UpdateStaticChargeAvoidanceProperties();
            }
        }

        private void UpdateStaticChargeAvoidanceProperties()
        {
            // Removing sets both discharging flags. RemovingOnlyInternal sets only internal, and
            // RemovingOnlyExternal sets only external. At most one of the four remaining flags is
            // true for any state; states not listed here leave all six false.
            StaticChargeEnvironmentState state = _staticChargeAvoidanceGuiService.StaticChargeEnvironmentState;
            // Example: Removing sets both discharging flags and leaves the other four false; Ok
            // sets only IsStaticChargeOk.
            IsDischargingExternal = state == StaticChargeEnvironmentState.Removing
                || state == StaticChargeEnvironmentState.RemovingOnlyExternal;
            IsDischargingInternal = state == StaticChargeEnvironmentState.Removing
                || state == StaticChargeEnvironmentState.RemovingOnlyInternal;
            IsStaticChargeDetecting = state == StaticChargeEnvironmentState.Detecting;
            IsStaticChargeNotOk = state == StaticChargeEnvironmentState.NotOk;
            IsStaticChargeOk = state == StaticChargeEnvironmentState.Ok;
            HasStaticChargeDetectionFailed = state == StaticChargeEnvironmentState.DetectionFailed;
        }

        /// <summary>
        /// Releases subscriptions only on the first managed dispose. The base Dispose is called in
        /// every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Raising InfoState here refreshes the layout state, which depends on
        /// IsDisplayMessageShown. UpdataDisplayMessage sets that flag together with this text.
        /// </summary>
        public string DisplayMessage
        {
            get { return _displayMessage; }
            set
            {
                if (_displayMessage != value)
                {
                    _displayMessage = value;
                    OnPropertyChanged("DisplayMessage");
                    OnPropertyChanged("InfoState");
                }
            }
        }

        /// <summary>
        /// Only InfoState is notified here; this property's own name is not raised.
        /// </summary>
        public bool ShowInfoWeight
        {
            get { return _showInfoWeight; }
            set
            {
                if (_showInfoWeight != value)
                {
                    _showInfoWeight = value;
                    OnPropertyChanged("InfoState");
                }
            }
        }

        /// <summary>
        /// Written by UpdateInfoValueSettings from TypeDataSettings.IsXsrTerminal and notifies only
        /// InfoState.
        /// </summary>
        public bool IsSmallDisplay
        {
            get { return _isSmallDisplay; }
            set
            {
                if (_isSmallDisplay != value)
                {
                    _isSmallDisplay = value;
                    OnPropertyChanged("InfoState");
                }
            }
        }

        /// <summary>
        /// XSR terminals ignore the info weight and only distinguish message or no message.
        /// Elsewhere the info-weight layouts need both ShowInfoWeight and not _hideInfoWeight.
        /// Example: non-XSR, ShowInfoWeight true, _hideInfoWeight false, with a message shown gives
        /// "XprWithInfoWeightWithDisplayMessage". The same case with _hideInfoWeight true gives
        /// "XprNoInfoWeightWithDisplayMessage".
        /// </summary>
        public string InfoState
        {
            get
            {
                if (TypeDataSettings.IsXsrTerminal)
                {
                    if (!IsDisplayMessageShown)
                    {
                        return "XsrNoDisplayMessage";
                    }
                    return "XsrWithDisplayMessage";
                }
                else if (ShowInfoWeight && !_hideInfoWeight)
                {
                    if (!IsDisplayMessageShown)
                    {
                        return "XprWithInfoWeightNoDisplayMessage";
                    }
                    return "XprWithInfoWeightWithDisplayMessage";
                }
                else
                {
                    if (IsDisplayMessageShown)
                    {
                        return "XprNoInfoWeightWithDisplayMessage";
                    }
                    return "XprNoInfoWeightNoDisplayMessage";
                }
            }
        }
        
        /// <summary>
        /// A plain auto-property that raises no change notification; IsWeightNotAvailable reads it.
        /// </summary>
        public bool IsLarsConnected { get; set; }
    
        /// <summary>
        /// True when IsLarsConnected is set or the weighing service reports IsSecretWeightEnabled,
        /// and false only when both are false.
        /// </summary>
        protected override bool IsWeightNotAvailable
        {
            get
            {
                bool isWeightNotAvailable = IsLarsConnected ||
                                            _weighingService.IsSecretWeightEnabled;
                return isWeightNotAvailable;
            }
        }

    }
}
