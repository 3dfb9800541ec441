/*
 * Routes door commands and queries across four door boards behind one interface. Each request is
 * split by which board lists each door identifier in its AvailableDoors, and each part goes to
 * that board, either at once or as a deferred action run with the caller's callback. After
 * routing, the request is rejected if any identifier found no board. Board property changes are
 * passed on unchanged. Board service-status changes are moved onto the background worker, merged
 * across all boards by priority, and raised only when the merged value changes. Availability,
 * service status and start results are likewise merged from all boards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Collections;
using PRIRONOR.DaVinci.Base.Extensions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Logging;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtRpc;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback<bool>;

namespace PRIRONOR.DaVinci.Devices.Door
{
    internal sealed class AnalyticalDoor : IAnalyticalDoor
    {
        /// <summary>
        /// List order matters: Find-based lookups use the first board that lists an identifier,
        /// while Open, Close and HandleOnStatusChanged reach every board that lists it.
        /// </summary>
        private readonly List<LinearDoors> _linearDoors = new List<LinearDoors>();
        private readonly IWorker _backgroundWorker;
        /// <summary>
        /// Stays null until the first merged status is raised, so that first notification always
        /// goes out.
        /// </summary>
        private ServiceStatus? _lastNotifiedStatus;

        internal AnalyticalDoor(DoorProxyFactory doorProxyCreator, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker)
        {
            _linearDoors.Add(
                new LinearFlapDoor(doorProxyCreator, dispatcher, timerFactory, backgroundWorker));

            _linearDoors.Add(
                new LinearOuterDoors(doorProxyCreator, dispatcher, timerFactory, backgroundWorker));

            _linearDoors.Add(
                new LinearTopDoor(doorProxyCreator, dispatcher, timerFactory, backgroundWorker));

            _linearDoors.Add(
                new LinearInnerDoors(doorProxyCreator, dispatcher, timerFactory, backgroundWorker));

            // Dispose removes these same two handlers before it disposes the boards.
            _linearDoors.ForEach(doors => doors.PropertyChanged += DoorsOnPropertyChanged);
            _linearDoors.ForEach(doors => doors.ServiceStatusChanged += DoorsOnServiceStatusChanged);

            _backgroundWorker = backgroundWorker.ThrowIfNull("backgroundWorker");
        }

        #region IFrameworkAnalyticalDoor implementation

        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened)
        {
            // default(AsyncCallback) is null, which makes OpenInternal command each board directly
            // and not build deferred actions.
            OpenInternal(doorsToBeOpened, default(AsyncCallback));
        }

        public void Open(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback onOpenFinished)
        {
            OpenInternal(doorsToBeOpened, onOpenFinished);
        }

        private static void CheckOperationResult(IDictionary<DoorIdentifier, int> doorsToBeControlled, List<DoorIdentifier> controlledDoors)
        {
            CheckOperationResult(doorsToBeControlled.Keys.ToList(), controlledDoors);
        }

        /// <summary>
        /// controlledDoors holds the identifiers actually routed to boards. The message lists every
        /// requested identifier, not only the ones that were missing.
        /// </summary>
        private static void CheckOperationResult(IList<DoorIdentifier> doorsToBeControlled, List<DoorIdentifier> controlledDoors)
        {
            // An identifier listed by two boards is routed twice and appears twice in
            // controlledDoors, so the counts differ and this check also fails.
            if (HasSameItems(controlledDoors, doorsToBeControlled) == false)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture,
                    "Some of the door identifier(s) '{0}' are not supported.",
                    string.Join(", ", (from id in doorsToBeControlled select id.ToString()).ToArray())));
            }
        }

        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed)
        {
            CloseInternal(doorsToBeClosed, default(AsyncCallback));
        }

        public void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback onCloseFinished)
        {
            CloseInternal(doorsToBeClosed, onCloseFinished);
        }

        private void CheckIfAvailable()
        {
            if (IsAvailable == false)
            {
                throw new InvalidOperationException("No door is available or it is not yet initialized.");
            }
        }

        /// <summary>
        /// Compares the two collections as multisets: sorted copies must match element by element.
        /// [A, B] and [B, A] match, but [A] and [A, A] do not. List.Sort throws
        /// InvalidOperationException if T has no default ordering.
        /// </summary>
        public static bool HasSameItems<T>(IEnumerable<T> fist, IEnumerable<T> second)
        {
            var firstCollection = fist.ToList();
            var secondCollection = second.ToList();

            firstCollection.Sort();
            secondCollection.Sort();

            return firstCollection.SequenceEqual(secondCollection);
        }

        public void SetPushPullOpeningWith(DoorIdentifier doorIdentifier, int openingWidth)
        {
            CheckIfAvailable();

            // Only the first matching board is used, even if a later board also lists this
            // identifier.
            var doorsBoard = _linearDoors.Find(d => d.AvailableDoors.Contains(doorIdentifier));
            if (doorsBoard == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} door is not supported or available.", doorIdentifier));
            }

            doorsBoard.SetPushPullOpeningWith(doorIdentifier, openingWidth);
        }

        public void SetPushPullActivation(DoorIdentifier doorIdentifier, bool enablePushPull)
        {
            CheckIfAvailable();

            var doorsBoard = _linearDoors.Find(d => d.AvailableDoors.Contains(doorIdentifier));
            if (doorsBoard == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} door is not supported or available.", doorIdentifier));
            }

            doorsBoard.SetPushPullActivation(doorIdentifier, enablePushPull);
        }

        public Generated.Status GetDoorStatus(DoorIdentifier doorIdentifier)
        {
            CheckIfAvailable();

            var doorsBoard = _linearDoors.Find(d => d.AvailableDoors.Contains(doorIdentifier));
            if (doorsBoard == null)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "{0} door is not supported or available.", doorIdentifier));
            }

            return doorsBoard.GetDoorStatus(doorIdentifier);
        }

        public IEnumerable<DoorIdentifier> AvailableDoors
        {
            // Concatenated in board order, so an identifier listed by two boards appears twice.
            get { return _linearDoors.SelectMany(item => item.AvailableDoors); }
        }

        /// <summary>
        /// There is no availability check here. An identifier that no board lists results in no
        /// call at all.
        /// </summary>
        public void HandleOnStatusChanged(Generated.Status status, DoorIdentifier doorIdentifier)
        {
            var doors = GetDoorHandler(doorIdentifier);
            doors.DoForEach(door => door.HandleOnStatusChanged(status, doorIdentifier));
        }

        #endregion

        #region IFrameworkAnalyticalService implementation

        public bool IsAvailable
        {
            get { return _linearDoors.Any(item => item.IsAvailable); }
        }

        /// <summary>
        /// Merged by priority: Error, then NotInitialized, then Stopped, then Started. For example,
        /// boards reporting Started, Started, Error and Stopped give Error. Deactivated is returned
        /// only when no board is in any of those four states.
        /// </summary>
        public ServiceStatus ServiceStatus
        {
            get
            {
                if (_linearDoors.Any(item => item.ServiceStatus == ServiceStatus.Error))
                {
                    return ServiceStatus.Error;
                }
                if (_linearDoors.Any(item => item.ServiceStatus == ServiceStatus.NotInitialized))
                {
                    return ServiceStatus.NotInitialized;
                }
                if (_linearDoors.Any(item => item.ServiceStatus == ServiceStatus.Stopped))
                {
                    return ServiceStatus.Stopped;
                }
                if (_linearDoors.Any(item => item.ServiceStatus == ServiceStatus.Started))
                {
                    return ServiceStatus.Started;
                }
                return ServiceStatus.Deactivated;
            }
        }

        #endregion

        /// <summary>
        /// Unlike the other lookups, this one skips CheckIfAvailable. It asks the first board that
        /// lists the identifier.
        /// </summary>
        public int GetOpeningWidth(DoorIdentifier doorIdentifier)
        {
            var doorsBoard = _linearDoors.Find(d => d.AvailableDoors.Contains(doorIdentifier));
            return doorsBoard.GetOpeningWidth(doorIdentifier);
        }

        #region Implementation of IRpcDeviceService

        /// <summary>
        /// Boards start in list order, and ToList forces every start to run before the results are
        /// merged. If one board throws, the exception is wrapped with that board's type name and
        /// the boards after it are not started.
        /// </summary>
        public RpcDeviceServiceStartResult Start(IRpcDeviceLookup rpcDeviceLookup)
        {
            var results =
                _linearDoors.Select(
                    doors =>
                    {
                        try
                        {
                            return doors.Start(rpcDeviceLookup);
                        }
                        catch (Exception exception)
                        {
                            throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "{0} could not be started", doors.GetType()), exception);
                        }
                    }).ToList();

            // Merged by priority: IncompatibleInterfaceVersion, InitializationError,
            // MissingInterface, then Success. For example, Success, Success, MissingInterface and
            // Unavailable give MissingInterface. Unavailable is returned only when no board
            // reports any of the other four.
            if (results.Any(r => r == RpcDeviceServiceStartResult.IncompatibleInterfaceVersion))
            {
                return RpcDeviceServiceStartResult.IncompatibleInterfaceVersion;
            }
            if (results.Any(r => r == RpcDeviceServiceStartResult.InitializationError))
            {
                return RpcDeviceServiceStartResult.InitializationError;
            }
            if (results.Any(r => r == RpcDeviceServiceStartResult.MissingInterface))
            {
                return RpcDeviceServiceStartResult.MissingInterface;
            }
            if (results.Any(r => r == RpcDeviceServiceStartResult.Success))
            {
                return RpcDeviceServiceStartResult.Success;
            }
            return RpcDeviceServiceStartResult.Unavailable;
        }

        public void Dispose()
        {
            // Handlers are removed before the boards are disposed, so nothing a board raises
            // during disposal is passed on.
            _linearDoors.ForEach(doors => doors.PropertyChanged -= DoorsOnPropertyChanged);
            _linearDoors.ForEach(doors => doors.ServiceStatusChanged -= DoorsOnServiceStatusChanged);
            _linearDoors.ForEach(d => d.Dispose());
            GC.SuppressFinalize(this);
        }

        public void Shutdown()
        {
            _linearDoors.ForEach(d => d.Shutdown());
        }

        public void Deactivate()
        {
            _linearDoors.ForEach(d => d.Deactivate());
        }

        #endregion

        private void OpenInternal(IDictionary<DoorIdentifier, int> doorsToBeOpened, AsyncCallback onOpenFinished)
        {
            // Availability is checked before the null check. An unavailable service therefore
            // throws InvalidOperationException even when the argument is null.
            CheckIfAvailable();

            doorsToBeOpened.ThrowIfNull("doorsToBeOpened");

            // An empty request returns at once, and onOpenFinished is never invoked.
            if (doorsToBeOpened.Count == 0)
            {
                return;
            }

            var requestedDoors = new List<DoorIdentifier>();
            var callbacks = new List<Action<AsyncCallback>>();
            // Each board is mapped to the subset of requested doors and widths it lists.
            var doorPairs = GetDoorHandler(doorsToBeOpened);

            foreach (var item in doorPairs)
            {
                var localDoorHandler = item.Key;
                IDictionary<DoorIdentifier, int> subDoorsToBeOpened = item.Value;

                // With a callback, each board's Open is wrapped as an action that receives its own
                // per-board callback. Without one, the board is commanded immediately.
                if (onOpenFinished != null)
                {
                    callbacks.Add(
                        subDoorCallback =>
                            localDoorHandler.Open(subDoorsToBeOpened, subDoorCallback));
                }
                else
                {
                    localDoorHandler.Open(subDoorsToBeOpened);
                }

                requestedDoors.AddRange(subDoorsToBeOpened.Keys);
            }

            // start processing of collected door requests
            if (onOpenFinished != null)
            {
                // All deferred board actions are handed over together with the caller's overall
                // callback.
                MultipleAsyncActionExecutor.Execute(onOpenFinished, callbacks.ToArray());
            }

            // This check runs after the supported doors were already commanded or scheduled. A
            // request that mixes one known and one unknown identifier still opens the known door,
            // then throws ArgumentException.
            CheckOperationResult(doorsToBeOpened, requestedDoors);
        }

        private void CloseInternal(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback onCloseFinished)
        {
            CheckIfAvailable();

            // The input is materialized once, so it is enumerated only here. A null argument makes
            // ToList throw ArgumentNullException.
            var doors = doorsToBeClosed.ToList();

            // As with Open, an empty request returns without invoking onCloseFinished.
            if (doors.Count == 0)
            {
                return;
            }

            var requestedDoors = new List<DoorIdentifier>();
            var callbacks = new List<Action<AsyncCallback>>();
            var doorPairs = GetDoorHandler(doors);

            foreach (var item in doorPairs)
            {
                var localDoorHandler = item.Key;
                IList<DoorIdentifier> subDoorsToBeClosed = item.Value;

                if (onCloseFinished != null)
                {
                    callbacks.Add(
                        subDoorCallback =>
                        localDoorHandler.Close(subDoorsToBeClosed, subDoorCallback));
                }
                else
                {
                    localDoorHandler.Close(subDoorsToBeClosed);
                }

                requestedDoors.AddRange(subDoorsToBeClosed);
            }

            // start processing of collected door requests
            if (onCloseFinished != null)
            {
                MultipleAsyncActionExecutor.Execute(onCloseFinished, callbacks.ToArray());
            }

            // As in OpenInternal, the supported doors are already commanded before any
            // ArgumentException is raised.
            CheckOperationResult(doors, requestedDoors);
        }

        private void DoorsOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                // The originating board is passed on as sender, so subscribers can tell which
                // board changed.
                handler(sender, propertyChangedEventArgs);
            }
        }

        private void DoorsOnServiceStatusChanged(object sender, RpcServiceStatusChangedEventArgs e)
        {
            // When called off the worker thread, the handler re-enters on the worker with this
            // instance as sender. The merged status is therefore computed and compared on that
            // thread, while events raised directly on the worker keep the board as sender.
            if (_backgroundWorker.CheckAccess() == false)
            {
                // delegate handler to private thread
                _backgroundWorker.DoTask(() => DoorsOnServiceStatusChanged(this, e));
                return;
            }

            var handler = ServiceStatusChanged;
            // With no subscriber, the status is neither compared nor recorded. The first
            // subscriber then receives the next merged status even if it has not changed.
            if (handler != null)
            {
                // merge status of all boards and notify outside
                var newStatus = ServiceStatus;

                // The HasValue test makes the first notification always go out, because
                // _lastNotifiedStatus starts as null.
                if (_lastNotifiedStatus == newStatus && _lastNotifiedStatus.HasValue)
                {
                    // no changes, don't notify
                    return;
                }

                // The value is recorded before the handler runs, so a handler that re-enters
                // through a board event sees this status as already notified.
                _lastNotifiedStatus = newStatus;

                handler(sender, new RpcServiceStatusChangedEventArgs(newStatus));
            }
        }

        /// <summary>
        /// Boards with no matching door are left out. A door listed by several boards goes into
        /// each board's subset.
        /// </summary>
        private IDictionary<LinearDoors, IDictionary<DoorIdentifier, int>> GetDoorHandler(IDictionary<DoorIdentifier, int> doors)
        {
            var returnValue = new Dictionary<LinearDoors, IDictionary<DoorIdentifier, int>>();

            foreach (var doorHander in _linearDoors)
            {
                var localDoorHandler = doorHander;
                var doorSpecificItems = GetDoorSpecificItems(localDoorHandler, doors);

                if (doorSpecificItems.Any())
                {
                    returnValue.Add(localDoorHandler, doorSpecificItems);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Same split for a list of identifiers. Duplicates in the input are kept in every matching
        /// subset.
        /// </summary>
        private IDictionary<LinearDoors, IList<DoorIdentifier>> GetDoorHandler(IList<DoorIdentifier> doors)
        {
            var returnValue = new Dictionary<LinearDoors, IList<DoorIdentifier>>();

            foreach (var doorHander in _linearDoors)
            {
                var localDoorHandler = doorHander;
                var doorSpecificItems = GetDoorSpecificItems(localDoorHandler, doors);

                if (doorSpecificItems.Any())
                {
                    returnValue.Add(localDoorHandler, doorSpecificItems);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Returns every board that lists the identifier, in list order. An unknown identifier
        /// yields an empty list.
        /// </summary>
        private IEnumerable<LinearDoors> GetDoorHandler(DoorIdentifier door)
        {
            var returnValue = new List<LinearDoors>();

            foreach (var doorHander in _linearDoors)
            {
                var localDoorHandler = doorHander;
                var doorSpecificItems = GetDoorSpecificItems(localDoorHandler, new List<DoorIdentifier>{ door });

                if (doorSpecificItems.Any())
                {
                    returnValue.Add(localDoorHandler);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Keeps the requested value for each matching key. For example, given {A: 30, B: 50} where
        /// the board lists only A, the result is {A: 30}.
        /// </summary>
        private static IDictionary<DoorIdentifier, int> GetDoorSpecificItems(LinearDoors doors, IDictionary<DoorIdentifier, int> dictionary)
        {
            var outerDoorReferences = dictionary.Where(item => doors.AvailableDoors.Contains(item.Key));
            var returnValue = outerDoorReferences.ToDictionary(item => item.Key, item => item.Value);

            return returnValue;
        }

        /// <summary>
        /// Input order and duplicates are preserved. For example, [A, C, A] against a board listing
        /// A gives [A, A].
        /// </summary>
        private static IList<DoorIdentifier> GetDoorSpecificItems(LinearDoors doors, IEnumerable<DoorIdentifier> items)
        {
            var returnValue = items.Where(item => doors.AvailableDoors.Contains(item)).ToList();

            return returnValue;
        }
    }
}
