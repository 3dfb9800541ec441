namespace PRIRONOR.DaVinci.Devices.Pump {
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Pump.Generated;

    /// <summary>
    /// Device service class for interacting with RPC based Pump device.
    /// </summary>
    public interface IPumpDeviceService : IRpcDeviceService, IDisposable {

        /// <summary>
        /// Occurs when the pump state has changed in any case and triggers a callback to the calling service.
        /// </summary>
        event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        /// <summary>
        /// Builds the triggered <param name="pressure"> pressure. </param> send directly to the Pump.
        /// </summary>
        /// <param name="pressure"> <see cref="PRIRONOR.Spectra.MtRpc"/> pressure as mbar to the PumpProxy</param>
        /// <param name="onPressureBuilt"> The delegate when done.</param>                
        void BuildPressure(decimal pressure, AsyncCallback<State> onPressureBuilt);

        /// <summary>
        /// Releases the triggered release pressure call on the <see cref="IPumpProxy"/>.
        /// Base case is to release the full pressure as the <see cref="double"> Min_Release_Pressure_xxx</see> for each working state.
        /// It is possible to reduce the release pressure to be released (no restore) via 
        /// </summary>
        /// <param name="onPressureReleased">The delegate when release pressure called.</param>
        void ReleasePressure(AsyncCallback<State> onPressureReleased);

        /// <summary>
        /// Sets the release pressure hold duration (timeout) for automatic releasing of the pressure.
        /// Call to restart the timeout.
        /// </summary>
        /// <param name="duration">The duration which sets the release pressure hold duration (timeout).</param>
        void SetPressureHoldDuration(Int32 duration);

        /// <summary>
        /// Resets the triggered "scan time out" call on the the <see cref="IPumpProxy"/> in PDHDLL.
        /// </summary>
        void ResetPressureHoldTimeout();

        /// <summary>
        /// Returns the current status, regarding state-, trigger-, and requestValue, for construction or release pressure.
        /// </summary>
        /// <returns>Status for construction or release pressure represented by <see cref="PRIRONOR.Spectra.MtRpc"/> State </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Not appropriate as properties have to be fast and must no throw exceptions.")]
        State GetCurrentStatus();
    }
}
