/*
 * Presents an analytical door device as a suspended door. Service lifecycle calls go to an inner
 * AnalyticalDoor, and a lock-guarded cache holds the last status of each door, fed by RPC status
 * callbacks, by a poll after Start and by a width check after initialization. Initialize follows
 * the configured strategy: it either opens every available door to full width asynchronously and
 * marks initialization done in either completion callback, or it calls Close and marks it done at
 * once. Operations for other door kinds only validate against an always-empty door set or throw
 * outright. GetDoorStatus needs Start or a status callback to have filled the cache first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base.Config;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtSics;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.OperatingSystemInterface;
using PRIRONOR.Spectra.DdkWrapper;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Devices.Door
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class BaseSuspendedAnalyticalDoor : ISuspendedDoor, IDoorCallbackServer
    {
        #region Fields

        /// <summary>
        /// The logger is keyed to SuspendedClosableAnalyticalDoor, so entries from this class
        /// appear under that logger name.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SuspendedClosableAnalyticalDoor));

        /// <summary>
        /// Used both as the opening width requested for every door in Initialize and as the
        /// expected width checked afterwards; it passes through Convert.ToByte, so it must stay
        /// within 0..255.
        /// </summary>
        private const int FullOpenWidth = 100;

        /// <summary>
        /// Holds the callback stub created in the constructor until Dispose releases it.
        /// </summary>
        private readonly ThreadSafeReference<IDoorCallbackStub> _doorCallbackStubReference =
            new ThreadSafeReference<IDoorCallbackStub>();

        /// <summary>
        /// Maps each door to its last known status; every read and write goes through _lockObject,
        /// because callbacks write it while GetDoorStatus reads it.
        /// </summary>
        private readonly Dictionary<DoorIdentifier, Status> _doorStates;

        private readonly DoorInitializationStrategy _doorInitializationStrategy;

        private readonly object _lockObject = new Object();

        /// <summary>
        /// Volatile so that a value set inside an asynchronous open callback is visible to readers
        /// of IsInitialized on other threads.
        /// </summary>
        private volatile bool _isInitialized;

        #endregion


        protected BaseSuspendedAnalyticalDoor(DoorProxyFactory doorProxyFactory, 
            StubFactory<IDoorCallbackServer, IDoorCallbackStub> doorCallbackStubFactory, IRpcDispatcher dispatcher, 
            ITimerFactory timerFactory, IWorker backgroundWorker, DoorInitializationStrategy doorInitializationStrategy)
        {
            AnalyticalDoor = new AnalyticalDoor(doorProxyFactory, dispatcher, timerFactory, backgroundWorker);

            _doorStates = new Dictionary<DoorIdentifier, Status>();

            // The stub is built with this instance as its server, which lets the dispatcher
            // deliver OnDoorStatusUpdate calls here.
            var stub = doorCallbackStubFactory(this, dispatcher);
            _doorCallbackStubReference.Set(stub);
            _doorInitializationStrategy = doorInitializationStrategy;
        }

        #region Properties

        protected IAnalyticalDoor AnalyticalDoor { get; private set; }

        protected bool IsInitialized
        {
            get { return _isInitialized; }
        }

        #endregion


        /// <summary>
        /// Caches the status before forwarding it to the inner door, so the cache already holds the
        /// new value while that handler runs; isPushPullTriggered is not used.
        /// </summary>
        [RpcRequestHandler("BusinessWorker")]
        public virtual void OnDoorStatusUpdate(Identifier identifier, Status status, bool isPushPullTriggered)
        {
            var doorIdentifier = identifier.ToDoorIdentifier();

            UpdateDoorStateCache(doorIdentifier, status);

            AnalyticalDoor.HandleOnStatusChanged(status, doorIdentifier);
        }

        /// <summary>
        /// Throws on the first door that the inner door does not list as available; an empty
        /// sequence passes.
        /// </summary>
        protected void CheckIfSuspended(IEnumerable<DoorIdentifier> doors)
        {
            foreach (var door in doors)
            {
                if (!SuspendedDoors.Contains(door))
                {
                    throw new ArgumentException("'{0}' door is not supported or available.".Format(door));
                }
            }
        }
        #region ISuspendedDoor

        /// <summary>
        /// Unlike AvailableDoors further down, this reports the doors of the inner analytical door.
        /// </summary>
        public IEnumerable<DoorIdentifier> SuspendedDoors
        {
            get
            {
                return AnalyticalDoor.AvailableDoors;
            }
        }


        public void Initialize()
        {
            switch (_doorInitializationStrategy)
            {
                case DoorInitializationStrategy.OpenDoorsAndShowErrors:
                    // Maps every available door to FullOpenWidth; for example, doors A and B
                    // become {A: 100, B: 100}.
                    var doorsToOpen = AnalyticalDoor.AvailableDoors.ToDictionary(
                        identifier => identifier,
                        identifier => FullOpenWidth);

                    // _isInitialized is not set here but later, by whichever of the two callbacks
                    // passed here runs.
                    AnalyticalDoor.Open(
                        doorsToOpen,
                        asyncResult => asyncResult.HandleWithNotCompleted(OnDoorOpened, OnDoorOpenFailed));
                    break;
                case DoorInitializationStrategy.CloseDoorsAndShowNoErrors:
                    // Close in this class throws InvalidOperationException, so without an override
                    // this strategy throws before _isInitialized is set.
                    Close();
                    _isInitialized = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException("DoorInitializationStrategy '" + _doorInitializationStrategy + "' unknown.");
            }
        }
               #endregion

        #region IRpcDeviceServer Impl

        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            // The cache is filled from the inner door's current statuses after Start, whatever
            // start result is returned.
            RpcDeviceServiceStartResult result = AnalyticalDoor.Start(rpcDeviceLookup);
            UpdateDoorStateCacheDuringStartup();
            return result;
        }

        public void Shutdown()
        {
            AnalyticalDoor.Shutdown();
        }

        public void Deactivate()
        {
            AnalyticalDoor.Deactivate();
        }

        public bool IsAvailable
        {
            get
            {
                return AnalyticalDoor.IsAvailable;
            }
        }

        public ServiceStatus ServiceStatus
        {
            get
            {
                return AnalyticalDoor.ServiceStatus;
            }
        }

        #endregion
        #region Not Supported Operations

        /// <summary>
        /// A new empty list is returned on each call, so CheckIfAvailable rejects every door. The
        /// Open, Close and push-pull members below therefore throw ArgumentException for any
        /// non-empty input and return without action for an empty one.
        /// </summary>
        public IEnumerable<DoorIdentifier> AvailableDoors
        {
            get
            {
                return new List<DoorIdentifier>();
            }
        }

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened)
        {
            CheckIfAvailable(doorsToBeOpened.Keys);
        }

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished)
        {
            CheckIfAvailable(doorsToBeOpened.Keys);
        }

        public virtual void Close(IEnumerable<DoorIdentifier> doorsToBeClosed)
        {
            CheckIfAvailable(doorsToBeClosed);
        }

        public virtual void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished)
        {
            CheckIfAvailable(doorsToBeClosed);
        }

        public void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth)
        {
            CheckIfAvailable(new[] { doorIdentifier });
        }

        public void SetPushPullActivation(DoorIdentifier doorIdentifier, bool enablePushPull)
        {
            CheckIfAvailable(new[] { doorIdentifier });
        }

        #endregion


        #region IRpcDeviceService Impl

        public event EventHandler<DoorStatusChangedEventArgs> DoorStatusChanged;

        public event EventHandler<DoorCommandEventArgs> DoorCommandFinished;

        public event EventHandler<DoorCommandEventArgs> DoorCommandStarted;
        #endregion

        #region IRadialDoor

        /// <summary>
        /// Reports Rotating only while the inner door is available, null otherwise.
        /// </summary>
        public Model? Model
        {
            get
            {
                if (AnalyticalDoor.IsAvailable)
                {
                    return Generated.Model.Rotating;
                }
                return null;
            }
        }

        public bool SendCommand(Command command)
        {
            throw new InvalidOperationException("Radial door is not supported!");
        }

        public void SendCommand(Command command, AsyncCallback<bool> onCommandFinished)
        {
            throw new InvalidOperationException("Radial door is not supported!");
        }

        #endregion

        #region IAnalyticalDoor Impl

        #region IGeneralDoorProperties Impl

        /// <summary>
        /// After validation the status is read from the cache; a valid door with no cached entry
        /// yet, before Start or any callback, makes the indexer throw KeyNotFoundException.
        /// </summary>
        public Status GetDoorStatus(DoorIdentifier doorIdentifier)
        {
            CheckIfSuspended(new[] { doorIdentifier });
            lock (_lockObject)
            {
                return _doorStates[doorIdentifier];
            }
        }

        /// <summary>
        /// Returns 0 without querying the inner door while it is unavailable.
        /// </summary>
        public int GetOpeningWidth(DoorIdentifier doorIdentifier)
        {
            CheckIfSuspended(new[] { doorIdentifier });
            var openingWidth = 0;
            if (AnalyticalDoor.IsAvailable)
            {
                openingWidth = AnalyticalDoor.GetOpeningWidth(doorIdentifier);
            }
            return openingWidth;
        }
        #endregion


        /// <summary>
        /// Does nothing; status changes reach the cache through OnDoorStatusUpdate instead.
        /// </summary>
        public void HandleOnStatusChanged(Status status, DoorIdentifier doorIdentifier)
        {
        }

        #endregion

        #region IDoorCallbackServer

        /// <summary>
        /// Throws unless a subclass overrides it; the CloseDoorsAndShowNoErrors strategy in
        /// Initialize relies on that override.
        /// </summary>
        public virtual void Close()
        {
            throw new InvalidOperationException("Close doors not supported!");
        }

        #endregion



        #region UpdateDoorStateCache

        /// <summary>
        /// This public overload does nothing; the private overload below does the caching.
        /// </summary>
        public void UpdateDoorStateCache()
        {
        }

        /// <summary>
        /// Inserts or overwrites, so a repeated status for the same door keeps only the newest
        /// value.
        /// </summary>
        private void UpdateDoorStateCache(DoorIdentifier identifier, Status actualDoorState)
        {
            lock (_lockObject)
            {
                if (_doorStates.ContainsKey(identifier))
                {
                    _doorStates[identifier] = actualDoorState;
                }
                else
                {
                    _doorStates.Add(identifier, actualDoorState);
                }
            }
        }
        #endregion


        #region Private Methods

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the stub, disposes the inner door and sets it to null so that a second Dispose
        /// skips it, then clears the cache under the lock.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                _doorCallbackStubReference.Release();

                if (AnalyticalDoor != null)
                {
                    AnalyticalDoor.Dispose();
                    AnalyticalDoor = null;
                }

                lock (_lockObject)
                {
                    _doorStates.Clear();
                }
            }
        }
        #endregion

        /// <summary>
        /// Checks against this class's empty AvailableDoors, not SuspendedDoors, so any door fails
        /// here.
        /// </summary>
        private void CheckIfAvailable(IEnumerable<DoorIdentifier> doors)
        {
            foreach (var door in doors)
            {
                if (!AvailableDoors.Contains(door))
                {
                    throw new ArgumentException("'{0}' door is not supported or available.".Format(door));
                }
            }
        }

        /// <summary>
        /// Marks initialization done, then checks each door's width against FullOpenWidth to decide
        /// what to cache.
        /// </summary>
        private void OnDoorOpened(AsyncResult<bool> result)
        {
            _isInitialized = true;
            UpdateDoorStateCacheAfterInitializtion(FullOpenWidth);
        }

        /// <summary>
        /// Rethrows the stored exception so that it can be caught by type. Only SpectraException is
        /// handled: it is logged at Warn, initialization is still marked done, and the cache is
        /// refreshed as after a success. Any other exception leaves this callback and
        /// _isInitialized stays false.
        /// </summary>
        private void OnDoorOpenFailed(AsyncResult<bool> result)
        {
            try
            {
                result.RethrowException();
            }
            catch (SpectraException ex)
            {
                Log.LogSpectraException(Level.Warn, "The door opening failed.",ex);
                _isInitialized = true;

                UpdateDoorStateCacheAfterInitializtion(FullOpenWidth);
            }
        }

        private void UpdateDoorStateCacheDuringStartup()
        {
            // Reads the status of each available door from the inner door and caches it.
            IEnumerable<DoorIdentifier> openDoors = AnalyticalDoor.AvailableDoors;
            foreach (var door in openDoors)
            {
                var actualDoorState = AnalyticalDoor.GetDoorStatus(door);
                UpdateDoorStateCache(door, actualDoorState);
            }
        }

        /// <summary>
        /// For each available door, the reported width is compared with the expected one. Within
        /// tolerance, the device's own status is cached; otherwise Status.Error is stored. For
        /// example, with 100 expected, a door whose width falls outside the tolerance is cached as
        /// Error whatever status it reports.
        /// </summary>
        private void UpdateDoorStateCacheAfterInitializtion(int expectedDoorOpeningWidh)
        {
            IEnumerable<DoorIdentifier> openDoors = AnalyticalDoor.AvailableDoors;
            foreach (var door in openDoors)
            {
                var actualOpeningWidh = AnalyticalDoor.GetOpeningWidth(door);

                if (LinearDoors.IsWidthWithinTolerance(Convert.ToByte(expectedDoorOpeningWidh), actualOpeningWidh))
                {
                    var actualDoorState = AnalyticalDoor.GetDoorStatus(door);
                    UpdateDoorStateCache(door, actualDoorState);
                }
                else
                {
                    UpdateDoorStateCache(door, Status.Error);
                }
            }
        }
        #endregion
    }
}
