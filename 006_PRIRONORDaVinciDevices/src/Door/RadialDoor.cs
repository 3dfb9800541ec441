/*
 * Provides a single radial door reached over RPC. At start it looks up one door device of the
 * connector type, builds a proxy for it and reads its model. After that, status queries and move
 * commands go through that proxy. An asynchronous move is settled not by the RPC reply but later,
 * when HandleOnStatusChanged reports a status that matches the command stored in _currentCommand.
 * _lock guards the model, the stored command and changes to the request executor. Shutdown and
 * disposal fail any pending move.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal sealed class RadialDoor : RpcDeviceServiceBase, IRadialDoor
    {
        /// <summary>
        /// Timeout passed to each proxy call.
        /// </summary>
        private const int DefaultCallTimeout = 2500;
        /// <summary>
        /// Limit given to the executor for a move to be settled by a status change.
        /// </summary>
        private const int DefaultCallBackTimeout = 5000;

        private readonly object _lock = new object();
        private readonly ThreadSafeReference<IDoorProxy> _proxy = new ThreadSafeReference<IDoorProxy>();
        private readonly AsyncRpcRequestExecutor<IDoorProxy, Command, bool> _moveRadialDoorRequestExecutor;
        /// <summary>
        /// Null until OnStarting reads it from the device; ReleaseResources sets it back to null.
        /// </summary>
        private Model? _model;

        private readonly DoorProxyFactory _doorProxyFactory;
        private readonly IRpcDispatcher _dispatcher;

        /// <summary>
        /// Command of the latest asynchronous move; HandleOnStatusChanged compares incoming
        /// statuses against it.
        /// </summary>
        private Command _currentCommand;

        public RadialDoor(DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            _doorProxyFactory = ParameterHelper.ThrowIfNull(doorProxyFactory, "doorProxyFactory");
            _dispatcher = ParameterHelper.ThrowIfNull(dispatcher, "dispatcher");
            var rpcCallExecutor = new RpcCallExecutor<IDoorProxy>(this, _proxy);
            // The request sends MoveRadialDoor over RPC; the exception mapper returns null and the
            // cancel step does nothing on the device.
            var requestDefinition = new DelegatingAsyncRequestDefinition<IDoorProxy, Command>(
                "MoveRadialDoor",
                (proxy, parameters) => proxy.MoveRadialDoor(parameters, DefaultCallTimeout),
                MapRpcRequestExceptionDelegate,
                CancelMoveDoors);
            _moveRadialDoorRequestExecutor = new AsyncRpcRequestExecutor<IDoorProxy, Command, bool>(Logger, rpcCallExecutor, timerFactory, backgroundWorker, requestDefinition);
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public Model? Model
        {
            get
            {
                lock (_lock)
                {
                    CheckDisposed();
                    return _model;
                }
            }
        }

        /// <summary>
        /// The identifier is not used; the proxy is always asked for status with argument 0.
        /// </summary>
        public Status GetDoorStatus(DoorIdentifier doorIdentifier
            )
        {
            var result = Execute(_proxy, t => t.GetCurrentStatus(0, DefaultCallTimeout), "GetCurrentStatus");
            return result;
        }

        /// <summary>
        /// The argument is ignored and the radial door is queried, so a status of OpenLeft gives
        /// 100 while Closing gives 0.
        /// </summary>
        public int GetOpeningWidth(DoorIdentifier doorIdentifier)
        {
            var status = GetDoorStatus(DoorIdentifier.Radial);
            if (status == Status.Open || status == Status.OpenLeft || status == Status.OpenRight)
            {
                return 100;
            }
            return 0;
        }

        public bool SendCommand(Command command)
        {
            // Runs the move synchronously, labelled with this method's name.
            return ExecuteLegacy(_proxy, t => t.MoveRadialDoor(command, DefaultCallTimeout), MethodInfo.GetCurrentMethod().Name);
        }

        public void SendCommand(Command command, AsyncCallback<bool> onMoveRadialDoorFinished)
        {
            lock (_lock)
            {
                // A new command replaces an ongoing one: the old request is cancelled and
                // completed as canceled before the new command is stored and started.
                if (_moveRadialDoorRequestExecutor.IsRequestOngoing)
                {
                    _moveRadialDoorRequestExecutor.Cancel(100);
                    _moveRadialDoorRequestExecutor.HandleResultCanceled();
                }
                _currentCommand = command;
                _moveRadialDoorRequestExecutor.Execute(command, onMoveRadialDoorFinished, DefaultCallBackTimeout);
            }
        }

        /// <summary>
        /// Settles the pending asynchronous move from a reported status; it is called from outside
        /// this class with the door's status events.
        /// </summary>
        public void HandleOnStatusChanged(Status doorStatus, DoorIdentifier doorIdentifier)
        {
            lock (_lock)
            {
                if (_moveRadialDoorRequestExecutor.IsRequestOngoing)
                {
                    switch (doorStatus)
                    {
                        // Open satisfies either open command, whereas OpenLeft or OpenRight
                        // satisfies only its matching command; for example, with OpenLeft pending,
                        // a status of OpenRight leaves the request waiting.
                        case Status.Open:
                            if (_currentCommand == Command.OpenLeft || _currentCommand == Command.OpenRight)
                            {
                                _moveRadialDoorRequestExecutor.HandleResult(true);
                            }
                            break;
                        case Status.OpenLeft:
                            if (_currentCommand == Command.OpenLeft)
                            {
                                _moveRadialDoorRequestExecutor.HandleResult(true);
                            }
                            break;
                        case Status.OpenRight:
                            if (_currentCommand == Command.OpenRight)
                            {
                                _moveRadialDoorRequestExecutor.HandleResult(true);
                            }
                            break;
                        // A closed status settles only a Close command; it does not end a pending
                        // open.
                        case Status.Closed:
                            if (_currentCommand == Command.Close)
                            {
                                _moveRadialDoorRequestExecutor.HandleResult(true);
                            }
                            break;
                        // An error status fails the request whatever the command was.
                        case Status.Error:
                            _moveRadialDoorRequestExecutor.HandleResult(false);
                            break;
                        // Intermediate states leave the request pending until a final status
                        // arrives or the callback timeout runs out.
                        case Status.Closing:
                        case Status.OpeningToApert:
                        case Status.OpeningEntirely:
                            break;
                        default:
                            // Throws only while a request is ongoing; with none ongoing, every
                            // status, known or not, is only logged.
                            throw new ArgumentOutOfRangeException("doorStatus");

                    }
                }
                else
                {
                    Logger.WarnFormat("No ongoing request. Ignoring result: {0}", doorStatus);
                }
            }
        }

        private static RpcExceptionMapping MapRpcRequestExceptionDelegate(RpcException rpcException)
        {
            return null;
        }

        private static void CancelMoveDoors(IDoorProxy proxy)
        {
        }


        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // More than one door device at interface version 0 makes the service unavailable
            // rather than picking one.
            var hashedDevices = rpcDeviceLookup.Lookup((short)RpcDeviceType.Door, 0);
            if (hashedDevices.Count > 1)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }
            IRpcDevice candidate = rpcDeviceLookup.LookupSingle((short)RpcDeviceType.Door, 0);

            if (candidate == null)
            {
                Logger.Warn("No single device implementing Door interface, shutting down");
                // A door device that exists without version 0 is reported as an interface version
                // mismatch.
                if (rpcDeviceLookup.LookupSingle((short)RpcDeviceType.Door) != null)
                {
                    return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
                }
                return RpcDeviceServiceStartResult.Unavailable;
            }

            // Only the connector device type is accepted; any other door device leaves the service
            // unavailable.
            if (candidate.DeviceType != DeviceType.MagnusCellConnector)
            {
                return RpcDeviceServiceStartResult.Unavailable;
            }

            lock (_lock)
            {
                IDoorProxy proxy = _doorProxyFactory(candidate.NodeId, _dispatcher, DeviceType.MagnusCellConnector);
                // The proxy is set before the model is read, so GetModel runs through the stored
                // proxy.
                _proxy.Set(proxy);

                try
                {
                    _model = proxy.GetModel(DefaultCallTimeout);
                }
                catch (SpectraException ex)
                {
                    Logger.Error("Error starting door service, shutting down in error state", ex);
                    return RpcDeviceServiceStartResult.InitializationError;
                }
            }

            return RpcDeviceServiceStartResult.Success;
        }

        /// <summary>
        /// Releases the model and proxy first, then fails any pending move so its callback is told
        /// about the shutdown.
        /// </summary>
        protected override void OnShuttingDown()
        {
            ReleaseResources();
            _moveRadialDoorRequestExecutor.Fail("RadialDoor Shutdown");
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Fails any pending move before the executor is disposed, so its callback is completed
            // first.
            _moveRadialDoorRequestExecutor.Fail("RadialDoor Disposal");
            _moveRadialDoorRequestExecutor.Dispose();
        }

        /// <summary>
        /// Clears the model and releases the proxy reference; later calls through _proxy then have
        /// no device to reach.
        /// </summary>
        protected override void ReleaseResources()
        {
            _model = null;
            _proxy.Release();
        }
    }
}
