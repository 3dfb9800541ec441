/*
 * Turns peripheral plug, unplug and update notifications into queued wizard and update UI jobs,
 * and shows the warning boxes used when a device cannot be added. Handlers for the peripheral
 * management service, the UI job queue and the jobs may be called on any thread, so each one
 * re-posts itself to the UI dispatcher and touches the job lists only there. A wizard or update
 * job stays in its list, with its Started and Finished handlers attached, from enqueue until it
 * finishes, is dropped on detach before starting, or is cancelled. The queue's executing job is
 * checked against these lists to derive IsWizardStarted. A status bar entry is also shown while
 * the sample changer reports Initializing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Feeder;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.PeripheralManager;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
using PRIRONOR.DaVinci.Devices.Peripherals;
using PRIRONOR.DaVinci.Gui.GuiServices.OperationController;
using PRIRONOR.DaVinci.Gui.GuiServices.Peripherals;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.View;
using log4net;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Public methods and the IsWizardStarted getter call CheckUiThread and throw
    /// InvalidOperationException off the UI thread; the constructor subscribes to six events, and
    /// Dispose(true) unsubscribes all of them.
    /// </summary>
    public class PeripheralGuiService : IDisposable, IPeripheralGuiService, INotifyPropertyChanged
    {
        /// <summary>
        /// Used only by FormatTranslatedString to log translations that are not valid format
        /// strings.
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PeripheralGuiService));

        private readonly IStatusBarService _statusBarService;
        private readonly ISampleChangerInitializer _sampleChangerInitializer;
        private readonly ILocalization _localization;
        private readonly IDaVinciApplication _daVinciApplication;
        private readonly IUiJobQueue _uiJobQueue;
        private readonly IPeripheralManagementService _peripheralManagementService;
        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IServiceModeController _serviceModeController;
        private readonly IStandbyService _standbyService;
        private readonly ILevelingMonitor _levelingMonitor;
        /// <summary>
        /// Wizard jobs enqueued here and not yet removed; IsNewWizardNecessary and the detach
        /// handler look up jobs in it by serial number.
        /// </summary>
        private readonly List<PeripheralWizardUiJob> _peripheralWizardUiJobs;
        /// <summary>
        /// Update jobs enqueued here and not yet removed; the detach handler looks them up by
        /// DeviceSerialNumber.
        /// </summary>
        private readonly List<PeripheralUpdateUiJob> _peripheralUpdateUiJobs;
        private readonly INavigationRoot _navigationRoot;
        /// <summary>
        /// Passed only to the Bluetooth wizard job.
        /// </summary>
        private readonly IWorker _blockableBusinessWorker;

        private bool _disposed;
        /// <summary>
        /// Cached answer to whether the queue's executing job belongs to either list; only
        /// UiJobQueueOnPropertyChanged writes it, and it raises PropertyChanged when the value
        /// flips.
        /// </summary>
        private volatile bool _isWizardStarted = false;
        /// <summary>
        /// Built once in the constructor and shared by every job this service creates.
        /// </summary>
        private readonly IUiJobDisplayConditions _uiJobDisplayConditions;
        private readonly IPermissionService _permissionService;
        private readonly IOperationControllerGuiService _operationControllerGuiService;
        private readonly ISyncWorker _guiWorker;
        /// <summary>
        /// Guards only the exchange of _sampleChangerInitializationStatusBarId.
        /// </summary>
        private readonly object _lock = new object();
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        /// <summary>
        /// Guid.Empty means no sample changer status bar entry is currently shown.
        /// </summary>
        private Guid _sampleChangerInitializationStatusBarId = Guid.Empty;

        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public PeripheralGuiService(INavigationRoot navigationRoot, IDaVinciApplication daVinciApplication,
            IUiJobQueue uiJobQueue, IPeripheralManagementService peripheralManagementService,
            IMessageBoxGuiService messageBoxGuiService, IServiceModeController serviceModeController,
            IStandbyService standbyService, ILevelingMonitor levelingMonitor, IWorker blockableBusinessWorker, IPermissionService permissionService,
            IOperationControllerGuiService operationControllerGuiService, ISyncWorker guiWorker, IStatusBarService statusBarService,
            ISampleChangerInitializer sampleChangerInitializer, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ILocalization localization)
        {
            // Every dependency except localization goes through ThrowIfNull before it is stored.
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _daVinciApplication = ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _uiJobQueue = ParameterHelper.ThrowIfNull(uiJobQueue, "uiJobQueue");
            _peripheralManagementService = ParameterHelper.ThrowIfNull(peripheralManagementService,
                "peripheralManagementService");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService,
                "messageBoxGuiService");
            _serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
            _standbyService = ParameterHelper.ThrowIfNull(standbyService, "standbyService");
            _levelingMonitor = ParameterHelper.ThrowIfNull(levelingMonitor, "levelingMonitor");
            _blockableBusinessWorker = ParameterHelper.ThrowIfNull(blockableBusinessWorker, "blockableBusinessWorker");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _operationControllerGuiService = ParameterHelper.ThrowIfNull(operationControllerGuiService, "operationControllerGuiService");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            _statusBarService = ParameterHelper.ThrowIfNull(statusBarService, "statusBarService");
            _sampleChangerInitializer = ParameterHelper.ThrowIfNull(sampleChangerInitializer, "sampleChangerInitializer");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _localization = localization;
            _peripheralWizardUiJobs = new List<PeripheralWizardUiJob>();
            _peripheralUpdateUiJobs = new List<PeripheralUpdateUiJob>();
            _uiJobDisplayConditions = new UiJobDisplayConditions(_daVinciApplication, _navigationRoot);
            // Subscriptions come after all fields are assigned, so no handler can see a half-built
            // service.
            _uiJobQueue.PropertyChanged += UiJobQueueOnPropertyChanged;
            _peripheralManagementService.SupportedDeviceInfo += PeripheralManagementServiceOnSupportedDeviceInfo;
            _peripheralManagementService.FtdiDevicePlugged += PeripheralManagementServiceOnFtdiDevicePlugged;
            _peripheralManagementService.DetachedDeviceInfo += PeripheralManagementServiceOnDetachedDeviceInfo;
            _peripheralManagementService.UpdateableDeviceDetected += PeripheralManagementServiceOnUpdateableDeviceDetected;
            _sampleChangerInitializer.InitializationStatusChanged += OnSampleChangerInitializationStatusChanged;
            // Called once here so a sample changer that is already Initializing gets its status
            // bar entry without waiting for the next status change event; this call runs on the
            // constructing thread, not through the dispatcher.
            UpdateSampleChangerInitializationStatusBarVisibility();
        }

        /// <summary>
        /// Creates an update job for a device that can be updated, unless the system is in Setup,
        /// in which case the event is ignored.
        /// </summary>
        private void PeripheralManagementServiceOnUpdateableDeviceDetected(object sender,
            AttachDeviceInfoEventArgs e)
        {
            // Off the UI thread the handler re-posts itself and returns; the posted call runs from
            // the top on the UI thread, so the list and queue work below always happens there.
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => PeripheralManagementServiceOnUpdateableDeviceDetected(sender, e)));
                return;
            }

            if (_daVinciApplication.OperationState == OperationState.Setup)
            {
                return;
            }

            PeripheralUpdateUiJob job = new PeripheralUpdateUiJob(_navigationRoot, _uiJobDisplayConditions,
                e.DeviceSerialNumber, _peripheralManagementService,
                _messageBoxGuiService, _permissionService, _operationControllerGuiService,
                _guiWorker);
            // Handlers and list membership are set before Enqueue so the Started/Finished handlers
            // and UiJobQueueOnPropertyChanged can already find the job once the queue runs it.
            job.Started += UpdateUiJobOnStarted;
            job.Finished += UpdateUiJobOnFinished;
            _peripheralUpdateUiJobs.Add(job);
            _uiJobQueue.Enqueue(job);
        }

        /// <summary>
        /// Finished handler for update jobs; any other sender type raises ArgumentException on the
        /// UI thread.
        /// </summary>
        private void UpdateUiJobOnFinished(object sender, JobFinishedEventArgs e)
        {
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => UpdateUiJobOnFinished(sender, e)));
                return;
            }

            PeripheralUpdateUiJob job = sender as PeripheralUpdateUiJob;
            if (job == null)
            {
                throw new ArgumentException("Sender of type PeripheralUpdateUiJob is expected");
            }

            RemovePeripheralUpdateUiJob(job);
        }

        /// <summary>
        /// Shared by the Finished handler and detach removal: unsubscribes both handlers, drops the
        /// job from the list and disposes it, so the job must not be used afterwards.
        /// </summary>
        private void RemovePeripheralUpdateUiJob(PeripheralUpdateUiJob finishedJob)
        {
            finishedJob.Started -= UpdateUiJobOnStarted;
            finishedJob.Finished -= UpdateUiJobOnFinished;
            _peripheralUpdateUiJobs.Remove(finishedJob);
            finishedJob.Dispose();
        }

        /// <summary>
        /// Update job starts are reported through the same WizardStarted event as wizard job
        /// starts.
        /// </summary>
        private void UpdateUiJobOnStarted(object sender, EventArgs e)
        {
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => UpdateUiJobOnStarted(sender, e)));
                return;
            }

            FireWizardStarted(e);
        }

        /// <summary>
        /// Occurs if a device is plugged.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event args.</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void PeripheralManagementServiceOnSupportedDeviceInfo(object sender,
            SupportedDeviceInfoEventArgs args)
        {
            // Same dispatcher re-post pattern as the other handlers.
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(
                    new Action(() => PeripheralManagementServiceOnSupportedDeviceInfo(sender, args)));
                return;
            }

            // Only devices flagged IsNew can lead to a wizard; known devices are ignored here.
            if (!args.Device.IsNew)
            {
                return;
            }

            // Any device that is not an IUsbPeripheral raises InvalidOperationException on the UI
            // thread.
            IUsbPeripheral device = args.Device as IUsbPeripheral;
            if (device == null)
            {
                throw new InvalidOperationException("USB peripheral is expected");
            }

            IBarcodeScanner barcodeScanner = device as IBarcodeScanner;
            // When a scanner of the models listed in IsGryphon4100SeriesScanner is attached while
            // the first listed wizard job is a Gryphon4100WizardUiJob, the device is handed to
            // that job through Reattached instead of opening a second wizard; only the first
            // element of the list is checked.
            if (IsGryphon4100SeriesScanner(barcodeScanner) && device.IsNew && device.IsAttached)
            {
                Gryphon4100WizardUiJob job = _peripheralWizardUiJobs.FirstOrDefault() as
                    Gryphon4100WizardUiJob;
                if (job != null)
                {
                    job.Reattached(device);
                    return;
                }
            }

            // Besides deciding, IsNewWizardNecessary removes an unstarted wizard when the device
            // is no longer attached and may show one of the cannot-add message boxes.
            if (!IsNewWizardNecessary(device.SerialNumber, device.IsAttached))
            {
                return;
            }

            // Job type is chosen in order: the scanner models first, then feeders, then RFID
            // readers, then a generic wizard for any other device.
            PeripheralWizardUiJob newJob;
            if (IsGryphon4100SeriesScanner(barcodeScanner))
            {
                newJob = new Gryphon4100WizardUiJob(_navigationRoot, device, false,
                    _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            }
            else if (device is IFeeder)
            {
                newJob = new SupportedFeederWizardUiJob(device, _navigationRoot,
                    _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            }
            else if (device is IRfidReaderDevice)
            {
                newJob = new SupportedRfidReaderWizardUiJob(device, _navigationRoot, _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            }
            else
            {
                newJob = new SupportedPeripheralWizardUiJob(device, _navigationRoot, _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            }

            // Checked after the job is built; when popups are not allowed the job is neither added
            // to _peripheralWizardUiJobs nor queued.
            if (AreWizardPopupsNotAllowed())
            {
                return;
            }

            EnqueueUiJob(newJob);
        }

        /// <summary>
        /// A null argument, meaning the device is not a barcode scanner, yields false.
        /// </summary>
        private static bool IsGryphon4100SeriesScanner(IBarcodeScanner barcodeScanner)
        {
            return barcodeScanner != null && 
                   (barcodeScanner.Model == BarcodeScannerModel.GryphonGD4130 ||
                    barcodeScanner.Model == BarcodeScannerModel.GryphonGD4230 ||
                    barcodeScanner.Model == BarcodeScannerModel.GryphonGD4100);
        }

        /// <summary>
        /// Occurs if a device is plugged.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event args.</param>
        private void PeripheralManagementServiceOnFtdiDevicePlugged(object sender,
            FtdiDevicePluggedEventArgs args)
        {
            // Same dispatcher re-post pattern as the other handlers.
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(
                    new Action(() => PeripheralManagementServiceOnFtdiDevicePlugged(sender, args)));
                return;
            }

            // Serial number and attach flag come from the USB change arguments; unlike the
            // supported-device path there is no IsNew check.
            if (!IsNewWizardNecessary(args.UsbDeviceChangedEventArgs.SerialNumber,
                args.UsbDeviceChangedEventArgs.Attached))
            {
                return;
            }

            if (AreWizardPopupsNotAllowed())
            {
                return;
            }

            EnqueueUiJob(new FtdiPeripheralWizardUiJob(args, _navigationRoot, _uiJobDisplayConditions, _weighingTaskApplicationFacade));
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads Setup OR (Run AND LabX mode
        /// enabled); for example Run with LabXModeEnabled false returns false, so popups are
        /// allowed.
        /// </summary>
        private bool AreWizardPopupsNotAllowed()
        {
            return _daVinciApplication.OperationState == OperationState.Setup ||
                   _daVinciApplication.OperationState == OperationState.Run &&
                   SystemSettings.Communication.LabXModeEnabled;
        }

        /// <summary>
        /// Occurs if a device is detached.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="args">The event args.</param>
        private void PeripheralManagementServiceOnDetachedDeviceInfo(object sender,
            DetachDeviceInfoEventArgs args)
        {
            // Same dispatcher re-post pattern as the other handlers.
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(
                    new Action(() => PeripheralManagementServiceOnDetachedDeviceInfo(sender, args)));
                return;
            }

            // Wizard jobs are searched first; when one matches the serial, update jobs with the
            // same serial are not checked for this event.
            PeripheralWizardUiJob existingJob = _peripheralWizardUiJobs.FirstOrDefault(
                j => j.PeripheralSerialNumber == args.DeviceSerialNumber);
            if (existingJob != null)
            {
                // Only a wizard that has not started is removed; a started one is left to its
                // Finished handler.
                RemoveUnstartedPeripheralWizardUiJob(existingJob);
                return;
            }

            PeripheralUpdateUiJob existingUpdateJob = _peripheralUpdateUiJobs.FirstOrDefault(
                job => job.DeviceSerialNumber == args.DeviceSerialNumber);
            if (existingUpdateJob != null)
            {
                RemoveUnstartedPeripheralUpdateUiJob(existingUpdateJob);
            }
        }

        /// <summary>
        /// Unlike wizard removal, which checks IsStarted, this keeps a job the queue is currently
        /// executing; that job is removed later by UpdateUiJobOnFinished.
        /// </summary>
        private void RemoveUnstartedPeripheralUpdateUiJob(
            PeripheralUpdateUiJob existingUpdateJob)
        {
            if (existingUpdateJob != null && _uiJobQueue.ExecutingJob != existingUpdateJob)
            {
                _uiJobQueue.Dequeue(existingUpdateJob);
                RemovePeripheralUpdateUiJob(existingUpdateJob);
            }
        }

        /// <summary>
        /// Returns true only when the device is attached, no wizard exists for its serial, and
        /// every system gate below passes; for a detached device it removes any unstarted wizard
        /// and returns false.
        /// </summary>
        private bool IsNewWizardNecessary(string serialNumber, bool isAttached)
        {
            PeripheralWizardUiJob existingJob = _peripheralWizardUiJobs.FirstOrDefault(
                j => j.PeripheralSerialNumber == serialNumber);
            if (!isAttached)
            {
                return RemoveUnstartedPeripheralWizardUiJob(existingJob);
            }

            if (existingJob != null)
            {
                return false;
            }

            // Silent refusals come first, then the blocked, service mode and permission checks in
            // that order, so at most one message box is shown per call.
            var systemState = _daVinciApplication.OperationState;
            // We don't want to show to open wizards in critical and dependency critical state
            // We also don't want to open wizard if the standby or leveling is started
            if (systemState.IsHardwareErrorState() || _standbyService.IsStandbyActive ||
                !_levelingMonitor.MethodOrTestExecutionAllowed)
            {
                return false;
            }

            if (_daVinciApplication.BlockState != BlockState.Unblocked)
            {
                ShowBalanceBlockedMessageBox(null);
                return false;
            }

            if (_serviceModeController.IsServiceActive)
            {
                ShowServiceModeMessageBox(null);
                return false;
            }

            // With user management on, a GUI user lacking Writer permission gets the no-permission
            // box; a null user passes this check.
            if (SystemSettings.Security.UserManagementEnabled)
            {
                IUser user = _daVinciApplication.GuiUser;
                if (user != null && !user.IsOperationAllowed(Operation.Writer))
                {
                    ShowNoPermissionMessageBox(null);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Always returns false, which is what IsNewWizardNecessary returns for a detached device.
        /// </summary>
        private bool RemoveUnstartedPeripheralWizardUiJob(PeripheralWizardUiJob existingJob)
        {
            if (existingJob != null && !existingJob.IsStarted)
            {
                _uiJobQueue.Dequeue(existingJob);
                RemovePeripheralWizardUiJob(existingJob);
            }

            return false;
        }

        /// <summary>
        /// Cancels all wizards that are running in the GUI.
        /// The uiJobQueue needs to be emptied before, because otherwise the current job
        /// would immediately start the next job.
        /// </summary>
        public void CancelWizards()
        {
            // Only wizard jobs are cancelled; update jobs in _peripheralUpdateUiJobs are not
            // touched.
            CheckUiThread();
            List<PeripheralWizardUiJob> removedWizards = new List<PeripheralWizardUiJob>();
            foreach (PeripheralWizardUiJob job in _peripheralWizardUiJobs.ToArray())
            {
                // Each job is dequeued and its handlers removed, so its Finished event no longer
                // reaches PeripheralWizardUiJobOnFinished and the list entry is dropped here
                // instead.
                _uiJobQueue.Dequeue(job);
                job.Started -= PeripheralWizardUiJobOnStarted;
                job.Finished -= PeripheralWizardUiJobOnFinished;
                removedWizards.Add(job);
            }

            // Every listed job was added to removedWizards, so the list ends empty.
            _peripheralWizardUiJobs.RemoveAll(removedWizards.Contains);
        }

        /// <summary>
        /// Wizard job starts are forwarded as WizardStarted on the UI thread.
        /// </summary>
        private void PeripheralWizardUiJobOnStarted(object sender, EventArgs e)
        {
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => PeripheralWizardUiJobOnStarted(sender, e)));
                return;
            }

            FireWizardStarted(e);
        }

        /// <summary>
        /// Recomputes the wizard flag on any queue property change, whichever property changed.
        /// </summary>
        private void UiJobQueueOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => UiJobQueueOnPropertyChanged(sender, args)));
                return;
            }

            var wizardJob = _uiJobQueue.ExecutingJob as PeripheralWizardUiJob;
            // A job executed by the queue but not created by this service does not count as a
            // started wizard.
            bool isWizardStarted = wizardJob != null && _peripheralWizardUiJobs.Contains(wizardJob);
            if (!isWizardStarted)
            {
                var updateJob = _uiJobQueue.ExecutingJob as PeripheralUpdateUiJob;
                isWizardStarted = updateJob != null && _peripheralUpdateUiJobs.Contains(updateJob);
            }

            // PropertyChanged is raised only on a real flip; for example false to true raises it
            // once, and later queue changes with the same executing job do not.
            bool changed = _isWizardStarted != isWizardStarted;
            _isWizardStarted = isWizardStarted;
            if (changed)
            {
                FirePropertyChanged("IsWizardStarted");
            }
        }

        /// <summary>
        /// Raised on the UI thread when a wizard job or an update job starts.
        /// </summary>
        public event EventHandler WizardStarted;

        /// <summary>
        /// Explicit backing delegate for the PropertyChanged event accessors below.
        /// </summary>
        private PropertyChangedEventHandler _propertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            // Copying to a local keeps the delegate from becoming null between the check and the
            // call if a handler is removed meanwhile.
            PropertyChangedEventHandler handler = _propertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        private void FireWizardStarted(EventArgs e)
        {
            EventHandler handler = WizardStarted;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Unlike the plug handlers, this path runs no IsNewWizardNecessary or popup checks before
        /// enqueueing.
        /// </summary>
        public void StartBluetoothPeripheralWizard()
        {
            CheckUiThread();

            var job = new BluetoothPeripheralWizardUiJob(_navigationRoot, _blockableBusinessWorker,
                _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            EnqueueUiJob(job);
        }

        /// <summary>
        /// Returns the cached value kept by UiJobQueueOnPropertyChanged; throws when read off the
        /// UI thread.
        /// </summary>
        public bool IsWizardStarted
        {
            get
            {
                CheckUiThread();
                return _isWizardStarted;
            }
        }

        /// <summary>
        /// Starts the scanner wizard with no device and true where the plug path passes false; a
        /// later plug of a matching scanner is passed to it through Reattached if it is the first
        /// listed wizard.
        /// </summary>
        public void StartGryphonGD4130Wizard()
        {
            CheckUiThread();

            Gryphon4100WizardUiJob job = new Gryphon4100WizardUiJob(_navigationRoot, null,
                true, _uiJobDisplayConditions, _weighingTaskApplicationFacade);
            EnqueueUiJob(job);
        }

        /// <summary>
        /// All the Show...MessageBox methods funnel into ShowCannotAddDeviceMessageBox, so they
        /// share one title and a single Close button.
        /// </summary>
        public void ShowNoPermissionMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardNoPermissionMessageBoxMessage}"));
        }

        public void ShowServiceModeMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardServiceModeMessageBoxMessage}"));
        }

        public void ShowDeviceInErrorStateMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardDeviceInErrorStateMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows the "Balance Blocked" message.
        /// </summary>
        public void ShowBalanceBlockedMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardBalanceBlockedMessageBoxMessage}"));
        }

        /// <summary>
        /// Arguments go through Translate here, whereas the version and not-supported messages are
        /// formatted with FormatTranslatedString.
        /// </summary>
        public void ShowAnotherActiveDeviceConnectedMessageBox(Action closeAction, string deviceName, PeripheralType peripheralType)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate(
                    "{PeripheralWizardOnlyOneDeviceAllowedMessageBoxMessage}", deviceName,
                    ValueTranslator.TranslateEnum(peripheralType)));
        }

        /// <summary>
        /// Note that closeAction comes last here, unlike most of the other message box methods.
        /// </summary>
        public void ShowDeviceVersionNotSupportedMessageBox(string version, string supportedVersions,
            Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                FormatTranslatedString(
                    CultureInfo.InvariantCulture,
                    _localization.Translate("{PeripheralWizardDeviceVersionNotSupportedMessageBoxMessage}"), version,
                    supportedVersions));
        }

        /// <summary>
        /// Shows the device not supported message box.
        /// </summary>
        /// <param name="deviceTypeName">The friendly name of the device.</param>
        /// <param name="closeAction">The close action.</param>
        public void ShowDeviceNotSupportedMessageBox(string deviceTypeName, Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                FormatTranslatedString(
                    CultureInfo.InvariantCulture,
                    _localization.Translate("{PeripheralWizardDeviceNotSupportedMessageBoxMessage}"),
                    deviceTypeName));
        }

        /// <summary>
        /// Shows message box in cases where automatic feeder is not supported for connected instrument version.
        /// </summary>
        /// <param name="closeAction">Close action.</param>
        public void ShowAutomaticFeederNotSupportedMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardAutomaticFeederNotSupportedMessageBoxMessage}"));
        }

        /// <summary>
        /// Shows message box that informs that RFID Reader is not supported for connected instrument version.
        /// </summary>
        /// <param name="closeAction">Close action.</param>
        public void ShowRfidReaderNotSupportedForXsrMessageBox(Action closeAction)
        {
            CheckUiThread();
            ShowCannotAddDeviceMessageBox(closeAction,
                _localization.Translate("{PeripheralWizardRfidReaderNotSupportedForXSRMessageBoxMessage}"));
        }

        /// <summary>
        /// Formats a translated string.
        /// </summary>
        /// <param name="formatProvider">An IFormatProvider that supplies locale-specific formatting information.</param>
        /// <param name="translatedText">The translated text, may contain a format string.</param>
        /// <param name="parameters">Parameters used in the format string.</param>
        /// <returns>If the translated text could not be used as a format string, the translated text is returned.</returns>
        private static string FormatTranslatedString(IFormatProvider formatProvider, string translatedText,
            params object[] parameters)
        {
            // If the translation cannot take the arguments, for example it contains {2} but only
            // two parameters are passed, string.Format throws FormatException and the unformatted
            // text is logged and returned.
            try
            {
                return string.Format(formatProvider, translatedText, parameters);
            }
            catch (FormatException)
            {
                Logger.WarnFormat("Translated text has invalid format: Text='{0}'", translatedText);
                return translatedText;
            }
        }

        /// <summary>
        /// Every cannot-add message uses the same translated title.
        /// </summary>
        private void ShowCannotAddDeviceMessageBox(Action closeAction, string message)
        {
            ShowCriticalExtraSmallMessageBox(
                closeAction,
                _localization.Translate("{PeripheralWizardCannotAddDeviceMessageBoxTitle}"),
                message);
        }

        private void ShowCriticalExtraSmallMessageBox(Action closeAction, string title, string message)
        {
            // Shows a warning box with a single Close action; the callback runs closeAction only
            // when it is not null.
            _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Warning,
                null,
                new[] { Workaction.Close },
                message, workaction =>
                {
                    if (closeAction != null)
                    {
                        closeAction();
                    }
                });
        }

        /// <summary>
        /// Enqueues a UI job.
        /// </summary>
        /// <param name="job">The AddPeripheralWizardUiJob.</param>
        private void EnqueueUiJob(PeripheralWizardUiJob job)
        {
            // The job is listed and subscribed before Enqueue so its Started and Finished events
            // are handled as soon as the queue runs it.
            _peripheralWizardUiJobs.Add(job);
            job.Started += PeripheralWizardUiJobOnStarted;
            job.Finished += PeripheralWizardUiJobOnFinished;
            _uiJobQueue.Enqueue(job);
        }

        /// <summary>
        /// Occurs if peripheral wizard UI job is finished.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The <see cref="JobFinishedEventArgs"/> instance containing the event data.</param>
        private void PeripheralWizardUiJobOnFinished(object sender, JobFinishedEventArgs e)
        {
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => PeripheralWizardUiJobOnFinished(sender, e)));
                return;
            }

            PeripheralWizardUiJob job = sender as PeripheralWizardUiJob;
            if (job == null)
            {
                throw new ArgumentException("Sender of type AddPeripheralWizardUiJob is expected");
            }

            // An error termination shows the device-in-error box before the job is removed; other
            // termination reasons just remove it.
            if (e.JobTerminationReason == JobTerminationReason.Error)
            {
                ShowDeviceInErrorStateMessageBox(null);
            }

            RemovePeripheralWizardUiJob(job);
        }

        /// <summary>
        /// Removes peripheral wizard UI job.
        /// </summary>
        /// <param name="job">The AddPeripheralWizardUiJob.</param>
        private void RemovePeripheralWizardUiJob(PeripheralWizardUiJob job)
        {
            // Unsubscribe, remove and dispose in the same order as for update jobs; the job must
            // not be used afterwards.
            job.Started -= PeripheralWizardUiJobOnStarted;
            job.Finished -= PeripheralWizardUiJobOnFinished;
            _peripheralWizardUiJobs.Remove(job);
            job.Dispose();
        }

        /// <summary>
        /// Method handles sample changer initialization status changed event.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">The <see cref="EventArgs"/> instance containing the event data.</param>
        private void OnSampleChangerInitializationStatusChanged(object sender, EventArgs args)
        {
            // Same dispatcher re-post pattern as the other handlers.
            Dispatcher uiDispatcher = Application.Current.Dispatcher;
            if (!uiDispatcher.CheckAccess())
            {
                uiDispatcher.BeginInvoke(new Action(() => OnSampleChangerInitializationStatusChanged(sender, args)));
                return;
            }

            UpdateSampleChangerInitializationStatusBarVisibility();
        }
        
        private void UpdateSampleChangerInitializationStatusBarVisibility()
        {
            // In this place we want to hide sample changer initialization status bar,
            // if the sample changer is initialized or has breakdown
            Guid newSampleChangerInitializationStatusBarId = Guid.Empty;

            if (_sampleChangerInitializer.InitializationStatus ==
                SampleChangerInitializationStatus.Initializing)
            {
                string message = _localization.Translate("{GlobalStatusBarMessageInitializingSampleChanger}");

                // There is not enough space in status bar when sample changer is initializing, thus only "Progress"
                // mode with appropriate message but without progress.
                newSampleChangerInitializationStatusBarId = _statusBarService.ShowProgress(StatusBarMode.Progress,
                    message);
            }

            Guid oldSampleChangerInitializationStatusBarId;
            // The constructor call is not dispatched and may run on another thread than the
            // dispatched handler calls, so the id exchange is locked.
            lock (_lock)
            {
                oldSampleChangerInitializationStatusBarId = _sampleChangerInitializationStatusBarId;
                _sampleChangerInitializationStatusBarId = newSampleChangerInitializationStatusBarId;
            }

            // Hide old status bar only after new one has been shown. (Optimization - avoid glitch.)
            if (oldSampleChangerInitializationStatusBarId != Guid.Empty)
            {
                _statusBarService.Hide(oldSampleChangerInitializationStatusBarId);
            }
        }

        /// <summary>
        /// Ensures the calling thread is the right one.
        /// </summary>
        /// <exception cref="InvalidOperationException">Gui thread is required.</exception>
        private static void CheckUiThread()
        {
            // Throws InvalidOperationException when the caller is not on the UI dispatcher's
            // thread.
            if (!Application.Current.Dispatcher.CheckAccess())
            {
                throw new InvalidOperationException("PeripheralGuiService must only be accessed on UI thread");
            }
        }

        #region IDisposable

        /// <summary>
        /// Standard dispose pattern: managed cleanup runs once, and finalization is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the disposing branch does work; a second call finds _disposed set and does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _uiJobQueue.PropertyChanged -= UiJobQueueOnPropertyChanged;

                    // Event unsubscription mirrors the constructor's subscriptions.
                    if (_peripheralManagementService != null)
                    {
                        _peripheralManagementService.SupportedDeviceInfo -= PeripheralManagementServiceOnSupportedDeviceInfo;
                        _peripheralManagementService.FtdiDevicePlugged -= PeripheralManagementServiceOnFtdiDevicePlugged;
                        _peripheralManagementService.DetachedDeviceInfo -= PeripheralManagementServiceOnDetachedDeviceInfo;
                        _peripheralManagementService.UpdateableDeviceDetected -= PeripheralManagementServiceOnUpdateableDeviceDetected;
                    }

                    if (_sampleChangerInitializer != null)
                    {
                        _sampleChangerInitializer.InitializationStatusChanged -= OnSampleChangerInitializationStatusChanged;
                    }

                    // Walks backwards so removing the current element does not shift indices still
                    // to be visited; each wizard is dequeued, unsubscribed, removed and disposed.
                    for (int i = _peripheralWizardUiJobs.Count - 1; i >= 0; i--)
                    {
                        PeripheralWizardUiJob job = _peripheralWizardUiJobs.ElementAt(i);
                        _uiJobQueue.Dequeue(job);
                        job.Started -= PeripheralWizardUiJobOnStarted;
                        job.Finished -= PeripheralWizardUiJobOnFinished;
                        _peripheralWizardUiJobs.Remove(job);
                        job.Dispose();
                    }

                    // Clear after the loop leaves the list empty whatever the loop removed.
                    _peripheralWizardUiJobs.Clear();
                }
            }

            // Set in every path, so later calls skip cleanup.
            _disposed = true;
        }

        #endregion IDisposable
    }
}
