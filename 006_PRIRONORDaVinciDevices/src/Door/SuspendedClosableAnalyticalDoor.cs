namespace PRIRONOR.DaVinci.Devices.Door
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using log4net;
    using PRIRONOR.DaVinci.Base.Device.Contract;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Door.Generated;
    using PRIRONOR.Spectra.BaseFramework.Interface;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Suspended version.
    /// </summary>
    /// <seealso cref="PRIRONOR.DaVinci.Devices.Door.IClosableAnalyticalDoor" />
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public sealed class SuspendedClosableAnalyticalDoor : BaseSuspendedAnalyticalDoor
    {
        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SuspendedClosableAnalyticalDoor));

        /// <summary>
        /// Initializes a new instance of the <see cref="SuspendedClosableAnalyticalDoor"/> class.
        /// </summary>
        /// <param name="doorProxyFactory">The proxy factory.</param>
        /// <param name="doorCallbackStubFactory">The door callback stub factory.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="timerFactory">The timer factory.</param>
        /// <param name="backgroundWorker">The background worker.</param>
        /// <param name="doorInitializationStrategy">The door initialization strategy.</param>
        public SuspendedClosableAnalyticalDoor(DoorProxyFactory doorProxyFactory, StubFactory<IDoorCallbackServer, IDoorCallbackStub> doorCallbackStubFactory, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker, DoorInitializationStrategy doorInitializationStrategy)
            : base(doorProxyFactory, doorCallbackStubFactory, dispatcher, timerFactory, backgroundWorker, doorInitializationStrategy)
        {
        }

        /// <summary>
        /// Closes the specified doors that will e closed.
        /// </summary>
        /// <param name="doorsToBeClosed">The doors that will be closed.</param>
        public override void Close(IEnumerable<DoorIdentifier> doorsToBeClosed)
        {
            // The suspension check runs before the close command is sent, so any effect
            // CheckIfSuspended has on the listed doors comes first.
            this.CheckIfSuspended(doorsToBeClosed);
            // The close is forwarded for exactly the doors passed in; an empty sequence is passed
            // on unchanged.
            this.AnalyticalDoor.Close(doorsToBeClosed);
        }

        /// <summary>
        /// Closes the specified doors.
        /// </summary>
        /// <param name="doorsToBeClosed">The doors that will be closed.</param>
        /// <param name="onCloseFinished">The per-call callback that will be called when the doors are actually closed.</param>
        public override void Close(IEnumerable<DoorIdentifier> doorsToBeClosed, AsyncCallback<bool> onCloseFinished)
        {
            // Same order as the synchronous overload: check suspension first, then forward the
            // close with the per-call callback.
            this.CheckIfSuspended(doorsToBeClosed);
            // onCloseFinished is handed to the analytical door unchanged, so its timing depends on
            // that door's close.
            this.AnalyticalDoor.Close(doorsToBeClosed, onCloseFinished);
        }

        /// <summary>
        /// Closes this door.
        /// </summary>
        public override void Close()
        {
            // When the analytical door is not available, nothing is closed and no callback or
            // warning is raised.
            if (this.AnalyticalDoor.IsAvailable)
            {
                // ToList takes a snapshot of the available doors, so the set passed to Close stays
                // fixed while the call runs.
                List<DoorIdentifier> doorsToBeClosed = this.AnalyticalDoor.AvailableDoors.ToList();
                // This goes through the overridden Close, so the suspension check also applies
                // when all doors are closed.
                this.Close(doorsToBeClosed);
            }
        }

        /// <summary>
        /// Called when the state of a single door is updated.
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="status">The status.</param>
        /// <param name="isPushPullTriggered">If true the sliding door is opened using push-pull functionality (this means drive should disable mechanical retainer and its idle current).</param>
        public override void OnDoorStatusUpdate(Identifier identifier, PRIRONOR.DaVinci.Devices.Door.Generated.Status status, bool isPushPullTriggered)
        {
            // Only Open triggers the warning; every other status passes silently.
            if (status == PRIRONOR.DaVinci.Devices.Door.Generated.Status.Open)
            {
                // The warning is only a report: the update is still forwarded below, so the open
                // status is recorded as usual.
                Log.WarnFormat("Suspended analytical closable door '{0}' changed state to 'Open' when it should always be closed.", identifier);
            }

            // Unlike the non-closable suspended door, every update is forwarded here whether or
            // not initialization has finished.
            base.OnDoorStatusUpdate(identifier, status, isPushPullTriggered);
        }
    }
}
