namespace PRIRONOR.DaVinci.Devices.Door
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    using DaVinci.Base.Helpers;
    using DaVinci.Base.Post;
    using DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;
    using Spectra.BaseFramework;

    /// <summary>
    /// Represents a spectra door.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public sealed class Door : IDoor, IRpcDeviceService, IDisposable, IDoorCallbackServer
    {
        #region Fields

        /// <summary>
        /// Shared by all Door instances; used to log cache refresh failures and every incoming
        /// status update.
        /// </summary>
        private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(Door));

        /// <summary>
        /// Doors listed here are dropped from AvailableDoors, so every availability check rejects
        /// them and Close() never touches them. Enumerated on every AvailableDoors call, so it must
        /// not be null.
        /// </summary>
        private readonly IEnumerable<DoorIdentifier> _hiddenDoors;
        private readonly IRadialDoor _radialDoor;
        private readonly IAnalyticalDoor _analyticalDoor;
        /// <summary>
        /// Last known status per door, filled by UpdateDoorStateCache and by device callbacks. Read
        /// and written only under _lockObject, because callbacks arrive on another thread than the
        /// public API.
        /// </summary>
        private readonly Dictionary<DoorIdentifier, Status> _doorStates = new Dictionary<DoorIdentifier, Status>();
        private readonly ThreadSafeReference<IDoorCallbackStub> _doorCallbackStubReference = new ThreadSafeReference<IDoorCallbackStub>();

        private readonly object _lockObject = new object();

        #endregion Fields

        #region inits

        /// <summary>
        /// Initializes a new instance of the Door class.
        /// </summary>
        /// <param name="doorProxyFactory">Device Proxy Factory, delegate to call to create Device proxy</param>
        /// <param name="doorCallbackStubFactory">The door callback stub factory.</param>
        /// <param name="dispatcher">RPC Dispatcher to Handle Incoming RPC calls from device.</param>
        /// <param name="timerFactory">The timer factory.</param>
        /// <param name="backgroundWorker">The background worker.</param>
        /// <param name="hiddenDoors">The doors that should be hidden.</param>
        public Door(
            DoorProxyFactory doorProxyFactory,
            StubFactory<IDoorCallbackServer, IDoorCallbackStub> doorCallbackStubFactory,
            IRpcDispatcher dispatcher,
            ITimerFactory timerFactory,
            IWorker backgroundWorker,
            IEnumerable<DoorIdentifier> hiddenDoors)
            : this(
                doorCallbackStubFactory,
                dispatcher,
                hiddenDoors,
                () =>
                    {
                        // The factory lambdas let the internal constructor take substitutes for
                        // both door drivers while this public path builds the real ones.
                        return new RadialDoor(doorProxyFactory, dispatcher, timerFactory, backgroundWorker);
                    },
                () =>
                    {
                        return new AnalyticalDoor(doorProxyFactory, dispatcher, timerFactory, backgroundWorker);
                    })
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Door"/> class.
        /// </summary>
        /// <param name="doorCallbackStubFactory">The door callback stub factory.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="hiddenDoors">The hidden doors.</param>
        /// <param name="radialDoorFactory">The radial door factory.</param>
        /// <param name="analyticalDoorFactory">The analytical door factory.</param>
        internal Door(StubFactory<IDoorCallbackServer, IDoorCallbackStub> doorCallbackStubFactory, IRpcDispatcher dispatcher, IEnumerable<DoorIdentifier> hiddenDoors, RadialDoorFactory radialDoorFactory, AnalyticalDoorFactory analyticalDoorFactory)
        {
            this._radialDoor = radialDoorFactory();
            this._analyticalDoor = analyticalDoorFactory();
            this._hiddenDoors = hiddenDoors;

            // The callback stub is built with this instance as its server, so device status
            // updates reach OnDoorStatusUpdate. Passing this out of the constructor is why the
            // drivers are created first.
            var doorCallbackStub = doorCallbackStubFactory(this, dispatcher);
            this._doorCallbackStubReference.Set(doorCallbackStub);
        }

        #endregion inits

        #region IRpcDeviceService

        /// <summary>
        /// Gets automatically triggered when the service state changes.
        /// <remarks>Unsubscribe with the Dispatcher if you want to stop the completion.</remarks>
        /// </summary>
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged
        {
            // Add and remove both throw, so any consumer that subscribes generically to rpc
            // devices fails at once instead of waiting for events that never come.
            add
            {
                throw new NotSupportedException("Door is not really an rpc device and does not support Device Status Change events");
            }

            remove
            {
                throw new NotSupportedException("Door is not really an rpc device and does not support Device Status Change events");
            }
        }

        /// <summary>
        /// Starts door
        /// </summary>
        /// <param name="rpcDeviceLookup">Lookup repository</param>
        /// <returns>The result of starting the radial door, or of the analytical door if the radial door is unavailable.</returns>
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            // The radial driver is started first; the analytical driver is started only when the
            // radial one reports Unavailable, so a machine is treated as having one kind of door
            // or the other.
            RpcDeviceServiceStartResult rpcDeviceServiceStartResult = ((IRpcDeviceService)this._radialDoor).Start(rpcDeviceLookup);

            if (rpcDeviceServiceStartResult == RpcDeviceServiceStartResult.Unavailable)
            {
                rpcDeviceServiceStartResult = ((IRpcDeviceService)this._analyticalDoor).Start(rpcDeviceLookup);
            }

            // Fill the cache right after start so GetDoorStatus for a sliding door finds an entry;
            // before this runs, its dictionary lookup throws KeyNotFoundException.
            this.UpdateDoorStateCache();
            return rpcDeviceServiceStartResult;
        }

        /// <summary>
        /// Manually initializes this Door device.
        /// Method should block till the Door is initialized.
        /// </summary>
        public void Initialize()
        {
            // Initialization means closing every available, non-hidden door.
            this.Close();
        }

        /// <summary>
        /// Updates the door state cache.
        /// </summary>
        public void UpdateDoorStateCache()
        {
            // Snapshot the list, since AvailableDoors builds a new list from the current
            // availability on each call.
            var availableInnerDoorIdentifiers = this.AvailableDoors.ToList();

            foreach (var identifier in availableInnerDoorIdentifiers)
            {
                Status status;
                try
                {
                    if (identifier == DoorIdentifier.Radial)
                    {
                        status = ((IGeneralDoorProperties)_radialDoor).GetDoorStatus(DoorIdentifier.Radial);
                    }
                    else
                    {
                        status = ((IGeneralDoorProperties)_analyticalDoor).GetDoorStatus(identifier);
                    }
                }
                catch (SpectraException sEx)
                {
                    // A failed read is stored as Error, so one unreachable door does not stop the
                    // refresh of the others.
                    status = Status.Error;

                    Logger.Error(StringHelper.Format("UpdateDoorStateCache for {0} failed.", identifier), sEx);

                    // Forward the Error to the drivers as well, since no device callback will
                    // report this failure.
                    this.HandleOnStatusChanged(status, identifier);
                }

                // The third argument is false because a refresh is never treated as triggered by
                // push-pull.
                this.UpdateDoorStateInCache(identifier, status, false);
            }
        }

        /// <summary>
        /// Updates the door state in cache.
        /// </summary>
        /// <param name="identifier">The identifier of the door that has to be updated in cache.</param>
        /// <param name="actualDoorState">State of the actual door.</param>
        /// <param name="isPushPullTriggered">if set to <c>true</c> [is push pull triggered].</param>
        private void UpdateDoorStateInCache(DoorIdentifier identifier, Status actualDoorState, bool isPushPullTriggered)
        {
            lock (this._lockObject)
            {
                if (this._doorStates.ContainsKey(identifier))
                {
                    // Equal status returns before the event, so DoorStatusChanged fires only on a
                    // real change or the first entry for a door.
                    if (this._doorStates[identifier] == actualDoorState)
                    {
                        return;
                    }

                    this._doorStates[identifier] = actualDoorState;
                }
                else
                {
                    this._doorStates.Add(identifier, actualDoorState);
                }
            }

            // Raised outside the lock so handlers that call back into this class cannot deadlock
            // on _lockObject.
            this.DoorStatusChanged.Raise(this, new DoorStatusChangedEventArgs(identifier, actualDoorState, isPushPullTriggered));
        }

        /// <summary>
        /// Releases resources currently being used.
        /// </summary>
        public void Dispose()
        {
            // Release the callback stub first so no device callback lands on drivers that are
            // being disposed.
            this._doorCallbackStubReference.Release();

            this._radialDoor.Dispose();
            this._analyticalDoor.Dispose();
        }

        /// <summary>
        /// Shutdowns the door.
        /// </summary>
        public void Shutdown()
        {
            ((IRpcDeviceService)this._radialDoor).Shutdown();
            ((IRpcDeviceService)this._analyticalDoor).Shutdown();
        }

        /// <summary>
        /// Deactivates the door.
        /// </summary>
        public void Deactivate()
        {
            ((IRpcDeviceService)this._radialDoor).Deactivate();
            ((IRpcDeviceService)this._analyticalDoor).Deactivate();
        }

        /// <summary>
        /// Gets a value indicating whether the remote device is available for call.
        /// </summary>
        /// <returns>
        /// True if the device is available; false otherwise.
        /// </returns>
        public bool IsAvailable
        {
            get
            {
                // The composite counts as available when either driver is.
                return ((IRpcDeviceService)this._radialDoor).IsAvailable
                    || ((IRpcDeviceService)this._analyticalDoor).IsAvailable;
            }
        }

        /// <summary>
        /// Gets the status of the RPC device service
        /// </summary>
        public ServiceStatus ServiceStatus
        {
            get
            {
                // The radial driver wins when both are available, matching the order used in
                // Start.
                if (((IRpcDeviceService)this._radialDoor).IsAvailable)
                {
                    return ((IRpcDeviceService)this._radialDoor).ServiceStatus;
                }
                else if (((IRpcDeviceService)this._analyticalDoor).IsAvailable)
                {
                    return ((IRpcDeviceService)this._analyticalDoor).ServiceStatus;
                }

                return ServiceStatus.Deactivated;
            }
        }

        /// <summary>
        /// Gets the model number of the door
        /// </summary>
        public Model? Model
        {
            get 
            {
                if (((IRpcDeviceService)this._radialDoor).IsAvailable)
                {
                    return this._radialDoor.Model;
                }
                else if (((IRpcDeviceService)this._analyticalDoor).IsAvailable)
                {
                    // Whenever the analytical driver serves the doors, the model is reported as
                    // Master70 without asking the device.
                    return Generated.Model.Asymmetric;
                }

                // Null means neither driver is available, so no model is known.
                return null;
            }
        }
        #endregion IRpcDeviceService

        #region IRadialDoor

        /// <summary>
        /// Sends the command to the Door. (Blocking API)
        /// </summary>
        /// <param name="command">Door command.</param>
        /// <returns>
        /// true, if successful otherwise false
        /// </returns>
        public bool SendCommand(Command command)
        {
            // Only open commands raise DoorCommandStarted here; Close callers such as Close(doors)
            // raise it themselves before calling this, so it is not raised twice.
            if (command == Command.OpenLeft || command == Command.OpenRight)
            {
                var e = new DoorCommandEventArgs(DoorIdentifier.Radial, DoorCommandType.Open);

                this.DoorCommandStarted.Raise(this, e);
            }

            return this._radialDoor.SendCommand(command);
        }

        /// <summary>
        /// Sends the command to the Door. (Asynchronous API)
        /// </summary>
        /// <param name="command">Door command.</param>
        /// <param name="onCommandFinished">AsyncCallback to be called when the asynchronous command is finished.</param>
        public void SendCommand(Command command, AsyncCallback<bool> onCommandFinished)
        {
            // Same rule as the blocking overload: only open commands raise DoorCommandStarted
            // here.
            if (command == Command.OpenLeft || command == Command.OpenRight)
            {
                var e = new DoorCommandEventArgs(DoorIdentifier.Radial, DoorCommandType.Open);

                this.DoorCommandStarted.Raise(this, e);
            }

            this._radialDoor.SendCommand(command, onCommandFinished);
        }

        #endregion

        #region IAnalyticalDoor

        /// <summary>
        /// Opens the specified door(s) by the given number of steps.
        /// The steps can be negative - which effectively results in closing the doors.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorsToBeOpened">Specifies the doors and the number of steps they should be opened. (for the MasY65 Spectra this has always to be a single door; for the Master70 the doors are specified as Top...)</param>
        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened)
        {
            // Every key is checked before any event is raised, so an unavailable door fails the
            // whole call with no partial events.
            this.CheckIfAvailable(doorsToBeOpened.Keys);

            foreach (var pair in doorsToBeOpened)
            {
                var doorId = pair.Key;
                var e = new DoorCommandEventArgs(doorId, DoorCommandType.Open);

                this.DoorCommandStarted.Raise(this, e);
            }

            this._analyticalDoor.Open(doorsToBeOpened);
        }

        /// <summary>
        /// Opens the specified door(s) by the given number of steps.
        /// The steps can be negative - which effectively results in closing the doors.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorsToBeOpened">Specifies the doors and the number of steps they should be opened. (for the MasY65 Spectra this has always to be a single door; for the Master70 the doors are specified as Top...)</param>
        /// <param name="onOpenFinished">
        /// This event handler is executed when the Open command is finished by this door.
        /// </param>
        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback<bool> onOpenFinished)
        {
            // Checked up front like the blocking overload, so onOpenFinished is never called when
            // the check throws.
            this.CheckIfAvailable(doorsToBeOpened.Keys);

            foreach (var pair in doorsToBeOpened)
            {
                var doorId = pair.Key;
                var e = new DoorCommandEventArgs(doorId, DoorCommandType.Open);

                this.DoorCommandStarted.Raise(this, e);
            }

            this._analyticalDoor.Open(doorsToBeOpened, onOpenFinished);
        }

        /// <summary>
        /// Closes the specified door(s)
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorsToBeClosed">The doors to be closed.</param>
        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed)
        {
            // The availability check enumerates the input once before the array copy, so a lazy
            // sequence is evaluated twice.
            this.CheckIfAvailable(doorsToBeClosed);

            var doorIdList = doorsToBeClosed as DoorIdentifier[] ?? doorsToBeClosed.ToArray();

            // Empty input is a no-op and raises no events.
            if (!doorIdList.Any())
            {
                return;
            }

            foreach (var doorId in doorIdList)
            {
                var e = new DoorCommandEventArgs(doorId, DoorCommandType.Close);

                this.DoorCommandStarted.Raise(this, e);
            }

            // Only the first id picks the driver. A list that starts with Radial closes only the
            // radial door, and a Radial entry later in the list goes to the analytical driver.
            if (doorIdList.First() == DoorIdentifier.Radial)
            {
                this.SendCommand(Command.Close);
            }
            else
            {
                this._analyticalDoor.Close(doorIdList);
            }
        }

        /// <summary>
        /// Closes the specified door(s)
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorsToBeClosed">The doors to be closed.</param>
        /// <param name="onCloseFinished">
        /// This event handler is executed when the Close command is finished by this door.
        /// </param>
        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished)
        {
            this.CheckIfAvailable(doorsToBeClosed);

            var doorIdList = doorsToBeClosed as DoorIdentifier[] ?? doorsToBeClosed.ToArray();

            if (!doorIdList.Any())
            {
                // With nothing to close, the callback is still completed with true so callers
                // waiting on it are released.
                AsyncResult<bool>.NotifyCompleted(onCloseFinished, true);

                return;
            }

            foreach (var doorId in doorIdList)
            {
                var e = new DoorCommandEventArgs(doorId, DoorCommandType.Close);

                this.DoorCommandStarted.Raise(this, e);
            }

            // Same first-element routing as the blocking overload; the radial path passes the
            // callback through SendCommand.
            if (doorIdList.First() == DoorIdentifier.Radial)
            {
                this.SendCommand(Command.Close, onCloseFinished);
            }
            else
            {
                this._analyticalDoor.Close(doorIdList, onCloseFinished);
            }
        }

        /// <summary>
        /// Closes all available doors.
        /// </summary>
        public void Close()
        {
            // Hidden doors are not in AvailableDoors, so they are never closed here.
            var innerAvailableDoors = this.AvailableDoors.ToList();
            this.Close(innerAvailableDoors);
        }

        /// <summary>
        /// Sets the push pull opening width.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorIdentifier">Door identifier.</param>
        /// <param name="openingWidth">Width of the opening.</param>
        public void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth)
        {
            // The radial door is accepted by this check but is still sent to the analytical
            // driver.
            this.CheckIfAvailable(new[] { doorIdentifier });

            this._analyticalDoor.SetPushPullOpeningWith(doorIdentifier, openingWidth);
        }

        /// <summary>
        /// Sets the push pull activation.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorIdentifier">Door identifier.</param>
        /// <param name="enablePushPull">if set to <c>true</c>, [enable pull pull].</param>
        public void SetPushPullActivation(DoorIdentifier doorIdentifier, bool enablePushPull)
        {
            this.CheckIfAvailable(new[] { doorIdentifier });

            this._analyticalDoor.SetPushPullActivation(doorIdentifier, enablePushPull);
        }

        /// <summary>
        /// Gets the door status.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorIdentifier">Door identifier.</param>
        /// <returns>
        /// current door status
        /// </returns>
        public Status GetDoorStatus(DoorIdentifier doorIdentifier)
        {
            // Throws ArgumentException for a hidden or unavailable door before any status is read.
            this.CheckIfAvailable(new[] { doorIdentifier });

            // The radial status is always read live from the device; only sliding doors are served
            // from the cache.
            if (doorIdentifier == DoorIdentifier.Radial)
            {
                return ((IGeneralDoorProperties)this._radialDoor).GetDoorStatus(DoorIdentifier.Radial);
            }

            Status doorStatus;
            lock (this._lockObject)
            {
                // Indexer lookup: throws KeyNotFoundException if no status has been cached yet for
                // this door.
                doorStatus = this._doorStates[doorIdentifier];
            }

            return doorStatus;
        }

        /// <summary>
        /// Gets the available doors.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <value>
        /// The available doors.
        /// </value>
        public IEnumerable<DoorIdentifier> AvailableDoors
        {
            get
            {
                var result = new List<DoorIdentifier>();

                if (((IRpcDeviceService)this._radialDoor).IsAvailable)
                {
                    result.Add(DoorIdentifier.Radial);
                }

                if (((IRpcDeviceService)this._analyticalDoor).IsAvailable)
                {
                    // Sliding door ids come straight from the analytical driver, so the composite
                    // list follows whatever it reports.
                    result.AddRange(this._analyticalDoor.AvailableDoors);
                }

                // List.Remove drops only the first match and ignores ids not in the list, so
                // hiding an absent door does nothing.
                foreach (var doorIdToBeHidden in this._hiddenDoors)
                {
                    result.Remove(doorIdToBeHidden);
                }

                return result;
            }
        }

        #endregion IAnalyticalDoor

        #region IGeneralDoorProperties

        /// <summary>
        /// Gets the current door opening width.
        /// </summary>
        /// <remarks>by Analytical.</remarks>
        /// <param name="doorIdentifier">Identifier of door.</param>
        /// <returns>
        /// Opening width.
        /// </returns>
        public int GetOpeningWidth(DoorIdentifier doorIdentifier)
        {
            this.CheckIfAvailable(new[] { doorIdentifier });

            // Stays 0 if neither driver is available, though the check above already throws in
            // that case.
            int openingWidth = 0;

            if (((IRpcDeviceService)this._radialDoor).IsAvailable)
            {
                openingWidth = ((IGeneralDoorProperties)this._radialDoor).GetOpeningWidth(doorIdentifier);
            }

            // When both drivers are available the analytical value overwrites the radial one.
            if (((IRpcDeviceService)this._analyticalDoor).IsAvailable)
            {
                openingWidth = ((IGeneralDoorProperties)this._analyticalDoor).GetOpeningWidth(doorIdentifier);
            }

            return openingWidth;
        }

        #endregion IGeneralDoorProperties

        #region IDoor

        /// <summary>
        /// Is triggered when the door status changes
        /// </summary>
        public event EventHandler<DoorStatusChangedEventArgs> DoorStatusChanged;

        /// <summary>
        /// Is triggered when the door status is not moving anymore (i.e. the opening/closing procedures is finished)
        /// </summary>
        public event EventHandler<DoorCommandEventArgs> DoorCommandFinished;

        /// <summary>
        /// Fires the door command finished event.
        /// </summary>
        /// <param name="doorIdentifier">The door identifier.</param>
        /// <param name="doorCommandType">Type of the door command.</param>
        private void FireDoorCommandFinished(DoorIdentifier doorIdentifier, DoorCommandType doorCommandType)
        {
            // Copy the delegate first so an unsubscribe on another thread between the null check
            // and the call cannot cause a NullReferenceException.
            var currentDoorCommandFinished = this.DoorCommandFinished;

            if (currentDoorCommandFinished != null)
            {
                currentDoorCommandFinished(this, new DoorCommandEventArgs(doorIdentifier, doorCommandType));
            }
        }

        /// <summary>
        /// Is triggered when a door command is started.
        /// </summary>
        public event EventHandler<DoorCommandEventArgs> DoorCommandStarted;

        #endregion IDoor

        #region IDoor Door Proxy Status Update

        /// <summary>
        /// Handles the on status changed.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="doorIdentifier">The identifier of the door whose status is changed.</param>
        public void HandleOnStatusChanged(Status status, DoorIdentifier doorIdentifier)
        {
            // Status changes are forwarded to every available driver, with the door id left for
            // each driver to match.
            if (((IRpcDeviceService)this._radialDoor).IsAvailable)
            {
                this._radialDoor.HandleOnStatusChanged(status, doorIdentifier);
            }

            if (((IRpcDeviceService)this._analyticalDoor).IsAvailable)
            {
                this._analyticalDoor.HandleOnStatusChanged(status, doorIdentifier);
            }
        }

        #endregion IDoor Door Proxy Status Update

        #region IDoorCallbackServer Members

        /// <summary>
        /// Called when a door changes its status.
        /// </summary>
        /// <param name="identifier">The door identifier.</param>
        /// <param name="status">The door status.</param>
        /// <param name="isPushPullTriggered">if set to <c>true</c> doors are getting opened by push pull.</param>
        [RpcRequestHandler("BusinessWorker")]
        public void OnDoorStatusUpdate(Identifier identifier, Status status, bool isPushPullTriggered)
        {
            // Throws ArgumentException for an identifier with no mapping, before any state
            // changes.
            var doorId = identifier.ToDoorIdentifier();

            // Read before the cache update, because the finished events below compare the new
            // status with the old one.
            Status? previousStatus = null;
            
            lock (this._lockObject)
            {
                if (this._doorStates.ContainsKey(doorId))
                {
                    previousStatus = this._doorStates[doorId];
                }
            }

            Logger.InfoFormat("OnDoorStatusUpdate: {0}: {1} (push/pull: {2})", doorId, status, isPushPullTriggered);

            // The cache is updated before the start and finished events, so their handlers see the
            // new state through GetDoorStatus.
            this.UpdateDoorStateInCache(doorId, status, isPushPullTriggered);

            // Push-pull motion has no command from this class, so the start event is made up here
            // from the reported motion.
            if (isPushPullTriggered)
            {
                if (IsOpeningStatus(status))
                {
                    // Generate a opening start command since it was triggered by push-pull
                    this.DoorCommandStarted.Raise(this, new DoorCommandEventArgs(doorId, DoorCommandType.Open));
                }
                else if (IsClosingStatus(status))
                {
                    // Generate a closing start command since it was triggered by push-pull
                    this.DoorCommandStarted.Raise(this, new DoorCommandEventArgs(doorId, DoorCommandType.Close));
                }
            }

            //Notify commands cause previous status is still known
            if (!IsMovingStatus(status) && previousStatus.HasValue)
            {
                // A command counts as finished when a moving status turns into a still one. The
                // first update for a door has no previous status and fires nothing; Opening
                // followed by Closing fires neither.
                if (IsOpeningStatus(previousStatus.Value))
                {
                    this.FireDoorCommandFinished(doorId, DoorCommandType.Open);
                }
                else if (IsClosingStatus(previousStatus.Value))
                {
                    this.FireDoorCommandFinished(doorId, DoorCommandType.Close);
                }
            }

            // The drivers are told last, after the cache and the events.
            this.HandleOnStatusChanged(status, doorId);
        }

        private static bool IsOpeningStatus(Status status)
        {
            // Both opening states count as one Open command for the start and finished events.
            return (status == Status.OpeningEntirely || status == Status.OpeningToApert);
        }

        private static bool IsClosingStatus(Status status)
        {
            return (status == Status.Closing);
        }

        private static bool IsMovingStatus(Status status)
        {
            return IsOpeningStatus(status) || IsClosingStatus(status);
        }

        #endregion IDoorCallbackServer Members

        #region Common

        /// <summary>
        /// Checks if door(s) are available.
        /// </summary>
        /// <param name="doors">The doors.</param>
        private void CheckIfAvailable(IEnumerable<DoorIdentifier> doors)
        {
            // Built once per call, so every door in the request is checked against the same
            // snapshot.
            var availableInnerDoors = this.AvailableDoors.ToList();

            foreach (var doorIdentifier in doors)
            {
                if (!availableInnerDoors.Contains(doorIdentifier))
                {
                    // The same error covers a hidden door and one whose driver is unavailable.
                    throw new ArgumentException(StringHelper.Format("{0} door is not supported or available.", doorIdentifier));
                }
            }
        }

        #endregion Common
    }
}
