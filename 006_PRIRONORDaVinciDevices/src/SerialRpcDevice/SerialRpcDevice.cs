/*
 * Drives a device reached over a serial port through a Stateless state machine that connects the
 * IRainbowDevice, opens an RPC channel over its SICS port, checks the serial device's software,
 * discovers further RPC nodes, and can download software to the serial device or to each outdated
 * node. Public calls, IRainbowDevice and RPC channel events, software updater events, SICS replies
 * and one-shot timers all become Trigger values. QueueTrigger posts these to the worker, which
 * fires them under _lock; Disconnect alone fires directly. Entry and exit actions start work on
 * the worker and report results back as further triggers, sharing progress through _retryCounter,
 * _deviceCounter, _initializingDevices and _outdatedDevices. StateSetter maps each internal state
 * onto the coarser SerialRpcDeviceState and raises StateChanged when that value changes. Init must
 * come first, because Initial permits only the Init trigger.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Node;
using PRIRONOR.Spectra.MtRpc.NodeManager;
using PRIRONOR.Spectra.MtSics.Core;
using Stateless;

namespace PRIRONOR.DaVinci.Devices.SerialRpcDevice
{
    /// <summary>
    /// Represents a serial RPC device. Serial RPC devices are usually accessed using a 9 pin RS232 port.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class SerialRpcDevice : ISerialRpcDevice
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(SerialRpcDevice));
        /// <summary>
        /// Read once when the type is loaded, so turning on debug logging later does not enable the
        /// per-command logging in SicsPortOnCommandReceived.
        /// </summary>
        private static readonly bool DebugLoggerActive = Logger.IsDebugEnabled;

        /// <summary>
        /// Per-node record used while devices are initialized. The channel and proxy come from the
        /// node list, the other properties are filled in by the software check, download and
        /// verification steps, and ToDevice turns the record into an IRpcDevice once Running is
        /// reached.
        /// </summary>
        private class InternalDevice
        {
            public InternalDevice(sbyte deviceChannel, INodeProxy nodeProxy)
            {
                DeviceChannel = deviceChannel;
                NodeProxy = nodeProxy;
            }

            public INodeProxy NodeProxy { get; private set; }

            /// <summary>
            /// Low byte of the node list entry, read as signed: 0x05 gives 5 and 0xFF gives -1. Its
            /// invariant-culture text is the ROUTE argument when this node's channel is opened.
            /// </summary>
            public sbyte DeviceChannel { get; private set; }

            /// <summary>
            /// The software info against which the device is checked.
            /// </summary>
            public DeviceSoftwareInfo DeviceSoftwareInfo { get; set; }

            /// <summary>
            /// Set by CheckDeviceSoftware and overwritten by ExitVerifyingDeviceSoftware. The
            /// ClosingDeviceChannel guards read it to choose between reconnecting and going to
            /// Running.
            /// </summary>
            public SoftwareStatus SoftwareStatus { get; set; }

            /// <summary>
            /// Filled by the software check and replaced by the node information read during
            /// verification; it is passed on to the IRpcDevice by ToDevice.
            /// </summary>
            public NodeInformation NodeInformation { get; set; }

            /// <summary>
            /// Used only for log and debug text; culture-invariant so the output does not depend on
            /// the machine's locale.
            /// </summary>
            public override string ToString()
            {
                return string.Format(CultureInfo.InvariantCulture,
                    "DeviceSoftwareInfo: {0}, SoftwareUpToDate: {1}, DeviceChannel: {2}",
                    DeviceSoftwareInfo,
                    SoftwareStatus,
                    DeviceChannel);
            }
        }

        /// <summary>
        /// SICS port handed to users of SerialRpcDevice. Sends go through the shared SicsRpcPort
        /// only while Running, and received commands reach CommandReceived only through
        /// TriggerCommandReceived, which SicsPortOnCommandReceived calls only while Running.
        /// </summary>
        private class ExposedSicsPort : ISicsPort
        {
            private readonly SerialRpcDevice _serialRpcDevice;

            public ExposedSicsPort(SerialRpcDevice serialRpcDevice)
            {
                _serialRpcDevice = serialRpcDevice;
            }

            public void TriggerCommandReceived(SicsCommand command)
            {
                // With no subscribers the forwarded command is dropped.
                if (CommandReceived != null)
                {
                    CommandReceived(command);
                }
            }

            public void SendCommand(string commandName, string commandArgs)
            {
                // Checks the owner's external state, so a send throws SpectraException while
                // connecting, downloading, in Error or in Disconnected.
                if (_serialRpcDevice._state != SerialRpcDeviceState.Running)
                {
                    throw new SpectraException("Port closed, not in running state");
                }

                _serialRpcDevice._rpcPort.SendCommand(commandName, commandArgs);
            }

            public event SicsCommandReceivedEventHandler CommandReceived;

            /// <summary>
            /// Releases nothing itself; the underlying SicsRpcPort and IRainbowDevice are disposed
            /// by SerialRpcDevice.Dispose.
            /// </summary>
            public void Dispose()
            {
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Started is the parent of Connecting, InitializingRpc, CheckingSoftware,
        /// InitializingDevices, Running, DownloadingSoftware and Error. InitializingDevices is the
        /// parent of the states from QueryingDeviceList to ClosingDeviceChannel. Initial,
        /// StartingBootMonitor and Disconnected have no parent, so the Reset and Disconnect
        /// transitions permitted on Started do not apply to them.
        /// </summary>
        private enum InternalState
        {
            /// <summary>Composite state for the entire device initialization process.</summary>
            Started,
            /// <summary>
            /// Left only through Init, so ExitInitial, which initializes the IRainbowDevice, runs
            /// once.
            /// </summary>
            Initial,
            /// <summary>Composite state for connecting and communicating with the device hardware.</summary>
            Connecting,
            /// <summary>
            /// Reads the serial device's node information on the worker and compares it with the
            /// software package.
            /// </summary>
            CheckingSoftware,
            /// <summary>Composite state for initializing the RPC channel to an existing serial device.</summary>
            InitializingRpc,
            /// <summary>Composite state for initializing RPC devices.</summary>
            InitializingDevices,
            /// <summary>
            /// The node list comes from the node manager; every node id above TerminalNodeId
            /// becomes an InternalDevice.
            /// </summary>
            QueryingDeviceList,
            CheckingDeviceSoftware,
            /// <summary>
            /// The states from here to ClosingDeviceChannel repeat once for each entry in
            /// _outdatedDevices, with _deviceCounter selecting the current entry.
            /// </summary>
            OpeningDeviceChannel,
            EnablingDeviceXpCommands,
            StartingDeviceBootMonitor,
            DownloadingDeviceSoftware,
            VerifyingDeviceSoftware,
            ClosingDeviceChannel,
            /// <summary>
            /// The only state in which SICS traffic is forwarded to ExposedSicsPort users.
            /// </summary>
            Running,
            /// <summary>
            /// Asks the IRainbowDevice to enter its boot monitor before the serial device's own
            /// software is downloaded.
            /// </summary>
            StartingBootMonitor,
            DownloadingSoftware,
            /// <summary>
            /// Has no transitions of its own; only the Reset and Disconnect inherited from Started
            /// leave it.
            /// </summary>
            Error,
            /// <summary>
            /// Terminal: no transitions are configured, and entering it closes the RPC port.
            /// </summary>
            Disconnected,
        }

        /// <summary>
        /// Init, Reset, Restart and Disconnect come from the public methods; Application,
        /// BootMonitor and the RainbowDevice triggers come from IRainbowDevice state changes; the
        /// RpcChannel triggers come from the RPC channel; the SoftwareUpdater triggers come from
        /// the updater; DeviceChannelChanged, DeviceXpCommandsEnabled and DeviceBootMonitorStarted
        /// come from SICS replies; the Timeout triggers come from the timers; the rest come from
        /// worker tasks.
        /// </summary>
        private enum Trigger
        {
            Init,
            ErrorGettingNodeInformation,
            Reset,
            Restart,
            Disconnect,
            DeviceListReceived,
            DeviceSoftwareChecked,
            DeviceChannelChanged,
            DeviceXpCommandsEnabled,
            DeviceBootMonitorStarted,
            DeviceSoftwareVerified,
            DeviceSoftwareVerificationFailed,
            TimeoutOpeningDeviceChannel,
            TimeoutClosingDeviceChannel,
            TimeoutEnablingDeviceXpCommands,
            TimeoutStartingDeviceBootMonitor,
            RainbowDeviceStartingBootMonitor,
            RainbowDeviceConnecting,
            RainbowDeviceError,
            Application,
            BootMonitor,
            SoftwareCheckedOk,
            SoftwareCheckedWrong,
            RpcChannelClosed,
            RpcChannelError,
            RpcChannelOpen,
            SoftwareUpdaterDone,
            SoftwareUpdaterError,
            ErrorQueryingDeviceList,
        }

        #region Constants
        /// <summary>
        /// Node id this side uses on the RPC channel. Node ids above it in the node list are
        /// treated as internal devices.
        /// </summary>
        public const byte TerminalNodeId = 2;
        /// <summary>
        /// Node id of the serial device itself, which also serves as the node manager queried for
        /// the node list.
        /// </summary>
        public const byte SerialDeviceNodeId = 1;

        /// <summary>
        /// Sent with a device channel as argument to open a route to that node, and with
        /// CommandArgResetDeviceChannel to close it again.
        /// </summary>
        private const string CommandDeviceChannel = "ROUTE";
        private const string CommandEnableXpCommands = "XP0000";
        private const string CommandRestart = "XP0400";
        private const string CommandStartBootMonitor = "XP3100";
        /// <summary>
        /// Reply argument that SicsPortOnCommandReceived treats as success for the three commands
        /// it watches. Replies with any other argument are ignored, and the state's timeout timer
        /// decides what happens next.
        /// </summary>
        private const string CommandArgSuccess = "A";
        private const string CommandArgEnableXpCommands = "4712";

        /// <summary>
        /// If the device can't be initialized, try restarting it several times before giving up.
        /// </summary>
        private const int ConnectionRetries = 4;

        /// <summary>
        /// Timeouts while closing the route, enabling XP commands or starting the device boot
        /// monitor re-enter the state while _retryCounter is below this. Entry sets the counter to
        /// 0, re-entries raise it to 1 and 2, and the third timeout moves on, so at most three
        /// sends are made.
        /// </summary>
        private const int MtSicsCommandRetries = 2;
        /// <summary>
        /// Allows two more node-information reads after the first in CheckDeviceSoftware
        /// (remainingRetries 2, 1, 0) and two re-entries of VerifyingDeviceSoftware, so three
        /// attempts in each case.
        /// </summary>
        private const int DeviceRpcRetries = 2;
        /// <summary>
        /// Passed unchanged to the RpcChannel as its heartbeat tolerance.
        /// </summary>
        private const int HeartbeatTolerance = 6;
        /// <summary>
        /// Download re-entries on SoftwareUpdaterError are allowed while the counter is 0 or 1, so
        /// three download attempts are made before the state gives up.
        /// </summary>
        private const int SoftwareDownloadRetries = 2;
        /// <summary>
        /// Route argument sent by EnterClosingDeviceChannel to close the current device channel.
        /// </summary>
        private const string CommandArgResetDeviceChannel = "-1";
        #endregion Constants

        #region Fields
        /// <summary>
        /// Serializes every _stateMachine.Fire, from worker tasks queued by QueueTrigger and from
        /// Disconnect, so that transitions never overlap.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Filled by the node list task, read by index in CheckingDeviceSoftware, and cleared
        /// whenever InitializingDevices is left.
        /// </summary>
        private readonly List<InternalDevice> _initializingDevices = new List<InternalDevice>();
        /// <summary>
        /// The subset of _initializingDevices that needs software. It holds the same InternalDevice
        /// objects, so status changes made here are also seen in _initializingDevices.
        /// </summary>
        private readonly List<InternalDevice> _outdatedDevices = new List<InternalDevice>();
        private readonly IRpcDispatcher _rpcDispatcher;
        private readonly IRpcChannel _rpcChannel;
        private readonly SicsRpcPort _rpcPort;
        private readonly ISicsPort _sicsPort;
        private readonly IRainbowDevice _rainbowDevice;
        private readonly IEnumerable<DeviceSoftwareInfo> _softwareInfos;
        private readonly ExposedSicsPort _exposedSicsPort;
        private readonly IWorker _worker;
        private readonly INodeManagerProxy _nodeManagerProxy;
        private readonly Timer _openingDeviceChannelTimeoutTimer;
        private readonly Timer _closingDeviceChannelTimeoutTimer;
        private readonly Timer _enablingDeviceXpCommandsTimeoutTimer;
        private readonly Timer _startingDeviceBootMonitorTimeoutTimer;
        /// <summary>
        /// Backing field for the Stateless accessor; only StateSetter writes it.
        /// </summary>
        private volatile InternalState _internalState = InternalState.Initial;
        /// <summary>
        /// A new instance is created on each download entry, including retries, and disposed in the
        /// matching exit action.
        /// </summary>
        private ISoftwareUpdater _softwareUpdater;
        private StateMachine<InternalState, Trigger> _stateMachine;
        /// <summary>
        /// Only Update lets the guards choose download states. Ignore marks the serial device
        /// Ignored instead of comparing versions; any other value checks versions but never
        /// downloads.
        /// </summary>
        private volatile SoftwareUpdateStrategy _downloadSoftware = SoftwareUpdateStrategy.DoNotUpdate;
        private volatile SerialRpcDeviceState _state;
        /// <summary>
        /// Written only on entry to Error, from the state being left, and never cleared by the code
        /// shown.
        /// </summary>
        private volatile SerialRpcDeviceState _erroneousState;
        private volatile bool _disposed;
        /// <summary>
        /// Indexes _initializingDevices in CheckingDeviceSoftware and _outdatedDevices in the
        /// download states. Each first entry resets it to 0, and each further entry or re-entry
        /// advances it.
        /// </summary>
        private int _deviceCounter;
        private volatile IRpcDevice _device;
        /// <summary>
        /// The first three timeouts arm the one-shot timers through Timer.Change and are therefore
        /// in milliseconds. Every value is read when a state is entered, so a change applies to the
        /// next command.
        /// </summary>
        private volatile int _serialDeviceSicsCommandTimeout = 500;
        private volatile int _routeSicsCommandOpenTimeout = 3000;
        private volatile int _deviceSicsCommandTimeout = 1000;
        private volatile int _rpcCallTimeout = 1000;
        /// <summary>
        /// Shared by every retrying state. It is reset to 0 on a normal entry and incremented on
        /// re-entry, and the guards read it before the entry action runs.
        /// </summary>
        private int _retryCounter;
        /// <summary>
        /// Written by the verification task and read by ExitVerifyingDeviceSoftware for its failure
        /// log, then set back to null.
        /// </summary>
        private NodeInformation _verificationNodeInformation;
        /// <summary>
        /// Replaced as a whole rather than changed in place; readers copy the reference before
        /// using it.
        /// </summary>
        private volatile List<IRpcDevice> _internalDevices = new List<IRpcDevice>();
        /// <summary>
        /// Owned here only during CheckingSoftware. On success it passes to _device, otherwise it
        /// is disposed, and in both cases the field is set to null.
        /// </summary>
        private INodeProxy _serialDeviceNodeProxy;
        private DeviceSoftwareInfo _serialDeviceSoftwareInfo;
        private NodeInformation _serialDeviceNodeInformation;
        private volatile SoftwareStatus _serialDeviceSoftwareStatus;
        private readonly bool _dlcHeartbeatEnabled;
        #endregion Fields

        /// <summary>
        /// Wraps the named System.IO.Ports.SerialPort in a SystemSerialPort and a RainbowDevice
        /// driven by worker, then delegates to the protected constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Infos", Justification = "Class is called info")]
        public SerialRpcDevice(string serialPortName, IEnumerable<DeviceSoftwareInfo> deviceSoftwareInfos, IWorker worker, IWorker rpcWorker, bool dlcHeartbeatEnabled)
            : this(new RainbowDevice(new SystemSerialPort(new System.IO.Ports.SerialPort(serialPortName)), worker), deviceSoftwareInfos, worker, rpcWorker, dlcHeartbeatEnabled)
        {
        }

        /// <summary>
        /// Builds a RainbowDevice over the given port and delegates to the protected constructor.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Infos", Justification = "Class is called info")]
        public SerialRpcDevice(ISerialPort serialPort, IEnumerable<DeviceSoftwareInfo> deviceSoftwareInfos, IWorker worker, IWorker rpcWorker, bool dlcHeartbeatEnabled)
            : this(new RainbowDevice(serialPort, worker), deviceSoftwareInfos, worker, rpcWorker, dlcHeartbeatEnabled)
        {
        }

        /// <exception cref="SpectraException" />
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors", Justification = "Only used for testing to not mess up the constructor.")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Infos", Justification = "Class is called info")]
        protected SerialRpcDevice(IRainbowDevice rainbowDevice, IEnumerable<DeviceSoftwareInfo> deviceSoftwareInfos, IWorker worker, IWorker rpcWorker, bool dlcHeartbeatEnabled)
        {
            // worker runs the state machine and its tasks, while rpcWorker is handed only to the
            // RPC channel.
            ParameterHelper.ThrowIfNull(rpcWorker, "rpcWorker");
            ParameterHelper.ThrowIfNull(worker, "worker");

            _dlcHeartbeatEnabled = dlcHeartbeatEnabled;

            // The list copy enumerates the caller's sequence once, so later SingleOrDefault
            // lookups and updater Start calls all see the same items.
            _softwareInfos = new List<DeviceSoftwareInfo>(ParameterHelper.ThrowIfNull(deviceSoftwareInfos, "deviceSoftwareInfos"));

            // Setup rainbow device
            _rainbowDevice = rainbowDevice;
            // Event handlers only queue triggers, so they never run state machine actions on the
            // raising thread.
            _rainbowDevice.StateChanged += RainbowDeviceOnStateChanged;
            _worker = worker;
            _sicsPort = rainbowDevice.SicsPort;
            // The RPC port layers over the same SicsPort that each SoftwareUpdater later uses;
            // every received SICS command is delivered to SicsPortOnCommandReceived.
            _rpcPort = new SicsRpcPort(rainbowDevice.SicsPort);
            _rpcPort.CommandReceived += SicsPortOnCommandReceived;
            // This side joins the channel as TerminalNodeId (2).
            _rpcChannel = CreateRpcChannel(_rpcPort, TerminalNodeId, rpcWorker, HeartbeatTolerance);
            _rpcChannel.StateChanged += RpcChannelOnStateChanged;
            // The dispatcher is shared by the node manager proxy and every node proxy that
            // CreateNodeProxy creates later.
            _rpcDispatcher = new RpcDispatcher(_rpcChannel);
            _exposedSicsPort = new ExposedSicsPort(this);
            _nodeManagerProxy = CreateNodeManagerProxy();

            // The machine is configured before the timers exist, and the timers start disarmed, so
            // no timeout can fire during construction.
            CreateStateMachine();

            _openingDeviceChannelTimeoutTimer = CreateTimeoutTimer(Trigger.TimeoutOpeningDeviceChannel);
            _closingDeviceChannelTimeoutTimer = CreateTimeoutTimer(Trigger.TimeoutClosingDeviceChannel);
            _enablingDeviceXpCommandsTimeoutTimer = CreateTimeoutTimer(Trigger.TimeoutEnablingDeviceXpCommands);
            _startingDeviceBootMonitorTimeoutTimer = CreateTimeoutTimer(Trigger.TimeoutStartingDeviceBootMonitor);
        }

        /// <summary>
        /// Overridable factory, called from the base constructor before a derived constructor body
        /// runs, so overrides must not rely on derived-class fields.
        /// </summary>
        protected virtual IRpcChannel CreateRpcChannel(SicsRpcPort rpcPort, byte nodeId, IWorker worker, int heartbeatTolerance)
        {
            return new RpcChannel(rpcPort, nodeId, worker, heartbeatTolerance);
        }

        /// <summary>
        /// Each updater talks over the raw SICS port, not the RPC port.
        /// </summary>
        protected virtual ISoftwareUpdater CreateSoftwareUpdater()
        {
            return new SoftwareUpdater(_sicsPort, _worker);
        }

        /// <summary>
        /// Targets SerialDeviceNodeId through the shared dispatcher. EnterQueryingDeviceList uses
        /// it to read the node list.
        /// </summary>
        protected virtual INodeManagerProxy CreateNodeManagerProxy()
        {
            return new NodeManagerProxy(SerialDeviceNodeId, _rpcDispatcher);
        }

        protected virtual INodeProxy CreateNodeProxy(byte targetNodeId)
        {
            return new NodeProxy(targetNodeId, _rpcDispatcher);
        }

        /// <exception cref="SpectraException" />
        protected virtual IRpcDevice CreateDevice(byte nodeId, INodeProxy nodeProxy, DeviceSoftwareInfo deviceSoftwareInfo, SoftwareStatus softwareStatus, NodeInformation nodeInformation)
        {
            // When no package entry is known, the type stays Unknown instead of being looked up.
            var deviceType = deviceSoftwareInfo != null
                ? DeviceTypes.FromHardwareId(deviceSoftwareInfo.HardwareId)
                : DeviceType.Unknown;
            return new Device(nodeId, nodeProxy, deviceType, deviceSoftwareInfo, softwareStatus, nodeInformation);
        }

        public event EventHandler<StateChangedEventArgs<SerialRpcDeviceState>> StateChanged;
        public event EventHandler<SoftwareDownloadProgressEventArgs> SoftwareDownloadProgress;

        /// <summary>
        /// Null until CheckingSoftware succeeds or the boot-monitor path stores an Outdated device;
        /// EnterConnecting clears it again.
        /// </summary>
        public IRpcDevice Device
        {
            get
            {
                CheckNotDisposed();
                return _device;
            }
        }

        public IList<IRpcDevice> InternalDevices
        {
            get
            {
                CheckNotDisposed();
                return new List<IRpcDevice>(_internalDevices); // Don't publish the backing store
            }
        }

        /// <summary>
        /// Read by the guards at the moment a trigger fires, so changing it during initialization
        /// changes the next decision.
        /// </summary>
        public SoftwareUpdateStrategy DownloadSoftware
        {
            get
            {
                CheckNotDisposed();
                return _downloadSoftware;
            }
            set
            {
                CheckNotDisposed();
                _downloadSoftware = value;
            }
        }

        public SerialRpcDeviceState State
        {
            get
            {
                CheckNotDisposed();
                return _state;
            }
        }

        /// <summary>
        /// Keeps the external state that was active when Error was entered, such as
        /// DownloadingDeviceSoftware after a route timeout.
        /// </summary>
        public SerialRpcDeviceState ErroneousState
        {
            get
            {
                CheckNotDisposed();
                return _erroneousState;
            }
        }

        /// <summary>
        /// The disposed flag is checked both before queuing and again under the lock, because
        /// Dispose can run between queuing and execution. Triggers the current state does not
        /// permit go to UnhandledTriggerAction.
        /// </summary>
        private void QueueTrigger(Trigger trigger)
        {
            if (!_disposed)
            {
                _worker.DoTask(() =>
                {
                    lock (_lock)
                    {
                        if (!_disposed)
                        {
                            _stateMachine.Fire(trigger);
                        }
                        else
                        {
                            Logger.Debug("Disposed, ignoring queued trigger: " + trigger);
                        }
                    }
                });
            }
            else
            {
                Logger.Debug("Disposed, ignoring trigger: " + trigger);
            }
        }

        /// <summary>
        /// Queued; only Initial permits Init, so later calls are just logged.
        /// </summary>
        public void Init()
        {
            QueueTrigger(Trigger.Init);
        }

        /// <summary>
        /// Permitted in every state under Started. It leads to Connecting, whose entry from Reset
        /// also resets the IRainbowDevice.
        /// </summary>
        public void Reset()
        {
            QueueTrigger(Trigger.Reset);
        }

        /// <summary>
        /// Permitted only in Running. ExitRunning stops the heartbeat, restarts the device and
        /// resets the IRainbowDevice before Connecting is entered.
        /// </summary>
        public void Restart()
        {
            QueueTrigger(Trigger.Restart);
        }

        /// <summary>
        /// Fires on the caller's thread under the lock, so the move to Disconnected, including exit
        /// actions such as ExitRunning, is finished when the call returns.
        /// </summary>
        public void Disconnect()
        {
            lock (_lock)
            {
                if (!_disposed)
                {
                    _stateMachine.Fire(Trigger.Disconnect);
                }
                else
                {
                    Logger.Debug("Disposed, ignoring queued trigger: " + Trigger.Disconnect);
                }
            }
        }

        /// <summary>
        /// Lasts only until the next entry into InitializingRpc, which sets the heartbeat back to
        /// the constructor's dlcHeartbeatEnabled value.
        /// </summary>
        public void DisableHeartbeat()
        {
            _rpcChannel.HeartbeatActive = false;
        }

        public ISicsPort SicsPort
        {
            get
            {
                CheckNotDisposed();
                return _exposedSicsPort;
            }
        }

        public IRpcDispatcher RpcDispatcher
        {
            get
            {
                CheckNotDisposed();
                return _rpcDispatcher;
            }
        }

        public bool Disabled { get; set; }

        /// <summary>
        /// Both fields are copied once, so the result is built from one snapshot. With a device
        /// that is UpToDate, the fold stays UpToDate only while every internal device is UpToDate;
        /// statuses [UpToDate, Ignored] give Outdated, and an empty list gives UpToDate. Otherwise
        /// the device's own status is returned, or Unknown when there is no device.
        /// </summary>
        public SoftwareStatus AllSoftwareStatus
        {
            get
            {
                var device = _device;
                var internalDevices = _internalDevices;

                if (device != null && device.SoftwareStatus == SoftwareStatus.UpToDate)
                {
                    // After Dispose the list field is null.
                    if (internalDevices == null)
                    {
                        //// Internal device might be initializing
                        return SoftwareStatus.Unknown;
                    }

                    return internalDevices.Aggregate(
                        SoftwareStatus.UpToDate,
                        (current, internalDevice) => current == SoftwareStatus.UpToDate
                            ? internalDevice.SoftwareStatus == SoftwareStatus.UpToDate
                                ? SoftwareStatus.UpToDate
                                : SoftwareStatus.Outdated
                            : current);
                }
                else if (device == null)
                {
                    return SoftwareStatus.Unknown;
                }
                else
                {
                    return device.SoftwareStatus;
                }
            }
        }

        /// <summary>
        /// Reports outdated internal devices only when the main device is UpToDate; in every other
        /// case it returns false.
        /// </summary>
        public bool HasSubDevicesWithOutdatedSoftwareStatus
        {
            get
            {
                var device = _device;
                var internalDevices = _internalDevices;

                if (device != null && device.SoftwareStatus == SoftwareStatus.UpToDate)
                {
                    return internalDevices.Any(internalDevice => internalDevice.SoftwareStatus == SoftwareStatus.Outdated);
                }

                return false;
            }
        }

        /// <summary>
        /// The timeout properties only store values and check for disposal. Each value is read when
        /// the next state that uses it is entered.
        /// </summary>
        public int SerialDeviceSicsCommandTimeout
        {
            get
            {
                CheckNotDisposed();
                return _serialDeviceSicsCommandTimeout;
            }
            set
            {
                CheckNotDisposed();
                _serialDeviceSicsCommandTimeout = value;
            }
        }

        public int RouteSicsCommandOpenTimeout
        {
            get
            {
                CheckNotDisposed();
                return _routeSicsCommandOpenTimeout;
            }
            set
            {
                CheckNotDisposed();
                _routeSicsCommandOpenTimeout = value;
            }
        }

        public int DeviceSicsCommandTimeout
        {
            get
            {
                CheckNotDisposed();
                return _deviceSicsCommandTimeout;
            }
            set
            {
                CheckNotDisposed();
                _deviceSicsCommandTimeout = value;
            }
        }

        public int RpcCallTimeout
        {
            get
            {
                CheckNotDisposed();
                return _rpcCallTimeout;
            }
            set
            {
                CheckNotDisposed();
                _rpcCallTimeout = value;
            }
        }

        #region State machine
        [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void CreateStateMachine()
        {
            // Stateless reads and writes the state through these delegates, so every transition
            // passes through StateSetter.
            _stateMachine = new StateMachine<InternalState, Trigger>(() => _internalState, StateSetter);

            // Replaces Stateless's exception for unpermitted triggers with a debug log, because
            // timers and device events can fire after their state has been left.
            _stateMachine.OnUnhandledTrigger(UnhandledTriggerAction);

            // Reset and Disconnect declared here are inherited by every substate of Started, which
            // gives each of them a way out of Error and out of initialization.
            _stateMachine.Configure(InternalState.Started)
                .Permit(Trigger.Reset, InternalState.Connecting)
                .Permit(Trigger.Disconnect, InternalState.Disconnected);

            // Connecting, configured next, re-enters on RainbowDeviceError until ConnectionRetries
            // is used up and then goes to Error. Application moves on to InitializingRpc, and
            // BootMonitor leads to DownloadingSoftware only under Update. Entering from Reset or
            // from a re-entry resets the IRainbowDevice.
            _stateMachine.Configure(InternalState.Initial)
                .OnExit(ExitInitial)
                .Permit(Trigger.Init, InternalState.Connecting);

            // Begin: Connecting
            _stateMachine.Configure(InternalState.Connecting)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterConnecting)
                .OnExit(ExitConnecting)
                .PermitReentryIf(Trigger.RainbowDeviceError, () => _retryCounter < ConnectionRetries)
                .PermitIf(Trigger.RainbowDeviceError, InternalState.Error, () => _retryCounter >= ConnectionRetries)
                .Permit(Trigger.Application, InternalState.InitializingRpc)
                .PermitIf(Trigger.BootMonitor, InternalState.DownloadingSoftware, () => _downloadSoftware == SoftwareUpdateStrategy.Update)
                .PermitIf(Trigger.BootMonitor, InternalState.Error, () => _downloadSoftware != SoftwareUpdateStrategy.Update)
                .OnEntryFrom(Trigger.Reset, () => _rainbowDevice.Reset())
                .OnEntryFrom(Trigger.RainbowDeviceError, () => _rainbowDevice.Reset());

            // A failed RPC channel leads to a download of the serial device's software only under
            // Update; otherwise it ends in Error.
            _stateMachine.Configure(InternalState.InitializingRpc)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterInitializingRpc)
                .OnExit(ExitInitializingRpc)
                .Permit(Trigger.RainbowDeviceStartingBootMonitor, InternalState.Error)
                .Permit(Trigger.RpcChannelOpen, InternalState.CheckingSoftware)
                .PermitIf(Trigger.RpcChannelError, InternalState.StartingBootMonitor, () => _downloadSoftware == SoftwareUpdateStrategy.Update)
                .PermitIf(Trigger.RpcChannelError, InternalState.Error, () => _downloadSoftware != SoftwareUpdateStrategy.Update);

            // Outdated and Ignored both produce SoftwareCheckedWrong, so without Update both still
            // continue to QueryingDeviceList, just as SoftwareCheckedOk does.
            _stateMachine.Configure(InternalState.CheckingSoftware)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterCheckingSoftware)
                .OnExit(ExitCheckingSoftware)
                .PermitIf(Trigger.SoftwareCheckedWrong, InternalState.StartingBootMonitor, () => _downloadSoftware == SoftwareUpdateStrategy.Update)
                .PermitIf(Trigger.SoftwareCheckedWrong, InternalState.QueryingDeviceList, () => _downloadSoftware != SoftwareUpdateStrategy.Update)
                .Permit(Trigger.SoftwareCheckedOk, InternalState.QueryingDeviceList)
                .Permit(Trigger.RpcChannelError, InternalState.Error);

            // Begin: Initializing devices
            _stateMachine.Configure(InternalState.InitializingDevices)
                .SubstateOf(InternalState.Started)
                .Permit(Trigger.RpcChannelClosed, InternalState.Error)
                .Permit(Trigger.RpcChannelError, InternalState.Error)
                .Permit(Trigger.RainbowDeviceStartingBootMonitor, InternalState.Error)
                .OnExit(ExitInitializingDevices);

            // When no node ids above TerminalNodeId were found, the list is empty and the device
            // goes straight to Running.
            _stateMachine.Configure(InternalState.QueryingDeviceList)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterQueryingDeviceList)
                .Permit(Trigger.ErrorQueryingDeviceList, InternalState.Error)
                .PermitIf(Trigger.DeviceListReceived, InternalState.Running, () => _initializingDevices.Count == 0)
                .PermitIf(Trigger.DeviceListReceived, InternalState.CheckingDeviceSoftware, () => _initializingDevices.Count > 0);

            // With 3 devices, the counter runs 0 and 1 with re-entry, and at 2 (equal to Count -
            // 1) the device moves on: to OpeningDeviceChannel when something is outdated and
            // Update is set, otherwise to Running.
            _stateMachine.Configure(InternalState.CheckingDeviceSoftware)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterCheckingDeviceSoftware)
                .PermitReentryIf(Trigger.DeviceSoftwareChecked, () => _deviceCounter < _initializingDevices.Count - 1)
                .PermitIf(Trigger.DeviceSoftwareChecked, InternalState.OpeningDeviceChannel, () => _deviceCounter >= (_initializingDevices.Count - 1) && _outdatedDevices.Count > 0 && _downloadSoftware == SoftwareUpdateStrategy.Update)
                .PermitIf(Trigger.DeviceSoftwareChecked, InternalState.Running, () => _deviceCounter >= (_initializingDevices.Count - 1) && (_outdatedDevices.Count == 0 || _downloadSoftware != SoftwareUpdateStrategy.Update));

            // The exit action disarms the timer in every case, so a late timeout cannot act in a
            // later state.
            _stateMachine.Configure(InternalState.OpeningDeviceChannel)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterOpeningDeviceChannel)
                .OnExit(() => _openingDeviceChannelTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite))
                .Permit(Trigger.DeviceChannelChanged, InternalState.EnablingDeviceXpCommands)
                .Permit(Trigger.TimeoutOpeningDeviceChannel, InternalState.Error);

            _stateMachine.Configure(InternalState.EnablingDeviceXpCommands)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterEnablingDeviceXpCommands)
                .OnExit(ExitEnablingDeviceXpCommands)
                .Permit(Trigger.DeviceXpCommandsEnabled, InternalState.StartingDeviceBootMonitor)
                .PermitReentryIf(Trigger.TimeoutEnablingDeviceXpCommands, () => _retryCounter < MtSicsCommandRetries)
                .PermitIf(Trigger.TimeoutEnablingDeviceXpCommands, InternalState.StartingDeviceBootMonitor, () => _retryCounter >= MtSicsCommandRetries);

            // If the boot monitor never confirms, the download is skipped and the route is closed.
            _stateMachine.Configure(InternalState.StartingDeviceBootMonitor)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterStartingDeviceBootMonitor)
                .OnExit(ExitStartingDeviceBootMonitor)
                .Permit(Trigger.DeviceBootMonitorStarted, InternalState.DownloadingDeviceSoftware)
                .PermitReentryIf(Trigger.TimeoutStartingDeviceBootMonitor, () => _retryCounter < MtSicsCommandRetries)
                .PermitIf(Trigger.TimeoutStartingDeviceBootMonitor, InternalState.ClosingDeviceChannel, () => _retryCounter >= MtSicsCommandRetries);

            // After the last failed download the route is still closed, so the next device or the
            // reconnect can follow.
            _stateMachine.Configure(InternalState.DownloadingDeviceSoftware)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterDownloadingDeviceSoftware)
                .OnExit(ExitDownloadingDeviceSoftware)
                .Permit(Trigger.SoftwareUpdaterDone, InternalState.VerifyingDeviceSoftware)
                .PermitReentryIf(Trigger.SoftwareUpdaterError, () => _retryCounter < SoftwareDownloadRetries)
                .PermitIf(Trigger.SoftwareUpdaterError, InternalState.ClosingDeviceChannel, () => _retryCounter >= SoftwareDownloadRetries);

            // Both verification outcomes close the route. Only read errors re-enter, while the
            // counter is below DeviceRpcRetries.
            _stateMachine.Configure(InternalState.VerifyingDeviceSoftware)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterVerifyingDeviceSoftware)
                .OnExit(ExitVerifyingDeviceSoftware)
                .PermitReentryIf(Trigger.ErrorGettingNodeInformation, () => _retryCounter < DeviceRpcRetries)
                .PermitIf(Trigger.ErrorGettingNodeInformation, InternalState.ClosingDeviceChannel, () => _retryCounter >= DeviceRpcRetries)
                .Permit(Trigger.DeviceSoftwareVerificationFailed, InternalState.ClosingDeviceChannel)
                .Permit(Trigger.DeviceSoftwareVerified, InternalState.ClosingDeviceChannel);

            // With 2 outdated devices, counter 0 opens the next channel. At counter 1 the device
            // reconnects if any device is now UpToDate, or goes to Running if none is; a close
            // timeout is retried and then ends in Error.
            _stateMachine.Configure(InternalState.ClosingDeviceChannel)
                .SubstateOf(InternalState.InitializingDevices)
                .OnEntry(EnterClosingDeviceChannel)
                .OnExit(ExitClosingDeviceChannel)
                .PermitIf(Trigger.DeviceChannelChanged, InternalState.OpeningDeviceChannel, () => _deviceCounter < _outdatedDevices.Count - 1)
                .PermitIf(Trigger.DeviceChannelChanged, InternalState.Connecting, () => _deviceCounter >= _outdatedDevices.Count - 1 && _outdatedDevices.Any(device => device.SoftwareStatus == SoftwareStatus.UpToDate))
                .PermitIf(Trigger.DeviceChannelChanged, InternalState.Running, () => _deviceCounter >= _outdatedDevices.Count - 1 && _outdatedDevices.All(device => device.SoftwareStatus != SoftwareStatus.UpToDate))
                .PermitReentryIf(Trigger.TimeoutClosingDeviceChannel, () => _retryCounter < MtSicsCommandRetries)
                .PermitIf(Trigger.TimeoutClosingDeviceChannel, InternalState.Error, () => _retryCounter >= MtSicsCommandRetries);

            // Channel loss, a channel error or the device entering its boot monitor end in Error;
            // Restart reconnects.
            _stateMachine.Configure(InternalState.Running)
                .SubstateOf(InternalState.Started)
                .OnExit(ExitRunning)
                .Permit(Trigger.Restart, InternalState.Connecting)
                .Permit(Trigger.RpcChannelClosed, InternalState.Error)
                .Permit(Trigger.RpcChannelError, InternalState.Error)
                .Permit(Trigger.RainbowDeviceStartingBootMonitor, InternalState.Error);

            // Done always reconnects so the new software is checked. IRainbowDevice errors or a
            // return to its connecting state during the download end in Error.
            _stateMachine.Configure(InternalState.DownloadingSoftware)
                .SubstateOf(InternalState.Started)
                .OnEntry(EnterDownloadingSoftware)
                .OnExit(ExitDownloadingSoftware)
                .Permit(Trigger.SoftwareUpdaterDone, InternalState.Connecting)
                .PermitReentryIf(Trigger.SoftwareUpdaterError, () => _retryCounter < SoftwareDownloadRetries)
                .PermitIf(Trigger.SoftwareUpdaterError, InternalState.Error, () => _retryCounter >= SoftwareDownloadRetries)
                .Permit(Trigger.RainbowDeviceError, InternalState.Error)
                .Permit(Trigger.RainbowDeviceConnecting, InternalState.Error);

            // Not under Started, so Reset and Disconnect are ignored here; the IRainbowDevice
            // reporting Application instead of BootMonitor is an error.
            _stateMachine.Configure(InternalState.StartingBootMonitor)
                .OnEntry(EnterStartingBootMonitor)
                .Permit(Trigger.BootMonitor, InternalState.DownloadingSoftware)
                .Permit(Trigger.RainbowDeviceError, InternalState.Error)
                .Permit(Trigger.Application, InternalState.Error);

            // Both entry actions run on every entry; Source is the leaf state that was left.
            _stateMachine.Configure(InternalState.Error)
                .SubstateOf(InternalState.Started)
                .OnEntry(transition => _erroneousState = ToExternalState(transition.Source))
                .OnEntry(transition => Logger.ErrorFormat("Entered error state: Source={0}, Trigger={1}", transition.Source, transition.Trigger));

            // Closing the RPC port is the only action; no transitions lead out of Disconnected.
            _stateMachine.Configure(InternalState.Disconnected)
                .OnEntry(CleanupRpc);
        }

        private void EnterConnecting(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Counts connection attempts. The first entry sets 0 and each RainbowDeviceError
            // re-entry adds 1; the error that arrives with the counter at 4 goes to Error, which
            // allows five attempts in total.
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            _device = null;

            // The list is replaced rather than cleared, so a list a reader has already taken stays
            // unchanged.
            if (_internalDevices.Count != 0)
            {
                _internalDevices = new List<IRpcDevice>();
            }

            _serialDeviceNodeInformation = null;
            _serialDeviceSoftwareStatus = SoftwareStatus.Unknown;
            _serialDeviceSoftwareInfo = null;
        }

        /// <exception cref="SpectraException" />
        private void ExitConnecting(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Only the path into DownloadingSoftware records an Outdated device, so Device and
            // AllSoftwareStatus report something during that download.
            if (transition.Trigger == Trigger.BootMonitor)
            {
                _serialDeviceSoftwareStatus = SoftwareStatus.Outdated;
                _device = new Device(TerminalNodeId,
                    _serialDeviceNodeProxy,
                    DeviceType.Unknown,
                    _serialDeviceSoftwareInfo,
                    _serialDeviceSoftwareStatus,
                    _serialDeviceNodeInformation);
            }
        }

        private void EnterCheckingSoftware()
        {
            // A new proxy is created on each entry. ExitCheckingSoftware either hands it to
            // _device or disposes it.
            _serialDeviceNodeProxy = CreateNodeProxy(SerialDeviceNodeId);
            _worker.DoTask(() =>
            {
                try
                {
                    // Any of the caught failures leaves the information null, as EnterConnecting
                    // set it, and the status then becomes Outdated.
                    _serialDeviceNodeInformation = _serialDeviceNodeProxy.GetNodeInformation(RpcCallTimeout);
                }
                // ReSharper disable CatchAllClause
                catch (System.IO.IOException exception)
                {
                    LogExceptionWhenCheckingSoftware(exception);
                }
                catch (TimeoutException exception)
                {
                    LogExceptionWhenCheckingSoftware(exception);
                }
                catch (ObjectDisposedException exception)
                {
                    LogExceptionWhenCheckingSoftware(exception);
                }
                catch (SpectraException exception)
                {
                    LogExceptionWhenCheckingSoftware(exception);
                }

                // ReSharper restore CatchAllClause
                if (_serialDeviceNodeInformation == null)
                {
                    _serialDeviceSoftwareStatus = SoftwareStatus.Outdated;
                }
                else
                {
                    // Expects at most one package entry per hardware id; SingleOrDefault throws on
                    // duplicates. The id is matched as invariant text, so hardware number 1234
                    // matches "1234".
                    var deviceSoftwareInfo = _softwareInfos.SingleOrDefault(
                        info => info.HardwareId == _serialDeviceNodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture));

                    bool isSoftwareUpdateNeeded;
                    // Under Ignore no comparison is made. The status becomes Ignored and the
                    // software info is built from what the device reports.
                    if (_downloadSoftware != SoftwareUpdateStrategy.Ignore)
                    {
                        if (deviceSoftwareInfo == null)
                        {
                            isSoftwareUpdateNeeded = true;
                            Logger.ErrorFormat("Serial rpc device - no software found in package: hardwareId={0}, name={1}, actualSoftware={2}.",
                                _serialDeviceNodeInformation.HardwareNumber,
                                _serialDeviceNodeInformation.Name,
                                CreateSoftwareInfo(_serialDeviceNodeInformation));
                        }
                        else
                        {
                            isSoftwareUpdateNeeded = IsSoftwareUpdateNeeded(_serialDeviceNodeInformation.SoftwareNumber, _serialDeviceNodeInformation.SoftwareVersion,
                                deviceSoftwareInfo);

                            if (isSoftwareUpdateNeeded)
                            {
                                Logger.InfoFormat(CultureInfo.InvariantCulture, "Serial rpc device - wrong SW version: hardwareId={0}, name={1}, actualSoftware={2}, expectedSoftware={3}",
                                    _serialDeviceNodeInformation.HardwareNumber,
                                    _serialDeviceNodeInformation.Name,
                                    CreateSoftwareInfo(_serialDeviceNodeInformation),
                                    CreateSoftwareInfo(deviceSoftwareInfo));
                            }
                            else
                            {
                                Logger.InfoFormat(CultureInfo.InvariantCulture, "Serial rpc device - up-to-date: hardwareId={0}, name={1}, actualSoftware={2}",
                                    _serialDeviceNodeInformation.HardwareNumber,
                                    _serialDeviceNodeInformation.Name,
                                    CreateSoftwareInfo(_serialDeviceNodeInformation));
                            }
                        }

                        // For an outdated device the recorded info describes the installed
                        // software, not the package entry.
                        if (isSoftwareUpdateNeeded)
                        {
                            _serialDeviceSoftwareStatus = SoftwareStatus.Outdated;
                            _serialDeviceSoftwareInfo = new DeviceSoftwareInfo(
                                _serialDeviceNodeInformation.Name,
                                _serialDeviceNodeInformation.SoftwareNumber,
                                _serialDeviceNodeInformation.SoftwareVersion,
                                _serialDeviceNodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                        {
                            _serialDeviceSoftwareStatus = SoftwareStatus.UpToDate;
                            _serialDeviceSoftwareInfo = deviceSoftwareInfo;
                        }
                    }
                    else
                    {
                        Logger.InfoFormat(CultureInfo.InvariantCulture, "Serial rpc device: hardwareId={0}, actualSoftware={1}",
                            _serialDeviceNodeInformation.HardwareNumber,
                            CreateSoftwareInfo(_serialDeviceNodeInformation));
                        _serialDeviceSoftwareStatus = SoftwareStatus.Ignored;
                        _serialDeviceSoftwareInfo = new DeviceSoftwareInfo(
                            _serialDeviceNodeInformation.Name,
                            _serialDeviceNodeInformation.SoftwareNumber,
                            _serialDeviceNodeInformation.SoftwareVersion,
                            _serialDeviceNodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture));
                    }
                }

                // Only UpToDate counts as Ok; Ignored and Outdated both send SoftwareCheckedWrong,
                // and the guards then decide by strategy.
                QueueTrigger(_serialDeviceSoftwareStatus == SoftwareStatus.UpToDate ? Trigger.SoftwareCheckedOk : Trigger.SoftwareCheckedWrong);
            });
        }

        /// <summary>
        /// Logs at Info level with the proxy's target node, or "n/a" once the proxy has been
        /// cleared.
        /// </summary>
        private void LogExceptionWhenCheckingSoftware(Exception exception)
        {
            var nodeId = "n/a";
            if (_serialDeviceNodeProxy != null)
            {
                nodeId = _serialDeviceNodeProxy.TargetNodeId.ToString(CultureInfo.InvariantCulture);
            }

            Logger.Info(StringHelper.Format("Serial rpc device - error checking software, getting node information failed: node = '{0}'", nodeId), exception);
        }

        private void ExitCheckingSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Any other destination (boot monitor, Error, Disconnected or a Reset) disposes the
            // proxy and closes the RPC port.
            if (transition.Destination == InternalState.QueryingDeviceList)
            {
                // Any InternalState transition to above means network requests went well and that it is ok to create the device
                var deviceType = _serialDeviceSoftwareInfo != null
                    ? DeviceTypes.FromHardwareId(_serialDeviceSoftwareInfo.HardwareId)
                    : DeviceType.Unknown;

                _device = new Device(
                    SerialDeviceNodeId, _serialDeviceNodeProxy, deviceType,
                    _serialDeviceSoftwareInfo, _serialDeviceSoftwareStatus, _serialDeviceNodeInformation);
            }
            else
            {
                // Node proxies are required to implement IDisposable; otherwise this exit throws
                // NotImplementedException.
                var nodeManagerProxyDisposable = _serialDeviceNodeProxy as IDisposable;
                if (nodeManagerProxyDisposable != null)
                {
                    nodeManagerProxyDisposable.Dispose();
                }
                else
                {
                    throw new NotImplementedException("The INodeProxy implementation should derive from ProxyBase!");
                }

                CleanupRpc();
            }

            // Set to null on both paths, so ownership now rests either with _device or with
            // nobody.
            _serialDeviceNodeProxy = null;
        }

        /// <summary>
        /// The IRainbowDevice's move into BootMonitor then arrives as Trigger.BootMonitor and leads
        /// to DownloadingSoftware.
        /// </summary>
        private void EnterStartingBootMonitor()
        {
            Logger.InfoFormat(CultureInfo.InvariantCulture, "Wrong device software, commencing software update: actualSoftware={0} {1}",
                _rainbowDevice.SoftwareId,
                _rainbowDevice.SoftwareVersion);

            _rainbowDevice.StartBootMonitor();
        }

        /// <summary>
        /// Restores the heartbeat setting on each connection, which undoes any earlier
        /// DisableHeartbeat. Opening the port lets the channel report Open or Error.
        /// </summary>
        private void EnterInitializingRpc()
        {
            _rpcChannel.HeartbeatActive = _dlcHeartbeatEnabled;
            _rpcPort.State = RpcPortState.Open;
        }

        private void ExitInitializingRpc(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Any way out other than a successful channel open marks the serial device Outdated
            // and closes the port.
            if (transition.Destination != InternalState.CheckingSoftware)
            {
                _serialDeviceSoftwareStatus = SoftwareStatus.Outdated;
                CleanupRpc();
            }
        }

        private void ExitClosingDeviceChannel(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Runs before ExitInitializingDevices, so the device restart here uses _device before
            // it is disposed.
            _closingDeviceChannelTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);

            // Reconnecting happens only when at least one node received working software, and the
            // restart makes the device come up again with it.
            if (transition.Destination == InternalState.Connecting)
            {
                // Devices have been downloaded - restart the serial device to restart communication autonomously from SICS
                RestartDevice();
                _rainbowDevice.Reset();
            }
        }

        /// <summary>
        /// Closing the port is how this class tears down the RPC session; EnterInitializingRpc
        /// reopens it.
        /// </summary>
        private void CleanupRpc()
        {
            _rpcPort.State = RpcPortState.Closed;
        }

        /// <exception cref="SpectraException" />
        private void DisposeDevices()
        {
            // Disposes whichever objects implement IDisposable and leaves the fields holding them;
            // callers replace or null them afterwards.
            var disposableDevice = _device as IDisposable;
            if (disposableDevice != null)
            {
                disposableDevice.Dispose();
            }

            foreach (var internalDevice in _internalDevices.OfType<IDisposable>())
            {
                internalDevice.Dispose();
            }
        }

        /// <summary>
        /// Requires every node proxy to implement IDisposable and throws NotImplementedException
        /// otherwise. Disposing the proxies releases their registration with the shared dispatcher.
        /// </summary>
        private void CleanupInitializingDevices()
        {
            if (_initializingDevices != null)
            {
                // The node proxy has to be disposed to cleanup the dispatcher
                foreach (var device in _initializingDevices)
                {
                    device.NodeProxy.WhenNotNull(nodeProxy =>
                    {
                        var nodeManagerProxyDisposable = nodeProxy as IDisposable;
                        if (nodeManagerProxyDisposable != null)
                        {
                            nodeManagerProxyDisposable.Dispose();
                        }
                        else
                        {
                            throw new NotImplementedException("The INodeProxy implementation should derive from ProxyBase!");
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Runs only when a state outside InitializingDevices is entered, after the exit action of
        /// the leaf state. On the way to Running every discovered node, not only the outdated ones,
        /// becomes an internal device.
        /// </summary>
        private void ExitInitializingDevices(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Move list of devices to permanent storage
            _outdatedDevices.Clear();
            
            if (transition.Destination == InternalState.Running)
            {
                // The list is passed to the device object to store a reference of internal non-primary devices
                _internalDevices = _initializingDevices.Select(ToDevice).ToList();
            }
            else
            {
                // Didn't go to the running state - cleanup
                DisposeDevices();
                // Without Running the proxies created during the node query are disposed here,
                // because no IRpcDevice has taken them over.
                CleanupInitializingDevices();
                CleanupRpc();
            }

            _initializingDevices.Clear();
        }

        /// <summary>
        /// Uses the proxy's own target node as the device's node id.
        /// </summary>
        private IRpcDevice ToDevice(InternalDevice internalDevice)
        {
            return CreateDevice(internalDevice.NodeProxy.TargetNodeId, internalDevice.NodeProxy, internalDevice.DeviceSoftwareInfo, internalDevice.SoftwareStatus, internalDevice.NodeInformation);
        }

        /// <summary>
        /// Restart failures are only logged, so a reset of the IRainbowDevice still follows.
        /// </summary>
        private void RestartDevice()
        {
            try
            {
                _device.Restart();
            }
            catch (SpectraException exception)
            {
                Logger.WarnFormat("Unable to restart device {0}: {1} - {2}",
                    _device.DeviceType, exception.GetType().Name, exception.Message);
            }
        }

        /// <summary>
        /// On Restart the heartbeat stops before the device restart, then the IRainbowDevice
        /// resets. Every exit from Running disposes the devices and closes the port.
        /// </summary>
        private void ExitRunning(StateMachine<InternalState, Trigger>.Transition transition)
        {
            if (transition.Trigger == Trigger.Restart)
            {
                _rpcChannel.HeartbeatActive = false;
                RestartDevice();
                _rainbowDevice.Reset();
            }

            DisposeDevices();
            CleanupRpc();
        }

        /// <summary>
        /// Runs on the worker. A failed query ends in Error; otherwise each usable entry gets its
        /// own node proxy.
        /// </summary>
        private void EnterQueryingDeviceList()
        {
            _worker.DoTask(() =>
            {
                ushort[] nodeEntries;
                try
                {
                    nodeEntries = _nodeManagerProxy.GetNodeEntries(RpcCallTimeout);
                }
                catch (SpectraException exception)
                {
                    Logger.Error("Error querying device list, getting node entries failed", exception);
                    QueueTrigger(Trigger.ErrorQueryingDeviceList);
                    return;
                }

                foreach (var entry in nodeEntries)
                {
                    // High byte is the node id and low byte the channel: 0x0305 gives node 3 on
                    // channel 5. Ids 1 and 2 are skipped because they are the serial device and
                    // this side.
                    var nodeId = (byte) ((entry & 0xff00) >> 8);
                    var deviceChannel = (sbyte) (entry & 0xff);
                    if (nodeId > TerminalNodeId)
                    {
                        _initializingDevices.Add(new InternalDevice(deviceChannel, CreateNodeProxy(nodeId)));
                    }
                }

                QueueTrigger(Trigger.DeviceListReceived);
            });
        }

        /// <summary>
        /// Re-entry advances to the next device in _initializingDevices, and the check runs on the
        /// worker with the full DeviceRpcRetries.
        /// </summary>
        private void EnterCheckingDeviceSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _deviceCounter = transition.IsReentry ? _deviceCounter + 1 : 0;
            var device = _initializingDevices[_deviceCounter];
            _worker.DoTask(() => CheckDeviceSoftware(device, DeviceRpcRetries));
        }

        /// <summary>
        /// Retries are queued as new worker tasks rather than looped, so the worker stays free
        /// between attempts. Every path ends with exactly one DeviceSoftwareChecked.
        /// </summary>
        private void CheckDeviceSoftware(InternalDevice device, int remainingRetries)
        {
            NodeInformation nodeInformation = null;
            try
            {
                nodeInformation = device.NodeProxy.GetNodeInformation(RpcCallTimeout);
            }
            catch (SpectraException exception)
            {
                var message = StringHelper.Format("Device - error checking software, getting node information failed: node={0}, deviceChannel={1}",
                    device.NodeProxy.TargetNodeId, device.DeviceChannel);
                Logger.Info(message, exception);
                // With no retries left, the code falls through with null information, and the node
                // is treated as Outdated.
                if (remainingRetries > 0)
                {
                    _worker.DoTask(() => CheckDeviceSoftware(device, remainingRetries - 1));
                    return;
                }
            }
            catch (ObjectDisposedException exception)
            {
                Logger.Warn(exception);
            }

            // A node that could not be read is marked Outdated and added to _outdatedDevices, so
            // it will be routed for download.
            if (nodeInformation == null)
            {
                device.SoftwareStatus = SoftwareStatus.Outdated;
                _outdatedDevices.Add(device);
                Logger.WarnFormat(CultureInfo.InvariantCulture, "Device - Could not retrieve node information: nodeId={0}, deviceChannel={1}.",
                                device.NodeProxy.TargetNodeId, device.DeviceChannel);
                QueueTrigger(Trigger.DeviceSoftwareChecked);
                return;
            }

            // At most one package entry per hardware id is expected here too; SingleOrDefault
            // throws on duplicates.
            var deviceSoftwareInfo = _softwareInfos.SingleOrDefault(
                info => info.HardwareId == nodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture));

            bool isSoftwareUpdateNeeded;
            if (deviceSoftwareInfo == null)
            {
                isSoftwareUpdateNeeded = true;
                Logger.ErrorFormat(CultureInfo.InvariantCulture, "Device - no software found in package: nodeId={0}, deviceChannel={1}, hardwareId={2}, name={3}.",
                    device.NodeProxy.TargetNodeId,
                    device.DeviceChannel,
                    nodeInformation.HardwareNumber,
                    nodeInformation.Name);
            }
            else
            {
                isSoftwareUpdateNeeded = IsSoftwareUpdateNeeded(nodeInformation.SoftwareNumber, nodeInformation.SoftwareVersion, deviceSoftwareInfo);
                if (isSoftwareUpdateNeeded)
                {
                    Logger.InfoFormat(CultureInfo.InvariantCulture, "Device - wrong software: nodeId={0}, deviceChannel={1}, hardwareId={2}, name={3}, actualSoftware={4}, expectedSoftware={5}",
                        device.NodeProxy.TargetNodeId,
                        device.DeviceChannel,
                        nodeInformation.HardwareNumber,
                        nodeInformation.Name,
                        CreateSoftwareInfo(nodeInformation),
                        CreateSoftwareInfo(deviceSoftwareInfo));
                    // Only a version mismatch adds the node to _outdatedDevices here. A node with
                    // no package entry is marked Outdated below without joining that list, so it
                    // is not routed for download.
                    _outdatedDevices.Add(device);
                }
                else
                {
                    Logger.InfoFormat(CultureInfo.InvariantCulture, "Device - up-to-date: nodeId={0}, deviceChannel={1}, hardwareId={2}, name={3}, actualSoftware={4}",
                        device.NodeProxy.TargetNodeId,
                        device.DeviceChannel,
                        nodeInformation.HardwareNumber,
                        nodeInformation.Name,
                        CreateSoftwareInfo(nodeInformation));
                }
            }

            // For outdated nodes the info records the installed software; the package version is
            // not stored here.
            if (isSoftwareUpdateNeeded)
            {
                device.SoftwareStatus = SoftwareStatus.Outdated;
                device.DeviceSoftwareInfo = new DeviceSoftwareInfo(
                    nodeInformation.Name,
                    nodeInformation.SoftwareNumber,
                    nodeInformation.SoftwareVersion,
                    nodeInformation.HardwareNumber.ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                device.DeviceSoftwareInfo = deviceSoftwareInfo;
                device.SoftwareStatus = SoftwareStatus.UpToDate;
            }

            // Stored whether or not an update is needed, and carried into the IRpcDevice by
            // ToDevice.
            device.NodeInformation = nodeInformation;

            QueueTrigger(Trigger.DeviceSoftwareChecked);
        }

        /// <summary>
        /// Joins number and version with a space, for logs only.
        /// </summary>
        private static String CreateSoftwareInfo(NodeInformation nodeInformation)
        {
            return nodeInformation.SoftwareNumber + " " + nodeInformation.SoftwareVersion;
        }

        private static String CreateSoftwareInfo(DeviceSoftwareInfo deviceSoftwareInfo)
        {
            return deviceSoftwareInfo.Id + " " + deviceSoftwareInfo.Version;
        }

        /// <summary>
        /// The first device follows CheckingDeviceSoftware; each later one follows
        /// ClosingDeviceChannel, which advances the index.
        /// </summary>
        private void EnterOpeningDeviceChannel(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _deviceCounter = transition.Source == InternalState.CheckingDeviceSoftware
                ? 0
                : _deviceCounter + 1;
            var device = _outdatedDevices[_deviceCounter];
            // The send is skipped or its failure logged inside TrySendCommand. The timer is armed
            // regardless, so a lost reply still ends in a timeout.
            TrySendCommand(CommandDeviceChannel, Convert.ToString(device.DeviceChannel, CultureInfo.InvariantCulture));
            // One-shot, since the period is Infinite; the exit action disarms it.
            _openingDeviceChannelTimeoutTimer.Change(RouteSicsCommandOpenTimeout, Timeout.Infinite);
            Logger.InfoFormat(CultureInfo.InvariantCulture, "Commencing device software update: node={0}, deviceChannel={1}", device.NodeProxy.TargetNodeId, device.DeviceChannel);
        }

        private void EnterEnablingDeviceXpCommands(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Each re-entry after a timeout resends the command and rearms the timer.
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            TrySendCommand(CommandEnableXpCommands, CommandArgEnableXpCommands);
            _enablingDeviceXpCommandsTimeoutTimer.Change(DeviceSicsCommandTimeout, Timeout.Infinite);
        }

        private void ExitEnablingDeviceXpCommands(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Only a timeout exit is logged, and boot monitor start is still attempted afterwards.
            if (transition.Trigger == Trigger.TimeoutEnablingDeviceXpCommands)
            {
                var device = _outdatedDevices[_deviceCounter];
                Logger.ErrorFormat(CultureInfo.InvariantCulture, "Failed to enable device commands - trying to start boot monitor: node={0}, deviceChannel={1}", device.NodeProxy.TargetNodeId, device.DeviceChannel);
            }

            _enablingDeviceXpCommandsTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        private void EnterStartingDeviceBootMonitor(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Counter resets on first entry, so retries here are independent of those used for XP
            // enabling.
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            TrySendCommand(CommandStartBootMonitor, string.Empty);
            _startingDeviceBootMonitorTimeoutTimer.Change(DeviceSicsCommandTimeout, Timeout.Infinite);
        }

        private void ExitStartingDeviceBootMonitor(StateMachine<InternalState, Trigger>.Transition transition)
        {
            if (transition.Trigger == Trigger.TimeoutStartingDeviceBootMonitor)
            {
                var device = _outdatedDevices[_deviceCounter];
                Logger.ErrorFormat(CultureInfo.InvariantCulture, "Failed to start device boot monitor boot: node={0}, deviceChannel={1}", device.NodeProxy.TargetNodeId, device.DeviceChannel);
            }

            _startingDeviceBootMonitorTimeoutTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// A new updater is created on every attempt, and its state changes become
        /// SoftwareUpdaterDone or SoftwareUpdaterError triggers.
        /// </summary>
        private void EnterDownloadingDeviceSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            _softwareUpdater = CreateSoftwareUpdater();
            _softwareUpdater.StateChanged += SoftwareUpdaterOnStateChanged;
            // Progress events are passed on as InProgress, with the device type derived from the
            // updater's hardware id.
            _softwareUpdater.SoftwareDownloadProgress += (sender, args) =>
            {
                if (SoftwareDownloadProgress != null)
                {
                SoftwareDownloadProgress(this,
                    new SoftwareDownloadProgressEventArgs(args.TotalSteps, args.CurrentStep,
                        DeviceTypes.FromHardwareId(_softwareUpdater.HardwareId), _softwareUpdater.DeviceSoftwareInfo,
                        SoftwareDownloadProgressStatus.InProgress));
                    }
                };
            // Receives the whole package; the code shown does not select an entry for the updater.
            _softwareUpdater.Start(_softwareInfos);
        }

        private void ExitDownloadingDeviceSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Still indexed by _deviceCounter, because downloading never advances it.
            var device = _outdatedDevices[_deviceCounter];

            // Verification compares the node against this info, so when the updater reports what
            // it installed, that becomes the expected software.
            if (_softwareUpdater.DeviceSoftwareInfo != null)
            {
                device.DeviceSoftwareInfo = _softwareUpdater.DeviceSoftwareInfo;
            }

            // Sends a final event of 100 of 100 with Succeeded when the updater is Done, and 0 of
            // 100 with Failed otherwise.
            if (SoftwareDownloadProgress != null)
            {
                SoftwareDownloadProgress(this,
                    new SoftwareDownloadProgressEventArgs(100,
                        _softwareUpdater.State == SoftwareUpdaterState.Done ? 100 : 0,
                    DeviceTypes.FromHardwareId(_softwareUpdater.HardwareId), _softwareUpdater.DeviceSoftwareInfo,
                        _softwareUpdater.State == SoftwareUpdaterState.Done ? SoftwareDownloadProgressStatus.Succeeded : SoftwareDownloadProgressStatus.Failed));
            }

            _softwareUpdater.Dispose();

            // A re-entry retries the download without a restart. Leaving on Done or after the last
            // error restarts the node.
            if (!transition.IsReentry)
            {
                // Devices have been downloaded - restart the serial device to restart communication autonomously from SICS
                TrySendCommand(CommandRestart, string.Empty);
            }
        }

        /// <summary>
        /// Reads the node again on the worker after the restart; a failed read re-enters until
        /// DeviceRpcRetries is used up.
        /// </summary>
        private void EnterVerifyingDeviceSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;

            var device = _outdatedDevices[_deviceCounter];
            _worker.DoTask(() =>
            {
                try
                {
                    _verificationNodeInformation = device.NodeProxy.GetNodeInformation(RpcCallTimeout);
                }
                catch (SpectraException exception)
                {
                    Logger.Debug("Error getting node information for software verification.", exception);
                    QueueTrigger(Trigger.ErrorGettingNodeInformation);
                    return;
                }

                device.NodeInformation = _verificationNodeInformation;

                // Id and version must both match the expected info; a difference in either counts
                // as a failed verification.
                if (IsSoftwareUpdateNeeded(_verificationNodeInformation.SoftwareNumber, _verificationNodeInformation.SoftwareVersion, device.DeviceSoftwareInfo))
                {
                    QueueTrigger(Trigger.DeviceSoftwareVerificationFailed);
                    return;
                }

                QueueTrigger(Trigger.DeviceSoftwareVerified);
            });
        }

        private void ExitVerifyingDeviceSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            // Re-entries are skipped, so the status and log are written once, for the outcome that
            // actually leaves this state.
            if (!transition.IsReentry)
            {
                var device = _outdatedDevices[_deviceCounter];
                if (transition.Trigger == Trigger.DeviceSoftwareVerified)
                {
                    // Do not touch the UI accessible device object here. Abuse of this system should be exposed.
                    device.SoftwareStatus = SoftwareStatus.UpToDate;
                    Logger.InfoFormat(CultureInfo.InvariantCulture,
                        "Successfully installed software on node={0}, deviceChannel={1}: {2}",
                        device.NodeProxy.TargetNodeId, device.DeviceChannel, device.DeviceSoftwareInfo);
                }
                else if (transition.Trigger == Trigger.DeviceSoftwareVerificationFailed)
                {
                    // We want to see if the device behaves properly later. Thus - don't touch the UI accessible device object.
                    device.SoftwareStatus = SoftwareStatus.Outdated;
                    Logger.ErrorFormat(CultureInfo.InvariantCulture, "Failed to install software on node={0}, deviceChannel={1}: installed={2} {3}, expected={4} {5}",
                                           device.NodeProxy.TargetNodeId, device.DeviceChannel, _verificationNodeInformation.SoftwareNumber, _verificationNodeInformation.SoftwareVersion,
                                           device.DeviceSoftwareInfo.Id, device.DeviceSoftwareInfo.Version);
                }
                else if (transition.Trigger == Trigger.ErrorGettingNodeInformation)
                {
                    device.SoftwareStatus = SoftwareStatus.Outdated;
                    Logger.ErrorFormat(CultureInfo.InvariantCulture, "Failed to install software on node={0}, deviceChannel={1}: Error getting node information for verification.",
                                           device.NodeProxy.TargetNodeId, device.DeviceChannel);
                }

                _verificationNodeInformation = null;
            }
        }

        /// <summary>
        /// Closes the route with "-1", armed with the short serial-device timeout; a timeout is
        /// retried and then ends in Error.
        /// </summary>
        private void EnterClosingDeviceChannel(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            TrySendCommand(CommandDeviceChannel, CommandArgResetDeviceChannel);
            _closingDeviceChannelTimeoutTimer.Change(SerialDeviceSicsCommandTimeout, Timeout.Infinite);
        }

        /// <summary>
        /// Used both straight from Connecting, when the device is already in its boot monitor, and
        /// after StartingBootMonitor.
        /// </summary>
        private void EnterDownloadingSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            _retryCounter = transition.IsReentry ? _retryCounter + 1 : 0;
            if (transition.Source == InternalState.Connecting)
            {
                Logger.Info("No NodeManager software installed, commencing software update.");
            }

            _softwareUpdater = CreateSoftwareUpdater();
            _softwareUpdater.StateChanged += SoftwareUpdaterOnStateChanged;
            _softwareUpdater.SoftwareDownloadProgress += (sender, args) =>
            {
                if (SoftwareDownloadProgress != null)
                {
                    SoftwareDownloadProgress(this,
                    new SoftwareDownloadProgressEventArgs(args.TotalSteps, args.CurrentStep,
                        DeviceTypes.FromHardwareId(_softwareUpdater.HardwareId), _softwareUpdater.DeviceSoftwareInfo,
                        SoftwareDownloadProgressStatus.InProgress));
                }
            };
            _softwareUpdater.Start(_softwareInfos);
        }

        /// <summary>
        /// Sends the final progress event as in ExitDownloadingDeviceSoftware, then disposes the
        /// updater.
        /// </summary>
        private void ExitDownloadingSoftware(StateMachine<InternalState, Trigger>.Transition transition)
        {
            if (SoftwareDownloadProgress != null)
            {
            SoftwareDownloadProgress(this,
                new SoftwareDownloadProgressEventArgs(100,
                    _softwareUpdater.State == SoftwareUpdaterState.Done ? 100 : 0,
                    DeviceTypes.FromHardwareId(_softwareUpdater.HardwareId), _softwareUpdater.DeviceSoftwareInfo,
                    _softwareUpdater.State == SoftwareUpdaterState.Done ? SoftwareDownloadProgressStatus.Succeeded : SoftwareDownloadProgressStatus.Failed));
            }

            _softwareUpdater.Dispose();

            // Re-entries start another download without restarting; otherwise the IRainbowDevice
            // restarts, and a Done leads back into Connecting.
            if (!transition.IsReentry)
            {
                _rainbowDevice.Restart();
            }
        }

        /// <summary>
        /// Only Done and Error produce triggers; all other updater states are ignored.
        /// </summary>
        private void SoftwareUpdaterOnStateChanged(object sender, StateChangedEventArgs<SoftwareUpdaterState> stateChangedEventArgs)
        {
            switch (stateChangedEventArgs.State)
            {
                case SoftwareUpdaterState.Done:
                    QueueTrigger(Trigger.SoftwareUpdaterDone);
                    break;

                case SoftwareUpdaterState.Error:
                    QueueTrigger(Trigger.SoftwareUpdaterError);
                    break;
            }
        }

        /// <summary>
        /// Initial is left only through Init, so the IRainbowDevice is initialized once.
        /// </summary>
        private void ExitInitial()
        {
            _rainbowDevice.Init();
        }

        /// <summary>
        /// Reached for triggers the current state does not permit, which includes timeouts and
        /// device events that arrive after their state has been left.
        /// </summary>
        private void UnhandledTriggerAction(InternalState internalState, Trigger trigger)
        {
            Logger.DebugFormat("Unhandled Trigger: currentState={0}, trigger={1}", internalState, trigger);
        }

        /// <summary>
        /// StateChanged is raised only when the external state changes. Connecting to
        /// InitializingRpc, for example, stays Connecting and raises nothing; the event runs under
        /// _lock on the thread that fired the trigger.
        /// </summary>
        private void StateSetter(InternalState internalState)
        {
            _internalState = internalState;
            var newState = ToExternalState(internalState);

            Logger.DebugFormat("State Change: internal={0}, external={1}", internalState, newState);
            if (newState != _state)
            {
                _state = newState;
                if (StateChanged != null)
                {
                    StateChanged(this, new StateChangedEventArgs<SerialRpcDeviceState>(newState));
                }
            }
        }

        /// <summary>
        /// Sends only while the RPC port is open, and turns the listed failures into warnings.
        /// Callers rely on their timeout timers to notice a send that did nothing.
        /// </summary>
        private void TrySendCommand(string name, string arguments)
        {
            if (_rpcPort.State == RpcPortState.Open)
            {
                try
                {
                    _rpcPort.SendCommand(name, arguments);
                }
                catch (TimeoutException)
                {
                    Logger.WarnFormat("Timeout sending command: {0} {1}", name, arguments);
                }
                catch (InvalidOperationException exception)
                {
                    Logger.WarnFormat("InvalidOperationException while sending command: {0} {1} {2}", name, arguments, exception.Message);
                }
                catch (System.IO.IOException exception)
                {
                    Logger.WarnFormat("IOException while sending command: {0} {1} {2}", name, arguments, exception.Message);
                }
                catch (NullReferenceException exception)
                {
                    Logger.WarnFormat("NullReferenceException while sending command: {0} {1} {2}", name, arguments, exception.Message);
                }
            }
        }

        /// <summary>
        /// Leaf states map onto six external values. Started and InitializingDevices are never the
        /// target of a transition and fall through to the default.
        /// </summary>
        private static SerialRpcDeviceState ToExternalState(InternalState internalState)
        {
            switch (internalState)
            {
                case InternalState.Initial:
                    return SerialRpcDeviceState.Initial;

                case InternalState.Connecting:
                case InternalState.CheckingSoftware:
                case InternalState.InitializingRpc:
                case InternalState.QueryingDeviceList:
                case InternalState.CheckingDeviceSoftware:
                    return SerialRpcDeviceState.Connecting;

                case InternalState.OpeningDeviceChannel:
                case InternalState.EnablingDeviceXpCommands:
                case InternalState.StartingDeviceBootMonitor:
                case InternalState.DownloadingDeviceSoftware:
                case InternalState.VerifyingDeviceSoftware:
                case InternalState.ClosingDeviceChannel:
                    return SerialRpcDeviceState.DownloadingDeviceSoftware;

                case InternalState.Running:
                    return SerialRpcDeviceState.Running;

                case InternalState.StartingBootMonitor:
                case InternalState.DownloadingSoftware:
                    return SerialRpcDeviceState.DownloadingSoftware;

                case InternalState.Error:
                    return SerialRpcDeviceState.Error;

                case InternalState.Disconnected:
                    return SerialRpcDeviceState.Disconnected;

                default:
                    throw new InvalidOperationException("Unknown internal state: " + internalState);
            }
        }

        /// <summary>
        /// Other channel states are ignored. An Error is logged together with its exception before
        /// being queued.
        /// </summary>
        private void RpcChannelOnStateChanged(object sender, RpcChannelStateChangedEventArgs eventArgs)
        {
            switch (eventArgs.NewState)
            {
                case RpcChannelState.Open:
                    QueueTrigger(Trigger.RpcChannelOpen);
                    break;

                case RpcChannelState.Error:
                    Logger.Error("RPC channel state change to error", eventArgs.Exception);
                    QueueTrigger(Trigger.RpcChannelError);
                    break;

                case RpcChannelState.Closed:
                    QueueTrigger(Trigger.RpcChannelClosed);
                    break;
            }
        }

        /// <summary>
        /// Plain string equality: "1.2" and "1.20" count as different, so any textual difference
        /// requires an update. info must not be null.
        /// </summary>
        private static bool IsSoftwareUpdateNeeded(String softwareId, String softwareVersion, DeviceSoftwareInfo info)
        {
            return softwareId != info.Id || softwareVersion != info.Version;
        }

        /// <summary>
        /// Every mapped state becomes a trigger, whatever the current state; states that cannot use
        /// it only log it.
        /// </summary>
        private void RainbowDeviceOnStateChanged(object sender, StateChangedEventArgs<RainbowDeviceState> stateChangedEventArgs)
        {
            switch (stateChangedEventArgs.State)
            {
                case RainbowDeviceState.Application:
                    QueueTrigger(Trigger.Application);
                    break;

                case RainbowDeviceState.Error:
                    QueueTrigger(Trigger.RainbowDeviceError);
                    break;

                case RainbowDeviceState.Connecting:
                    QueueTrigger(Trigger.RainbowDeviceConnecting);
                    break;

                case RainbowDeviceState.StartingBootMonitor:
                    QueueTrigger(Trigger.RainbowDeviceStartingBootMonitor);
                    break;

                case RainbowDeviceState.BootMonitor:
                    QueueTrigger(Trigger.BootMonitor);
                    break;
            }
        }

        private void SicsPortOnCommandReceived(SicsCommand command)
        {
            if (DebugLoggerActive)
            {
                Logger.DebugFormat("SICS command received: {0} {1}", command.CommandName, command.CommandArguments);
            }

            // Checks the external state: in Running every command, replies included, goes to the
            // users of the exposed port.
            if (_state == SerialRpcDeviceState.Running)
            {
                // Forward SICS commands to device user
                _exposedSicsPort.TriggerCommandReceived(command);
            }
            else
            {
                // Outside Running, only success replies to ROUTE, XP enabling and boot-monitor
                // start advance the machine; everything else is dropped.
                switch (command.CommandName)
                {
                    case CommandDeviceChannel:
                        if (CommandArgSuccess == command.CommandArguments)
                        {
                            QueueTrigger(Trigger.DeviceChannelChanged);
                        }
                        break;
                    case CommandEnableXpCommands:
                        if (CommandArgSuccess == command.CommandArguments)
                        {
                            QueueTrigger(Trigger.DeviceXpCommandsEnabled);
                        }
                        break;
                    case CommandStartBootMonitor:
                        if (CommandArgSuccess == command.CommandArguments)
                        {
                            QueueTrigger(Trigger.DeviceBootMonitorStarted);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Created disarmed. Change(due, Infinite) arms one firing, and the timer queues its
        /// trigger from a thread-pool callback.
        /// </summary>
        private Timer CreateTimeoutTimer(Trigger trigger)
        {
            return new Timer(state => QueueTrigger(trigger), null, Timeout.Infinite, Timeout.Infinite);
        }
        #endregion State machine

        #region IDisposable
        /// <summary>
        /// Standard dispose pattern; suppressing finalization is harmless because only managed
        /// resources are released.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Timers are disposed first so that they stop queuing triggers; the port closes before the
        /// channel and port themselves are disposed. The state is left unchanged and StateChanged
        /// is not raised, and _disposed is set last, so QueueTrigger and CheckNotDisposed then
        /// refuse further work.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_exposedSicsPort")]
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_softwareUpdater != null)
                    {
                        _softwareUpdater.Dispose();
                    }

                    _openingDeviceChannelTimeoutTimer.Dispose();
                    _closingDeviceChannelTimeoutTimer.Dispose();
                    _enablingDeviceXpCommandsTimeoutTimer.Dispose();
                    _startingDeviceBootMonitorTimeoutTimer.Dispose();

                    _rpcPort.State = RpcPortState.Closed;

                    var rpcChannelDisposable = _rpcChannel as IDisposable;
                    if (rpcChannelDisposable != null)
                    {
                        rpcChannelDisposable.Dispose();
                    }

                    _rpcPort.Dispose();
                    _rainbowDevice.Dispose();

                    var nodeManagerLock = _nodeManagerProxy as IDisposable;
                    if (nodeManagerLock != null)
                    {
                        nodeManagerLock.Dispose();
                    }

                    DisposeDevices();
                    // Setting these to null makes AllSoftwareStatus report Unknown and
                    // HasSubDevicesWithOutdatedSoftwareStatus return false.
                    _internalDevices = null;
                    _device = null;
                    CleanupInitializingDevices();
                    _initializingDevices.Clear();

                    // Present only when disposal happens during CheckingSoftware, because that
                    // state's exit clears the field otherwise.
                    if (_serialDeviceNodeProxy != null)
                    {
                        var nodeProxyDisposable = _serialDeviceNodeProxy as IDisposable;
                        if (nodeProxyDisposable != null)
                        {
                            nodeProxyDisposable.Dispose();
                        }
                    }

                    //// Don't touch the state, just go on telling the clients what they needs to know; we are dead.
                }

                // Mark as disposed
                _disposed = true;
            }
        }

        /// <summary>
        /// Guards the public members; AllSoftwareStatus and HasSubDevicesWithOutdatedSoftwareStatus
        /// skip this check and still answer after Dispose.
        /// </summary>
        private void CheckNotDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }
        #endregion IDisposable
    }
}
