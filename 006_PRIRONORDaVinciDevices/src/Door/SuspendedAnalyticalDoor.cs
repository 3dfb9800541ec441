namespace PRIRONOR.DaVinci.Devices.Door
{
    using System.Diagnostics.CodeAnalysis;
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
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public sealed class SuspendedAnalyticalDoor : BaseSuspendedAnalyticalDoor
    {
        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SuspendedAnalyticalDoor));

        /// <summary>
        /// Initializes a new instance of the <see cref="SuspendedAnalyticalDoor"/> class.
        /// </summary>
        /// <param name="doorProxyFactory">The analytical sliding door factory.</param>
        /// <param name="doorCallbackStubFactory">The analytical sliding door callback stub factory.</param>
        /// <param name="dispatcher">The dispatcher.</param>
        /// <param name="timerFactory">The timer factory.</param>
        /// <param name="backgroundWorker">The background worker.</param>
        /// <param name="doorInitializationStrategy">The door initialization strategy.</param>
        public SuspendedAnalyticalDoor(DoorProxyFactory doorProxyFactory, StubFactory<IDoorCallbackServer, IDoorCallbackStub> doorCallbackStubFactory, IRpcDispatcher dispatcher, ITimerFactory timerFactory, IWorker backgroundWorker, DoorInitializationStrategy doorInitializationStrategy)
            : base(doorProxyFactory, doorCallbackStubFactory, dispatcher, timerFactory, backgroundWorker, doorInitializationStrategy)
        {
        }

        /// <summary>
        /// Called when [door status update].
        /// </summary>
        /// <param name="identifier">The identifier.</param>
        /// <param name="status">The status.</param>
        /// <param name="isPushPullTriggered">If true the sliding door is opened using push-pull functionality (this means drive should disable mechanical retainer and its idle current).</param>
        public override void OnDoorStatusUpdate(Identifier identifier, PRIRONOR.DaVinci.Devices.Door.Generated.Status status, bool isPushPullTriggered)
        {
            // Before initialization the base handler runs as usual, so the initial door state can
            // still be recorded; once IsInitialized is true, updates are only logged and never
            // forwarded.
            if (IsInitialized)
            {
                // A suspended door is expected to stay in the state it had at initialization, so a
                // later change is reported as a warning instead of changing the tracked status.
                Log.WarnFormat("Suspended analytical door '{0}' changed state to ' {1}' after initialization.", identifier, status);
            }
            else
            {
                // Only updates that arrive before initialization reach the base class, including
                // the isPushPullTriggered flag.
                base.OnDoorStatusUpdate(identifier, status, isPushPullTriggered);
            }
        }
    }
}
