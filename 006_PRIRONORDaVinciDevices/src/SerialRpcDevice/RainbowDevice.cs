using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Threading;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using Stateless;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    ///     Handles the connection and communication towards a Rainbow or similar type of device,
    ///     which is connected with a serial (COM) port and can be communicated with via the SICS protocol.
    ///     This implementation handles connection procedures and detects reconnection states of the device.
    /// </summary>
    public class RainbowDevice : IRainbowDevice, ISicsPort, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof (RainbowDevice));

        /// <summary>
        /// Started and Connecting are superstates only. The machine rests in their substates.
        /// </summary>
        private enum InternalState
        {
            Initial,
            Started,
            Connecting,
            ConnectingFast,
            ConnectingSlow,
            ConnectingBootMonitorFast,
            ConnectingBootMonitorSlow,
            ConfiguringApplication,
            ReconnectingApplication,
            QueryingSoftwareVersion,
            Application,
            ConfiguringBootMonitor,
            ReconnectingBootMonitor,
            BootMonitor,
            EnablingXpCommands,
            RequestingBootMonitorStart,
            Error
        }

        private enum Trigger
        {
            Init,
            Reset,
            Restart,
            RestartNotification,
            SoftwareIdReceived,
            SoftwareVersionReceived,
            ComConfigurationChanged,
            StartBootMonitor,
            BootMonitorStarted,
            BootMonitorStartError,
            BootMonitorBaudRateChanged,
            XpCommandsEnabled,
            XpCommandsEnableError,
            ConnectingFastTimeout,
            ConnectingSlowTimeout,
            ConnectingBootMonitorFastTimeout,
            ConnectingBootMonitorSlowTimeout,
            ConfiguringApplicationTimeout,
            ReconnectingApplicationTimeout,
            ConfiguringBootMonitorTimeout,
            ReconnectingBootMonitorTimeout,
            QueryingSoftwareVersionTimeout,
            EnablingXpCommandsTimeout,
            RequestingBootMonitorStartTimeout
        }

        private const int BaudRateFast = 115200;
        private const int BaudRateSlow = 9600;
        private const string CommandSoftwareRestart = "XP0400";
        private const string CommandStartBootMonitor = "XP3100";
        private const string CommandBootMonitorBaudRate = "XP3104";
        private const string CommandComParameters = "COM";
        private const string CommandQuerySoftwareId = "I5";
        private const string CommandQuerySoftwareVersion = "I3";
        private const string CommandRestartNotification = "I4";
        private const string CommandEnableXpCommands = "XP0000";
        private const string CommandArgSuccess = "A";
        private const string CommandArgError = "E";
        private const string CommandArgEnableXpCommands = "4712";
        /// <summary>
        /// Retry limits count re-entries, so 3 means four attempts per state.
        /// </summary>
        private const short MaxReconnectionRetryCount = 3;
        private const short MaxConnectionRetryCount = 3;
        private const short ExpectedStartBootMonitorSuccessCount = 1;

        /// <summary>
        /// All timeouts are in milliseconds.
        /// </summary>
        private const int EnableCommandsTimeout = 500;
        private const int ApplicationReconnectionTimeout = 200;
        private const int BootMonitorReconnectionTimeout = 200;
        private const int QueryingSoftwareVersionTimeout = 500;
        private const int WriteTimeout = 2000;

        /// <summary>
        /// Read once at type initialization. Raising the log level to debug at runtime does not
        /// enable the per-command debug log.
        /// </summary>
        private static readonly bool DebugLoggerActive = Logger.IsDebugEnabled;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _connectingFastTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _connectingSlowTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _connectingBootMonitorSlowTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _connectingBootMonitorFastTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _configuringApplicationTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _configuringBootMonitorTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _reconnectingApplicationTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _reconnectingBootMonitorTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _requestingBootMonitorStartTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _enablingXpCommandsTimeoutTimer;

        // ReSharper disable once InconsistentNaming
        private readonly Timer _queryingSoftwareVersionTimeoutTimer;
        private readonly ISerialPort _serialPort;
        private readonly ISicsPort _sicsPort;

        /// <summary>
        /// Defaults to 500 ms. The value is read when ConfiguringApplication or
        /// ConfiguringBootMonitor is entered, so a change applies from the next entry.
        /// </summary>
        private volatile int _configurationTimeout = EnableCommandsTimeout;

        // Use worker for dispatching events in stateful context (command handling is not in this context).
        private WorkerStateMachine<InternalState, Trigger> _stateMachine;

        private volatile RainbowDeviceState _erroneousState;
        private bool _handleRestartNotifications;

        private volatile int _applicationConnectionTimeout = ApplicationReconnectionTimeout;
        private StateMachine<InternalState, Trigger>.TriggerWithParameters<string>
            _triggerSoftwareIdSuccess;

        private StateMachine<InternalState, Trigger>.TriggerWithParameters<string>
            _triggerSoftwareVersionSuccess;

        private short _retryCount;

        private short _successCount;

        private volatile bool _disposed;

        // Internal state is accessible by worker and system thread.
        // Used for decisions in system thread, but this usage is not transactional.
        // Small window for inconsistencies. 
        private volatile InternalState _internalState;
        private volatile RainbowDeviceState _state;

        private volatile bool _exposedSicsPortOpen;
        private volatile int _startBootMonitorTimeout = BootMonitorReconnectionTimeout;
        private volatile string _softwareId;
        private volatile string _softwareVersion;
        private volatile byte _deviceComInterface;

        /// <summary>
        /// Constructs a Rainbow device with a com port set with the com port name.
        /// </summary>
        /// <param name="serialPortName"> Com port name to use, e.g. COM1 </param>
        /// <param name="worker"> Worker for state machine </param>
        public RainbowDevice(String serialPortName, IWorker worker)
            : this(new SystemSerialPort(new SerialPort(serialPortName)), worker)
        {
        }

        /// <summary>
        /// Constructs a Rainbow device with the given serial port.
        /// Uses a <see cref="SerialSicsPort"/> created with the given serialport to communicate with the
        /// device.
        /// </summary>
        /// <param name="serialPort"> Serial port to use for communication </param>
        /// <param name="worker"> Worker for state machine </param>
        public RainbowDevice(ISerialPort serialPort, IWorker worker)
            : this(serialPort, new SerialSicsPort(serialPort), worker)
        {
        }

        /// <summary>
        /// Constructs a Rainbow device with the given serial port and SICS port.
        /// Connection procedures are managed via the SICS protocol via the SICS port,
        /// and other serial communications are carried out via the serial port.
        /// The given worker is used to managed connection procedures regarding the device via a state machine.
        /// The handling of the state machine regarding these need to be carried out in a stateful context,
        /// e.g. in the context of an UI thread. 
        /// </summary>
        /// <param name="serialPort"> Serial port to use for communication </param>
        /// <param name="sicsPort"> Sics port used to connect regarding Rainbow device </param>
        /// <param name="worker"> Worker for state machine </param>
        public RainbowDevice(ISerialPort serialPort, ISicsPort sicsPort, IWorker worker)
            : this()
        {
            if (serialPort == null)
            {
                throw new ArgumentNullException("serialPort");
            }
            if (sicsPort == null)
            {
                throw new ArgumentNullException("sicsPort");
            }
            if (worker == null)
            {
                throw new ArgumentNullException("worker");
            }
            _serialPort = serialPort;
            _sicsPort = sicsPort;
            InitializePorts();
            CreateStateMachine(worker);
        }

        /// <summary>
        /// The timers are created here, before _stateMachine exists. That is harmless only because
        /// they stay unarmed until a state's entry action calls Change.
        /// </summary>
        private RainbowDevice()
        {
            // Init timers
            _connectingFastTimeoutTimer = CreateTimeoutTimer(Trigger.ConnectingFastTimeout);
            _connectingSlowTimeoutTimer = CreateTimeoutTimer(Trigger.ConnectingSlowTimeout);
            _connectingBootMonitorFastTimeoutTimer = CreateTimeoutTimer(Trigger.ConnectingBootMonitorFastTimeout);
            _connectingBootMonitorSlowTimeoutTimer = CreateTimeoutTimer(Trigger.ConnectingBootMonitorSlowTimeout);
            _configuringApplicationTimeoutTimer =
                CreateTimeoutTimer(Trigger.ConfiguringApplicationTimeout);
            _configuringBootMonitorTimeoutTimer =
                CreateTimeoutTimer(Trigger.ConfiguringBootMonitorTimeout);
            _reconnectingApplicationTimeoutTimer =
                CreateTimeoutTimer(Trigger.ReconnectingApplicationTimeout);
            _reconnectingBootMonitorTimeoutTimer = CreateTimeoutTimer(Trigger.ReconnectingBootMonitorTimeout);
            _requestingBootMonitorStartTimeoutTimer =
                CreateTimeoutTimer(Trigger.RequestingBootMonitorStartTimeout);
            _enablingXpCommandsTimeoutTimer = CreateTimeoutTimer(Trigger.EnablingXpCommandsTimeout);
            _queryingSoftwareVersionTimeoutTimer = CreateTimeoutTimer(Trigger.QueryingSoftwareVersionTimeout);
        }

        /// <summary>
        /// XOn/XOff handshake, CR LF line ends and a 2000 ms write timeout apply to every reopen,
        /// because OpenSerialPort changes only the baud rate.
        /// </summary>
        private void InitializePorts()
        {
            _serialPort.Handshake = Handshake.XOnXOff; // Software handshaking, no RTS/CTS
            _serialPort.NewLine = "\r\n"; // SICS Compliant newline
            _serialPort.WriteTimeout = WriteTimeout;
            _sicsPort.CommandReceived += SicsPortOnCommandReceived;
        }

        /// <summary>
        ///     Provides state changes occurring in the device.
        ///     <para>
        ///         Notifies when <see cref="RainbowDeviceState" /> of device has changed, i.e. due to errors. Note: This event
        ///         handler is invoked in the context of the <see cref="IWorker" /> given to the device in the constructor.
        ///     </para>
        /// </summary>
        public event EventHandler<StateChangedEventArgs<RainbowDeviceState>> StateChanged;

        /// <summary>
        ///     Notifies on a SICS command received by this device. Note: This event is invoked on each System.IO-thread after a
        ///     received command, and is not bound into the context of the <see cref="IWorker" /> associated with the device. The
        ///     implementation grabing this event cannot carry out state machine handling directly based on the events invoked,
        ///     but they need to queue them to the state machine's worker.
        /// </summary>
        public event SicsCommandReceivedEventHandler CommandReceived;

        /// <summary>
        ///     State of the device.
        /// </summary>
        public RainbowDeviceState State
        {
            get { return _state; }
        }

        /// <summary>
        ///     Software identifier of the connected device.
        /// </summary>
        public string SoftwareId
        {
            get { return _softwareId; }
        }

        /// <summary>
        ///     Software version, Tdnr and variant information of the connected device.
        /// </summary>
        public string SoftwareVersion
        {
            get { return _softwareVersion; }
        }

        /// <summary>
        ///     Indicates the last device state when the device was in the error state.
        ///     <para> Returns <see cref="RainbowDeviceState.Initial" /> when device is not in the error state. </para>
        /// </summary>
        public RainbowDeviceState ErroneousState
        {
            get { return _erroneousState; }
        }

        /// <summary>
        ///     SICS port used to communicate with the device. Sending of command is only allowed on certain device states. See
        ///     specific methods in this interface.
        /// </summary>
        public ISicsPort SicsPort
        {
            get { return this; }
        }

        /// <summary>
        ///     Gets or sets the application startup and connection timeout.
        ///     <para>
        ///         Defines the maximum time to wait for the application to send its first command after a restart is detected. The
        ///         value is defined in milliseconds. A connection is tried two times, if the first times is out of bounds.
        ///     </para>
        /// </summary>
        public int ApplicationConnectionTimeout
        {
            get { return _applicationConnectionTimeout; }
            set { _applicationConnectionTimeout = value; }
        }

        /// <summary>
        ///     Gets or sets the configure timeout.
        ///     <para>Defines the maximun time to wait for configuration request to complete, in milliseconds.</para>
        /// </summary>
        public int ConfigurationTimeout
        {
            get { return _configurationTimeout; }
            set { _configurationTimeout = value; }
        }

        /// <summary>
        ///     Gets or sets the boot monitor startup timeout.
        ///     <para>
        ///         Defines the maximum time to wait for the boot monitor to to respond to a start boot monitor request. The value
        ///         is defined in milliseconds. A connection is tried two times, if the first times is out of bounds.
        ///     </para>
        /// </summary>
        public int StartBootMonitorTimeout
        {
            get { return _startBootMonitorTimeout; }
            set { _startBootMonitorTimeout = value; }
        }

        /// <summary>
        ///     Gets or sets the device COM interface number.
        ///     <para>Defines the com interface number of the device connected to the other end of the com port.</para>
        /// </summary>
        public byte DeviceComInterface
        {
            get { return _deviceComInterface; }
            set { _deviceComInterface = value; }
        }

        /// <summary>
        ///     Initializes the connection procedures to the device and carries out special boot monitor restart procedure.
        ///     Review the result via the <see cref="StateChanged" /> event when <see cref="State" /> is
        ///     <see cref="RainbowDeviceState.BootMonitor" />.
        /// </summary>
        public void Init()
        {
            _stateMachine.QueueTrigger(Trigger.Init, true);
        }

        /// <summary>
        ///     Starts the boot monitor restart procedure and leaves the device in the boot monitor state.
        ///     Review the result via the <see cref="StateChanged" /> event when <see cref="State" /> is
        ///     <see cref="RainbowDeviceState.BootMonitor" />.
        /// </summary>
        public void StartBootMonitor()
        {
            _stateMachine.QueueTrigger(Trigger.StartBootMonitor, true);
        }

        /// <summary>
        ///     Starts the normal restart procedure (application specific).
        ///     Review the result via the <see cref="StateChanged" /> event when <see cref="State" /> is
        ///     <see cref="RainbowDeviceState.Application" />.
        /// </summary>
        public void Restart()
        {
            _stateMachine.QueueTrigger(Trigger.Restart, true);
        }

        /// <summary>
        ///     Tries to reset the connection procedures to the device. May be used to exit from error state.
        ///     This method also does boot monitor restart procedures.
        /// </summary>
        public void Reset()
        {
            _stateMachine.QueueTrigger(Trigger.Reset, true);
        }

        /// <summary>
        /// Sends the command. Sending only allowed when <see cref="State"/> is <see cref="RainbowDeviceState.Application"/> or
        /// <see cref="RainbowDeviceState.BootMonitor"/>.
        /// Sending of command <see cref="CommandBootMonitorBaudRate"/>, <see cref="CommandComParameters"/>,
        /// and <see cref="CommandRestartNotification"/> is not allowed via this method.
        /// </summary>
        /// <param name="commandName">Command name sent to the device</param>
        /// <param name="commandArgs">Command arguments sent to the device</param>
        /// <exception cref="ArgumentException">For disallowed command names</exception>
        /// <exception cref="ObjectDisposedException">If this method is called after calling <see cref="Dispose()"/></exception>
        /// <exception cref="SpectraOperationFailedException">If this method is tried to use, when sics port is closed.</exception>
        public void SendCommand(string commandName, string commandArgs)
        {
            if (_disposed)
            {
                throw new ObjectDisposedException("Object is disposed, action is no longer valid.");
            }
            // Accessing _exposedSicsPortOpen is not completely safe. Window for broken/corrupt communication.
            if (!_exposedSicsPortOpen)
            {
                throw new SpectraOperationFailedException("Port is closed");
            }

            // These commands belong to the connection procedure, which sends COM and XP3104 itself
            // and treats I4 as a restart notification.
            switch (commandName)
            {
                case CommandBootMonitorBaudRate:
                case CommandComParameters:
                case CommandRestartNotification:
                    throw new ArgumentException("Sending of command not allowed: " + commandName);
            }
            // Unlike TrySendCommand, send failures here reach the caller.
            _sicsPort.SendCommand(commandName, commandArgs);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Events are cleared first so no handler runs during teardown. The state machine is
        /// disposed and the handler unsubscribed before the ports are disposed. Dispose(false)
        /// disposes nothing and only sets the flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    StateChanged = null;
                    CommandReceived = null;
                    _stateMachine.Dispose();
                    _sicsPort.CommandReceived -= SicsPortOnCommandReceived;
                    _sicsPort.Dispose();
                    {
                        try
                        {
                            _serialPort.Dispose();
                        }
                        catch (IOException)
                        {
                            Logger.WarnFormat(CultureInfo.InvariantCulture, "Disposing of serial port failed!");
                        }
                    }
                    _configuringApplicationTimeoutTimer.Dispose();
                    _configuringBootMonitorTimeoutTimer.Dispose();
                    _connectingFastTimeoutTimer.Dispose();
                    _connectingSlowTimeoutTimer.Dispose();
                    _connectingBootMonitorFastTimeoutTimer.Dispose();
                    _connectingBootMonitorSlowTimeoutTimer.Dispose();
                    _reconnectingApplicationTimeoutTimer.Dispose();
                    _reconnectingBootMonitorTimeoutTimer.Dispose();
                    _requestingBootMonitorStartTimeoutTimer.Dispose();
                    _enablingXpCommandsTimeoutTimer.Dispose();
                    _queryingSoftwareVersionTimeoutTimer.Dispose();
                }
                _disposed = true;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Keep state machine definition in one place")]
        private void CreateStateMachine(IWorker worker)
        {
            _stateMachine = new WorkerStateMachine<InternalState, Trigger>(worker, () => _internalState, StateSetter);
            _stateMachine.OnUnhandledTrigger(UnhandledTriggerAction);

            _triggerSoftwareIdSuccess = _stateMachine.SetTriggerParameters<string>(Trigger.SoftwareIdReceived);
            _triggerSoftwareVersionSuccess = _stateMachine.SetTriggerParameters<string>(Trigger.SoftwareVersionReceived);

            // Init is accepted only in Initial. Calling Init again later hits
            // UnhandledTriggerAction and is only logged.
            _stateMachine.Configure(InternalState.Initial)
                .Permit(Trigger.Init, InternalState.ConnectingSlow);

            // Reset and RestartNotification are declared only here. Every substate, Error
            // included, inherits them. Before Init the machine is in Initial, which is not a
            // substate of Started, so a Reset there is only logged as unhandled.
            _stateMachine.Configure(InternalState.Started)
                .Permit(Trigger.Reset, InternalState.ConnectingSlow)
                .Permit(Trigger.RestartNotification, InternalState.ConnectingSlow);
            _stateMachine.Configure(InternalState.Connecting)
                .SubstateOf(InternalState.Started);

            // Fallback order when nothing answers: ConnectingSlow, ConnectingFast,
            // ConnectingBootMonitorSlow, ConnectingBootMonitorFast, then Error. Each step is
            // entered once with _retryCount 0 and re-entered at 1, 2 and 3, which gives four
            // attempts. With the 200 ms defaults, that is about 3.2 s before Error, plus any time
            // spent blocked in writes.
            _stateMachine.Configure(InternalState.ConnectingSlow)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConnectingSlow)
                .OnExit(
                    () => _connectingSlowTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.SoftwareIdReceived, InternalState.ConfiguringApplication)
                .PermitReentryIf(Trigger.ConnectingSlowTimeout,
                    () => _retryCount < MaxConnectionRetryCount)
                .PermitIf(Trigger.ConnectingSlowTimeout, InternalState.ConnectingFast,
                    () => _retryCount >= MaxConnectionRetryCount);

            _stateMachine.Configure(InternalState.ConnectingFast)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConnectingFast)
                .OnExit(
                    () => _connectingFastTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.SoftwareIdReceived, InternalState.QueryingSoftwareVersion)
                .PermitReentryIf(Trigger.ConnectingFastTimeout,
                    () => _retryCount < MaxConnectionRetryCount)
                .PermitIf(Trigger.ConnectingFastTimeout, InternalState.ConnectingBootMonitorSlow,
                    () => _retryCount >= MaxConnectionRetryCount);

            _stateMachine.Configure(InternalState.ConnectingBootMonitorSlow)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConnectingBootMonitorSlow)
                .OnExit(() => _connectingBootMonitorSlowTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.BootMonitorStarted, InternalState.ConfiguringBootMonitor)
                .Permit(Trigger.BootMonitorStartError, InternalState.Error)
                .PermitReentryIf(Trigger.ConnectingBootMonitorSlowTimeout,
                    () => _retryCount < MaxConnectionRetryCount)
                .PermitIf(Trigger.ConnectingBootMonitorSlowTimeout, InternalState.ConnectingBootMonitorFast,
                    () => _retryCount >= MaxConnectionRetryCount);

            _stateMachine.Configure(InternalState.ConnectingBootMonitorFast)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConnectingBootMonitorFast)
                .OnExit(() => _connectingBootMonitorFastTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.BootMonitorStarted, InternalState.BootMonitor)
                .Permit(Trigger.BootMonitorStartError, InternalState.Error)
                .PermitReentryIf(Trigger.ConnectingBootMonitorFastTimeout,
                    () => _retryCount < MaxConnectionRetryCount)
                .PermitIf(Trigger.ConnectingBootMonitorFastTimeout, InternalState.Error,
                    () => _retryCount >= MaxConnectionRetryCount);

            _stateMachine.Configure(InternalState.ConfiguringApplication)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConfiguringApplication)
                .OnExit(transition => _configuringApplicationTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.ComConfigurationChanged, InternalState.ReconnectingApplication)
                .Permit(Trigger.ConfiguringApplicationTimeout, InternalState.Error);

            _stateMachine.Configure(InternalState.ReconnectingApplication)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterReconnectingApplication)
                .OnExit(() => _reconnectingApplicationTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.SoftwareIdReceived, InternalState.QueryingSoftwareVersion)
                .PermitReentryIf(Trigger.ReconnectingApplicationTimeout,
                    () => _retryCount < MaxReconnectionRetryCount)
                .PermitIf(Trigger.ReconnectingApplicationTimeout, InternalState.Error,
                    () => _retryCount >= MaxReconnectionRetryCount);

            _stateMachine.Configure(InternalState.ConfiguringBootMonitor)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterConfiguringBootMonitor)
                .OnExit(() => _configuringBootMonitorTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.BootMonitorBaudRateChanged, InternalState.ReconnectingBootMonitor)
                .Permit(Trigger.ConfiguringBootMonitorTimeout, InternalState.Error);

            _stateMachine.Configure(InternalState.ReconnectingBootMonitor)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterReconnectingBootMonitor)
                .OnExit(() => _reconnectingBootMonitorTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.BootMonitorStarted, InternalState.BootMonitor)
                .PermitReentryIf(Trigger.ReconnectingBootMonitorTimeout,
                    () => _retryCount < MaxReconnectionRetryCount)
                .PermitIf(Trigger.ReconnectingBootMonitorTimeout, InternalState.Error,
                    () => _retryCount >= MaxReconnectionRetryCount);

            _stateMachine.Configure(InternalState.QueryingSoftwareVersion)
                .SubstateOf(InternalState.Connecting)
                .OnEntry(EnterQueryingSoftwareVersion)
                .OnExit(() => _queryingSoftwareVersionTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .OnEntryFrom(_triggerSoftwareIdSuccess, softwareId => _softwareId = softwareId)
                .Permit(Trigger.QueryingSoftwareVersionTimeout, InternalState.Error)
                .Permit(Trigger.SoftwareVersionReceived, InternalState.Application);

            _stateMachine.Configure(InternalState.Application)
                .SubstateOf(InternalState.Started)
                .OnEntry(() => _exposedSicsPortOpen = true)
                .OnEntryFrom(_triggerSoftwareVersionSuccess, SoftwareVersionSuccessToApplication)
                .OnExit(ExitApplication)
                .Permit(Trigger.StartBootMonitor, InternalState.EnablingXpCommands);

            _stateMachine.Configure(InternalState.EnablingXpCommands)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterEnablingXpCommands)
                .OnExit(() => _enablingXpCommandsTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.XpCommandsEnabled, InternalState.RequestingBootMonitorStart)
                .Permit(Trigger.XpCommandsEnableError, InternalState.Application)
                .Permit(Trigger.EnablingXpCommandsTimeout, InternalState.Error);

            // The device must confirm XP3100 twice before this state moves on. The first entry
            // (from XpCommandsEnabled) sets _successCount to 0. The first "XP3100 A" fails the
            // BootMonitor guard (0 < 1), so it re-enters, sends XP3100 again and the OnEntryFrom
            // action raises the count to 1. The second "XP3100 A" then passes the guard (1 >= 1)
            // and leads to BootMonitor.
            _stateMachine.Configure(InternalState.RequestingBootMonitorStart)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterRequestingBootMonitorStart)
                .OnEntryFrom(Trigger.BootMonitorStarted, () => _successCount++)
                .OnExit(() => _requestingBootMonitorStartTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.BootMonitorStartError, InternalState.Application)
                .PermitIf(Trigger.BootMonitorStarted, InternalState.BootMonitor,
                    () => _successCount >= ExpectedStartBootMonitorSuccessCount)
                .PermitReentryIf(Trigger.BootMonitorStarted,
                    () => _successCount < ExpectedStartBootMonitorSuccessCount)
                .PermitReentryIf(Trigger.RequestingBootMonitorStartTimeout,
                    () => _retryCount < MaxConnectionRetryCount)
                .PermitIf(Trigger.RequestingBootMonitorStartTimeout, InternalState.Error,
                    () => _retryCount >= MaxReconnectionRetryCount);

            _stateMachine.Configure(InternalState.BootMonitor)
                .SubstateOf(InternalState.Started)
                .OnEntry(() => _exposedSicsPortOpen = true)
                .OnExit(ExitBootMonitor)
                .Permit(Trigger.Restart, InternalState.ConnectingSlow);

            // Error has no transitions of its own. Only the Reset and RestartNotification
            // inherited from Started leave it.
            _stateMachine.Configure(InternalState.Error)
                .SubstateOf(InternalState.Started)
                .OnEntry(TransitionError)
                .OnExit(ExitError);
        }

        private void SoftwareVersionSuccessToApplication(string softwareVersion)
        {
            _softwareVersion = softwareVersion;
        }

        private void EnterQueryingSoftwareVersion()
        {
            TrySendCommand(CommandQuerySoftwareVersion, string.Empty);
            _queryingSoftwareVersionTimeoutTimer.Change(QueryingSoftwareVersionTimeout, Timeout.Infinite);
        }

        private void UnhandledTriggerAction(InternalState internalState, Trigger trigger)
        {
            Logger.WarnFormat("Unhandled Trigger: currentState={0}, trigger={1}", internalState, trigger);
        }

        /// <summary>
        /// Called by the worker state machine on every internal move. StateChanged fires only when
        /// the mapped external state differs. For example, ConnectingSlow -&gt;
        /// ConfiguringApplication -&gt; ReconnectingApplication -&gt; QueryingSoftwareVersion all
        /// map to Connecting and raise no event.
        /// </summary>
        private void StateSetter(InternalState internalState)
        {
            _internalState = internalState;
            var externalState = ToExternalState(internalState);
            Logger.DebugFormat("State Change: internal={0}, external={1}", internalState, externalState);
            if (externalState != _state)
            {
                _state = externalState;
                // Copy the delegate to a local so an unsubscribe between the null check and the
                // call can't leave a null delegate to invoke.
                var stateChanged = StateChanged;
                if (stateChanged != null)
                {
                    stateChanged(this, new StateChangedEventArgs<RainbowDeviceState>(_state));
                }
            }
        }

        /// <summary>
        /// Records the source as ErroneousState and closes the port. Reset or RestartNotification
        /// later lead to ConnectingSlow, which reopens the port at 9600.
        /// </summary>
        private void TransitionError(StateMachine<InternalState, Trigger>.Transition transition)
        {
            Logger.WarnFormat("Transition to error state: {0}->{1} on port {2}.",
                transition.Source,
                transition.Trigger,
                _serialPort.PortName);
            _erroneousState = ToExternalState(transition.Source);
            if (_serialPort.IsOpen)
            {
                try
                {
                    _serialPort.Close();
                }
                catch (IOException e)
                {
                    Logger.WarnFormat("Could not close COM port. Message: {0}", e.Message);
                }
            }
        }

        private void ExitError()
        {
            _erroneousState = RainbowDeviceState.Initial;
        }

        /// <summary>
        /// Sends only while the port is open and logs send failures instead of throwing. A command
        /// that was not sent gets no reply, so the state's timeout timer produces the retry or the
        /// error.
        /// </summary>
        private void TrySendCommand(string name, string arguments)
        {
            if (_serialPort.IsOpen)
            {
                try
                {
                    _sicsPort.SendCommand(name, arguments);
                }
                catch (TimeoutException)
                {
                    // Just handle timeout exceptions here. Other exceptions are not handled
                    // here e.g. IOException may be thrown when serial port is disconnected.
                    // 
                    // This may happen at least if there is a logic error at state machine, e.g. state machine
                    // invokes internal error and closes the port. If a data received event is received after
                    // that, this logic error to appear. As a solution post the events coming from SicsPort events
                    // to the worker of state machine.
                    // It seems possible to reach IOException, after PN-1709 through this code path.
                    Logger.WarnFormat("Timeout sending command: {0} {1}", name, arguments);
                }
                catch (InvalidOperationException e)
                {
                    Logger.WarnFormat("InvalidOperationException while sending command: {0} {1} {2}", name, arguments,
                        e.Message);
                }
                catch (IOException e)
                {
                    Logger.WarnFormat("IOException while sending command: {0} {1} {2}", name, arguments, e.Message);
                }
                catch (NullReferenceException e)
                {
                    Logger.WarnFormat("NullReferenceException while sending command: {0} {1} {2}", name, arguments,
                        e.Message);
                }
            }
        }

        private void EnterConnectingFast(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            // A re-entry keeps the already open port and its rate. The port is reopened only on
            // first entry, or when an earlier open failed and left it closed.
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateFast);
            }

            TrySendCommand(CommandQuerySoftwareId, string.Empty);
            _connectingFastTimeoutTimer.Change(_applicationConnectionTimeout, Timeout.Infinite);
        }

        private void EnterConnectingSlow(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateSlow);
            }

            TrySendCommand(CommandQuerySoftwareId, string.Empty);
            _connectingSlowTimeoutTimer.Change(_applicationConnectionTimeout, Timeout.Infinite);
        }

        private void EnterConnectingBootMonitorFast(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateFast);
            }

            TrySendCommand(CommandStartBootMonitor, string.Empty);
            _connectingBootMonitorFastTimeoutTimer.Change(_startBootMonitorTimeout, Timeout.Infinite);
        }

        private void EnterConnectingBootMonitorSlow(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateSlow);
            }

            TrySendCommand(CommandStartBootMonitor, string.Empty);
            _connectingBootMonitorSlowTimeoutTimer.Change(_startBootMonitorTimeout, Timeout.Infinite);
        }

        private void EnterConfiguringApplication()
        {
            // For example, DeviceComInterface 2 sends "COM 2 10 3 1". The first value is the
            // configurable interface number; the rest are fixed.
            TrySendCommand(CommandComParameters, String.Format(
                    CultureInfo.InvariantCulture, "{0} 10 3 1", _deviceComInterface)
            );
            _configuringApplicationTimeoutTimer.Change(_configurationTimeout, Timeout.Infinite);
        }

        private void EnterReconnectingApplication(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateFast);
            }

            TrySendCommand(CommandQuerySoftwareId, string.Empty);
            // This wait uses the fixed constant, not the settable ApplicationConnectionTimeout, so
            // that property does not change the reconnect wait after COM reconfiguration.
            _reconnectingApplicationTimeoutTimer.Change(ApplicationReconnectionTimeout, Timeout.Infinite);
        }

        /// <summary>
        /// Leaving Application closes the exposed port, so SendCommand throws while the boot
        /// monitor is being started.
        /// </summary>
        private void ExitApplication(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _exposedSicsPortOpen = false;
            _softwareId = null;
        }

        private void EnterConfiguringBootMonitor()
        {
            // Asks the boot monitor to switch to 115200. ReconnectingBootMonitor then reopens the
            // port at that rate.
            TrySendCommand(CommandBootMonitorBaudRate, BaudRateFast.ToString(CultureInfo.InvariantCulture));
            _configuringBootMonitorTimeoutTimer.Change(_configurationTimeout, Timeout.Infinite);
        }

        private void EnterReconnectingBootMonitor(StateMachine<InternalState, Trigger>.Transition transition)
        {
            StartRetry(transition.IsReentry);
            if (!transition.IsReentry || !_serialPort.IsOpen)
            {
                OpenSerialPort(BaudRateFast);
            }

            TrySendCommand(CommandStartBootMonitor, string.Empty);
            // This wait uses the fixed constant, not StartBootMonitorTimeout, so that property
            // does not change the reconnect wait after the baud rate switch.
            _reconnectingBootMonitorTimeoutTimer.Change(BootMonitorReconnectionTimeout, Timeout.Infinite);
        }

        private void EnterEnablingXpCommands()
        {
            // Unlike the other entry actions, the timer is armed before sending. A write that
            // blocks (up to WriteTimeout, 2000 ms) therefore counts against the 500 ms wait.
            _enablingXpCommandsTimeoutTimer.Change(EnableCommandsTimeout, Timeout.Infinite);
            TrySendCommand(CommandEnableXpCommands, CommandArgEnableXpCommands);
        }

        private void EnterRequestingBootMonitorStart(StateMachine<InternalState, Trigger>.Transition transition)
        {
            if (!transition.IsReentry)
            {
                _successCount = 0;
            }
            StartRetry(transition.IsReentry);
            TrySendCommand(CommandStartBootMonitor, string.Empty);
            _requestingBootMonitorStartTimeoutTimer.Change(_startBootMonitorTimeout, Timeout.Infinite);
        }

        /// <summary>
        /// Exit actions run before the target's entry action. So XP0400 goes out at the current
        /// rate before ConnectingSlow reopens the port at 9600. When the boot monitor is left
        /// because the device announced its own restart (RestartNotification), no restart command
        /// is sent.
        /// </summary>
        private void ExitBootMonitor(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _exposedSicsPortOpen = false;
            if (transition.Trigger != Trigger.RestartNotification)
            {
                TrySendCommand(CommandSoftwareRestart, string.Empty);
            }
        }

        /// <summary>
        /// Started and Connecting are never transition targets, so they would fall to the default
        /// case. Any new InternalState that can be entered must be mapped here, or StateSetter
        /// throws.
        /// </summary>
        private static RainbowDeviceState ToExternalState(InternalState state)
        {
            switch (state)
            {
                case InternalState.Initial:
                    return RainbowDeviceState.Initial;
                case InternalState.Application:
                    return RainbowDeviceState.Application;
                case InternalState.EnablingXpCommands:
                case InternalState.RequestingBootMonitorStart:
                    return RainbowDeviceState.StartingBootMonitor;
                case InternalState.BootMonitor:
                    return RainbowDeviceState.BootMonitor;
                case InternalState.ConnectingFast:
                case InternalState.ConnectingSlow:
                case InternalState.ConnectingBootMonitorFast:
                case InternalState.ConnectingBootMonitorSlow:
                case InternalState.ConfiguringApplication:
                case InternalState.ReconnectingApplication:
                case InternalState.QueryingSoftwareVersion:
                case InternalState.ConfiguringBootMonitor:
                case InternalState.ReconnectingBootMonitor:
                    return RainbowDeviceState.Connecting;
                case InternalState.Error:
                    return RainbowDeviceState.Error;
                default:
                    throw new InvalidOperationException("Internal error, not handling state: " + state);
            }
        }

        /// <summary>
        /// Only IOException is caught. The port then stays closed, the following send is skipped,
        /// and the caller's timeout leads to a re-entry that tries to open again.
        /// </summary>
        private void OpenSerialPort(int baudrate)
        {
            try
            {
                if (_serialPort.IsOpen)
                {
                    _serialPort.Close();
                }
                _serialPort.Baudrate = baudrate;
                _serialPort.Open();
            }
            catch (IOException e)
            {
                Logger.Warn("Could not reopen COM port, waiting for retry.", e);
            }
        }

        /// <summary>
        /// true increments the count, false (first entry into a state) restarts it at 0. Each state
        /// therefore has its own budget rather than one shared across the fallback chain.
        /// </summary>
        private void StartRetry(bool retry)
        {
            if (retry)
            {
                _retryCount++;
            }
            else
            {
                _retryCount = 0;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
            Justification = "Keeping command handling in one place.")]
        private void SicsPortOnCommandReceived(SicsCommand command)
        {
            if (DebugLoggerActive)
            {
                Logger.DebugFormat("SICS command received: {0} {1}", command.CommandName, command.CommandArguments);
            }

            bool argumentsExist = !string.IsNullOrEmpty(command.CommandArguments);

            if (_handleRestartNotifications && CommandRestartNotification == command.CommandName)
            {
                if (argumentsExist && CommandArgSuccess == command.ParseArgumentList()[0])
                {
                    _stateMachine.QueueTrigger(Trigger.RestartNotification);
                    return;
                }
            }

            if (InternalState.Application == _internalState)
            {
                DefaultCommandHandler(command);
                return;
            }

            // Outside Application, replies whose names appear in this switch are consumed as
            // triggers or logged, and never reach CommandReceived. This holds in BootMonitor as
            // well.
            switch (command.CommandName)
            {
                case CommandEnableXpCommands:
                    // The whole argument string must equal "A" or "E". Any other reply is dropped
                    // without a log, and the state's timeout takes over.
                    if (CommandArgSuccess == command.CommandArguments)
                    {
                        _stateMachine.QueueTrigger(Trigger.XpCommandsEnabled);
                    }
                    else if (CommandArgError == command.CommandArguments)
                    {
                        _stateMachine.QueueTrigger(Trigger.XpCommandsEnableError);
                    }
                    break;
                case CommandQuerySoftwareId:
                    var argumentList = command.ParseArgumentList();
                    // A success needs at least two arguments: "A" first, then the software id,
                    // which becomes the trigger's parameter.
                    if (argumentList.Count > 1 && CommandArgSuccess == argumentList[0])
                    {
                        _stateMachine.QueueTrigger(_triggerSoftwareIdSuccess, argumentList[1]);
                    }
                    else
                    {
                        Logger.ErrorFormat("Software Id query failed, received command: {0}", command);
                    }
                    break;
                case CommandQuerySoftwareVersion:
                    HandleQuerySoftwareVersionCommand(command);
                    break;
                case CommandStartBootMonitor:
                    if (CommandArgSuccess == command.CommandArguments)
                    {
                        _stateMachine.QueueTrigger(Trigger.BootMonitorStarted);
                    }
                    else if (CommandArgError == command.CommandArguments)
                    {
                        _stateMachine.QueueTrigger(Trigger.BootMonitorStartError);
                    }
                    else
                    {
                        Logger.ErrorFormat("Starting boot monitor failed, received command: {0}", command);
                    }
                    break;
                case CommandBootMonitorBaudRate:
                    // argumentsExist is checked first, so element [0] is read only for a non-empty
                    // argument string.
                    if (argumentsExist && CommandArgSuccess == command.ParseArgumentList()[0])
                    {
                        _stateMachine.QueueTrigger(Trigger.BootMonitorBaudRateChanged);
                    }
                    else
                    {
                        Logger.ErrorFormat("Changing boot monitor baud rate failed, received command: {0}", command);
                    }
                    break;
                case CommandComParameters:
                    if (argumentsExist && CommandArgSuccess == command.ParseArgumentList()[0])
                    {
                        _stateMachine.QueueTrigger(Trigger.ComConfigurationChanged);
                    }
                    else
                    {
                        Logger.ErrorFormat("Changing COM parameters failed, received command: {0}", command);
                    }
                    break;
                default:
                    if (InternalState.ConnectingBootMonitorSlow == _internalState
                        || InternalState.ConnectingBootMonitorFast == _internalState)
                    {
                        // Any received name that contains "XP3100", for example with extra leading
                        // characters, counts as a boot monitor start when the argument is exactly
                        // "A".
                        if (command.CommandName.Contains(CommandStartBootMonitor) && CommandArgSuccess == command.CommandArguments)
                        {
                            _stateMachine.QueueTrigger(Trigger.BootMonitorStarted);
                        }
                        else
                        {
                            DefaultCommandHandler(command);
                        }
                    }
                    else
                    {
                        DefaultCommandHandler(command);
                    }
                    break;
            }
        }

        /// <summary>
        /// Messages are passed on only while the exposed port is open, that is, in Application or
        /// BootMonitor. Otherwise they are dropped.
        /// </summary>
        private void DefaultCommandHandler(SicsCommand command)
        {
            var sicsCommandReceivedEventHandler = CommandReceived;
            if (_exposedSicsPortOpen)
            {
                sicsCommandReceivedEventHandler?.Invoke(command);
            }
        }

        private void HandleQuerySoftwareVersionCommand(SicsCommand command)
        {
            var argumentList = command.ParseArgumentList();
            if (argumentList.Count > 1 && CommandArgSuccess == argumentList[0])
            {
                var versionAndTdnr = argumentList[1];
                // The second argument must split on single spaces into exactly two parts, and only
                // the first is kept. For example, "V1 X2" stores "V1". "V1" alone or "V1 X2 Y3" is
                // logged and ignored, and the state then times out to Error.
                string[] splittedVersionTdnr = versionAndTdnr.Split(' ');
                if (splittedVersionTdnr.Length == 2)
                {
                    var softwareVersion = splittedVersionTdnr[0];
                    _stateMachine.QueueTrigger(_triggerSoftwareVersionSuccess, softwareVersion);
                }
                else
                {
                    Logger.ErrorFormat("Received unknown version and tdnr string: {0}", versionAndTdnr);
                }
            }
            else
            {
                Logger.ErrorFormat("Software version query failed, received command: {0}", command);
            }
        }

        private Timer CreateTimeoutTimer(Trigger trigger)
        {
            // The callback runs on a thread-pool thread and only queues the trigger to the worker.
            // It reads _stateMachine when it fires, so it relies on CreateStateMachine having run.
            // This Timer constructor starts with no due time; each Enter method arms it with a
            // single shot (period Infinite).
            return new Timer(state => { _stateMachine.QueueTrigger(trigger); });
        }
    }
}
