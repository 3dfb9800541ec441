/*
 * Moves and queries a fixed set of doors on one RPC door device, checking every requested door
 * against its own door list before any call. OnStarting finds the device and builds a proxy that
 * every later call reads. Moves without a callback go straight through the proxy. Moves with a
 * callback go through an async request executor that tracks one move at a time and cancels any
 * older one. Status changes passed to HandleOnStatusChanged are matched against the current move's
 * remaining doors to end it with success or failure. One lock guards the current move, and
 * shutdown or disposal fails a pending move.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.RpcDevice;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal class LinearDoors : RpcDeviceServiceBase, IAnalyticalDoor
    {
        /// <summary>
        /// Passed as the timeout of every proxy call made here; the callback timeout below goes to
        /// the async move executor instead.
        /// </summary>
        private const int DefaultCallTimeout = 2500;
        private const int DefaultCallBackTimeout = 10000;
        /// <summary>
        /// Protocol number used by both device lookups in OnStarting; only the first lookup also
        /// requires RequiredInterfaceVersion.
        /// </summary>
        private const short DoorDeviceProtocol = 13;
        private const byte RequiredInterfaceVersion = 0;

        /// <summary>
        /// Runs callback-based moves; its request definition is built in the constructor and its
        /// results come from HandleOnStatusChanged.
        /// </summary>
        private readonly AsyncRpcRequestExecutor<IDoorProxy, MoveArguments, Boolean> _moveLinearDoorRequestExecutor;

        private readonly DoorIdentifier[] _doors;

        /// <summary>
        /// Set in OnStarting and released by ReleaseResources; both the direct Execute calls and
        /// the async executor read the proxy through this reference.
        /// </summary>
        private readonly ThreadSafeReference<IDoorProxy> _proxy = new ThreadSafeReference<IDoorProxy>();
        private readonly DoorProxyFactory _doorProxyFactory;
        private readonly IRpcDispatcher _dispatcher;
        private readonly bool _isPushPullSupported;
        private readonly DeviceType _deviceType;
        private readonly object _lock = new object();
        /// <summary>
        /// Arguments of the move the executor is running; replaced under _lock by each callback
        /// move and read under the same lock by HandleOnStatusChanged.
        /// </summary>
        private MoveArguments _currentMoveArguments;

        public LinearDoors(IEnumerable<DoorIdentifier> doors, DeviceType deviceType, DoorProxyFactory doorProxyFactory, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker, bool isPushPullSupported)
        {
            _doors = doors.ToArray();
            _doorProxyFactory = doorProxyFactory;
            _dispatcher = dispatcher;
            _isPushPullSupported = isPushPullSupported;
            _deviceType = deviceType;

            var rpcCallExecutor = new RpcCallExecutor<IDoorProxy>(this, _proxy);

            var moveDoorRequestDefinition = new DelegatingAsyncRequestDefinition<IDoorProxy, MoveArguments>("MoveLinearDoors",
                (proxy, parameters) =>
                {
                    // The lazy identifier and width sequences become arrays only when the request
                    // runs, so a width outside 0..255 raises OverflowException here rather than in
                    // the MoveArguments constructor.
                    proxy.MoveLinearDoors(parameters.IdentifierIndex.ToArray(), parameters.OpeningWidthInPercent.ToArray(),
                                          DefaultCallTimeout);
                },
                (MapRpcRequestException)MapRpcRequestExceptionDelegate,
                (CancelAsyncRpcRequest<IDoorProxy>)CancelMoveDoors);

            _moveLinearDoorRequestExecutor = new AsyncRpcRequestExecutor<IDoorProxy, MoveArguments, Boolean>(Logger, rpcCallExecutor, timerFactory, backgroundWorker, moveDoorRequestDefinition);
        }

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened)
        {
            Move(doorsToBeOpened);
        }

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished)
        {
            ParameterHelper.ThrowIfNull(doorsToBeOpened, "doorsToBeMoved");
            Move(doorsToBeOpened, onOpenFinished);
        }

        private void Move(IDictionary<DoorIdentifier, int> doorsToBeMoved)
        {
            ParameterHelper.ThrowIfNull(doorsToBeMoved, "doorsToBeMoved");
            CheckDoorAvailability(doorsToBeMoved.Keys);

            var moveArguments = new MoveArguments(doorsToBeMoved);

            // No MoveArguments bookkeeping is kept on this path, so later status changes complete
            // nothing for it.
            Execute(_proxy, p => p.MoveLinearDoors(moveArguments.IdentifierIndex.ToArray(), moveArguments.OpeningWidthInPercent.ToArray(), DefaultCallTimeout), "MoveLinearDoors");
        }

        private void CheckDoorAvailability(DoorIdentifier doorToBeChecked)
        {
            CheckDoorAvailability(new[] { doorToBeChecked });
        }

        private void CheckDoorAvailability(IEnumerable<DoorIdentifier> doorsToBeChecked)
        {
            var doorArray = doorsToBeChecked as DoorIdentifier[] ??
                            doorsToBeChecked.ToArray();
            // The first unsupported door is reported; for example, asking LinearTopDoor for
            // LeftInner throws with LeftInner and the LinearTopDoor type in the message.
            if (doorArray.Any(doorToBeMoved => !_doors.Contains(doorToBeMoved)))
            {
                throw new ArgumentException(String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                          "Door is not supported in type {1}. Unsupported door: {0}",
                                                          doorArray.First(doorToBeMoved => !_doors.Contains(doorToBeMoved)),
                                                          GetType()));
            }
        }

        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed)
        {
            // Closing is a move to width 0; ToDictionary throws ArgumentException if the same door
            // is listed twice.
            var doorToWidth = doorsToBeClosed.ToDictionary(door => door, door => 0);
            Move(doorToWidth);
        }

        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished)
        {
            var doorToWidth = doorsToBeClosed.ToDictionary(door => door, door => 0);
            Move(doorToWidth, onCloseFinished);
        }

        public void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth)
        {
            if (!_isPushPullSupported)
            {
                throw new InvalidOperationException("Push and pull functionality is not supported on these doors.");
            }

            CheckDoorAvailability(doorIdentifier);

            // The checked cast throws OverflowException for widths below 0 or above 255 before the
            // proxy method receives its arguments.
            Execute(_proxy, p => p.SetPushPullOpeningWidth(doorIdentifier.ToIdentifier(), checked((byte)openingWidth), DefaultCallTimeout), "SetPushPullOpeningWidth");
        }

        public void SetPushPullActivation(DoorIdentifier doorIdentifier, Boolean enablePushPull)
        {
            if (!_isPushPullSupported)
            {
                throw new InvalidOperationException("Push and pull functionality is not supported on these doors.");
            }

            CheckDoorAvailability(doorIdentifier);

            Execute(_proxy, p => p.EnablePushPull(doorIdentifier.ToIdentifier(), enablePushPull, DefaultCallTimeout), "EnablePushPull");
        }

        public Status GetDoorStatus(DoorIdentifier doorIdentifier)
        {
            CheckDoorAvailability(doorIdentifier);

            return Execute(_proxy, p => p.GetCurrentStatus(doorIdentifier.ToIdentifier(), DefaultCallTimeout), "GetCurrentStatus");
        }

        public int GetOpeningWidth(DoorIdentifier doorIdentifier)
        {
            CheckDoorAvailability(doorIdentifier);

            return Execute(_proxy, p => p.GetCurrentOpeningWidth(doorIdentifier.ToIdentifier(), DefaultCallTimeout), "GetCurrentOpeningWidth");
        }

        public IEnumerable<DoorIdentifier> AvailableDoors
        {
            // Reports no doors while the device service is unavailable, so callers get an empty
            // list rather than doors they cannot move.
            get { return IsAvailable ? _doors : new DoorIdentifier[0]; }
        }

        private void Move(IDictionary<DoorIdentifier, int> doorsToMove, AsyncCallback<Boolean> onOpenFinished)
        {
            CheckDoorAvailability(doorsToMove.Keys);

            var moveArguments = new MoveArguments(doorsToMove);

            lock (_lock)
            {
                // Only one tracked move exists at a time: the older request is cancelled and its
                // result reported as cancelled before the new arguments replace
                // _currentMoveArguments.
                if (_moveLinearDoorRequestExecutor.IsRequestOngoing)
                {
                    // If a request is in progress, cancel it before executing the new one.
                    _moveLinearDoorRequestExecutor.Cancel(100);
                    _moveLinearDoorRequestExecutor.HandleResultCanceled();
                }

                _currentMoveArguments = moveArguments;
                // Holding the lock across Execute keeps HandleOnStatusChanged from pairing the new
                // request with the old arguments.
                _moveLinearDoorRequestExecutor.Execute(_currentMoveArguments, onOpenFinished, DefaultCallBackTimeout);
            }
        }

        private static RpcExceptionMapping MapRpcRequestExceptionDelegate(RpcException rpcException)
        {
            return null;
        }

        private static void CancelMoveDoors(IDoorProxy proxy)
        {
        }

        public void HandleOnStatusChanged(Status doorStatus, DoorIdentifier doorIdentifier)
        {
            lock (_lock)
            {
                if (_moveLinearDoorRequestExecutor.IsRequestOngoing)
                {
                    // The width is read back from the device with a synchronous call while the
                    // lock is held, and must fit in a byte.
                    var openingWidth = checked((byte)GetOpeningWidth(doorIdentifier));
                    _currentMoveArguments.RegisterChange(doorIdentifier, doorStatus, openingWidth);

                    // Failure is checked first, so one door ending out of tolerance fails the
                    // whole move even if the others finished.
                    if (_currentMoveArguments.IsAnyRequestFailed)
                    {
                        _moveLinearDoorRequestExecutor.HandleResult(false);
                    }
                    else if (_currentMoveArguments.AreAllRequestsDone)
                    {
                        _moveLinearDoorRequestExecutor.HandleResult(true);
                    }
                }
                else
                {
                    Logger.DebugFormat("No ongoing request. Ignoring result: {0}", doorStatus);
                }
            }
        }

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            // A device matching both the type and the required interface version is used;
            // otherwise a second lookup without the version tells a missing device apart from an
            // incompatible one.
            var doorDevice = GetDoorDevice(rpcDeviceLookup, _deviceType);
            if (doorDevice == null)
            {
                // Find the door device ignoring the device version
                doorDevice = GetDoorDeviceWithoutVersionCheck(rpcDeviceLookup, _deviceType);
                if (doorDevice == null)
                {
                    return RpcDeviceServiceStartResult.Unavailable;
                }
                // The door device is present, but its interface version does not match
                return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
            }
            lock (_lock)
            {
                // The proxy is built for the found node id and published through _proxy, which
                // every later call reads.
                var doorProxy = _doorProxyFactory(doorDevice.NodeId, _dispatcher, _deviceType);
                _proxy.Set(doorProxy);
            }

            return RpcDeviceServiceStartResult.Success;
        }

        private static IRpcDevice GetDoorDevice(IRpcDeviceLookup loopup, DeviceType doorType)
        {
            var devices = loopup.Lookup(DoorDeviceProtocol, RequiredInterfaceVersion);
            // Returns the first device of the requested type, or null when none match.
            return devices.FirstOrDefault(i => i.DeviceType == doorType);
        }

        private static IRpcDevice GetDoorDeviceWithoutVersionCheck(IRpcDeviceLookup loopup, DeviceType doorType)
        {
            var devices = loopup.Lookup(DoorDeviceProtocol);
            return devices.FirstOrDefault(i => i.DeviceType == doorType);
        }

        protected override void OnShuttingDown()
        {
            // The proxy is released before the pending move is failed, so that move's callback
            // gets a failure with the shutdown message.
            ReleaseResources();
            _moveLinearDoorRequestExecutor.Fail("LinearDoor Shutdown");
        }

        protected override void OnDisposing()
        {
            base.OnDisposing();
            // Any pending move is failed before the executor is disposed.
            _moveLinearDoorRequestExecutor.Fail("LinearDoor Disposal");
            _moveLinearDoorRequestExecutor.Dispose();
        }

        protected override void ReleaseResources()
        {
            _proxy.Release();
        }

        /// <summary>
        /// Accepts actual widths up to two units either side, inclusive: for an expected 50, values
        /// 48 to 52 pass and 53 fails. The byte is widened to int, so an expected 0 allows down to
        /// -2 without wrapping.
        /// </summary>
        public static bool IsWidthWithinTolerance(byte expectedWidth, int actualWidth)
        {
            if (actualWidth > expectedWidth + 2)
            {
                return false;
            }
            if (actualWidth < expectedWidth - 2)
            {
                return false;
            }

            return true;
        }

        internal class MoveArguments
        {
            /// <summary>
            /// Doors still waiting to reach their target width. This is the caller's dictionary
            /// itself, so RegisterChange removes entries from it.
            /// </summary>
            private readonly IDictionary<DoorIdentifier, int> _doorsToBeMoved;

            internal MoveArguments(IDictionary<DoorIdentifier, int> doorsToBeMoved)
            {
                _doorsToBeMoved = doorsToBeMoved;

                // Keys and Values of one dictionary enumerate in matching order, so the i-th
                // identifier pairs with the i-th width. Both sequences are lazy and read
                // _doorsToBeMoved at the moment they are enumerated.
                IdentifierIndex = doorsToBeMoved.Keys.Select(id => (ushort)id.ToIdentifier());
                OpeningWidthInPercent = doorsToBeMoved.Values.Select(percent => checked((byte)percent));
            }

            internal IEnumerable<ushort> IdentifierIndex
            {
                get;
                private set;
            }

            internal IEnumerable<byte> OpeningWidthInPercent
            {
                get;
                private set;
            }

            internal void RegisterChange(DoorIdentifier doorIdentifier, Status doorStatus, byte actualOpeningWidth)
            {
                int expectedOpeningWidth;
                // Doors not in the move, or already removed after finishing, are ignored.
                if (_doorsToBeMoved.TryGetValue(doorIdentifier, out expectedOpeningWidth))
                {
                    switch (doorStatus)
                    {
                        case Status.Closing:
                        case Status.OpeningToApert:
                        case Status.OpeningEntirely:
                            // waiting for the door to open, no state change needed.
                            break;
                        case Status.Closed:
                        case Status.OpenRight:
                        case Status.OpenLeft:
                        case Status.Open:
                            // A final position counts as done only when the measured width is
                            // within tolerance of the target; for example, a Close target of 0
                            // with a measured 1 removes the door.
                            if (IsWidthWithinTolerance(checked((byte)expectedOpeningWidth), actualOpeningWidth))
                            {
                                _doorsToBeMoved.Remove(doorIdentifier);
                            }
                            else
                            {
                                IsAnyRequestFailed = true;
                            }
                            break;
                        case Status.Error:
                            IsAnyRequestFailed = true;
                            break;
                        default:
                            // An unknown status throws out of HandleOnStatusChanged, and the lock
                            // statement still releases _lock.
                            throw new ArgumentOutOfRangeException("doorStatus");
                    }
                }
            }

            internal bool AreAllRequestsDone
            {
                // True once every door has been removed by a final status within tolerance; an
                // empty move counts as done at the first status change it sees.
                get { return _doorsToBeMoved.Count == 0; }
            }

            internal bool IsAnyRequestFailed
            {
                // Once set, this stays true for the rest of the move.
                get;
                private set;
            }
        }
    }
}
