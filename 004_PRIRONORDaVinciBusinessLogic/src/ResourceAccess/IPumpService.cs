using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals.Pump;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess
{
    /// <summary>
    /// Defines the build pressure result.
    /// </summary>
    public enum BuildPressureResult
    {
        /// <summary>No pump was available.</summary>
        NoPumpAvailable,
        /// <summary>All pumps were successfully pressurized at the same time.</summary>
        AllPressurized,
        /// <summary>At least one pump was pressurized or no pump was available. To determine the pressure state of the single pump call GetOverallStatus().</summary>
        AtLeastOnePressurized,
        /// <summary>Pumps are in er error state. To determine the details call GetOverallStatus().</summary>
        AllError
    }

    /// <summary>
    /// Defines a callback which is called as soon as a pressure are build. Build can result in one of the result codes
    /// defined at <see cref="BuildPressureResult" />.
    /// </summary>
    public delegate void BuildPumpPressureAggregatorFinishedCallback(BuildPumpPressureAggregator sender, AsyncResult<BuildPressureResult> asyncResult);

    /// <summary>
    /// Defines a pump service to control the usb pump peripheral.
    /// </summary>
    public interface IPumpService : IReservableResource<Guid>
    {
        /// <summary>
        /// Informs about updates to the pump's status.
        /// </summary>
        event EventHandler<PumpStatusUpdateEventArgs> PumpStatusUpdate;

        /// <summary>
        /// Is called when the pump availablity changed.
        /// </summary>
        event EventHandler<PumpAvailableEventArgs> PumpAvailableChanged;

        /// <summary>
        /// Gets a value indicating whether [a pump is available in reservable state].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if the pump is available; otherwise, <c>false</c>.
        /// </value>
        bool IsPumpAvailable { get; }

        /// <summary>
        /// Gets a value indicating whether [a pump is attached] (pump is available in any state).
        /// </summary>
        /// <value>
        /// 	<c>true</c> if a pump is attached; otherwise, <c>false</c>.
        /// </value>
        bool IsPumpAttached { get; }

        /// <summary>
        /// Gets or sets the pressure hold duration in seconds.
        /// </summary>
        /// <value>
        /// The pressure hold duration in seconds.
        /// </value>
        int PressureHoldDurationInSeconds { get; set; }

        /// <summary>
        /// <para>Suspends the automatic release of the pressure after BuildPressure.</para>
        /// <para>When this method is called the pressure stays hold if it was once build. 
        /// Nescessary because CoSA needs to have the pressure hold for a longer period.</para>
        /// </summary>
        /// <param name="reservationId">The pump reservation id.</param>
        void SuspendAutomaticPressureRelease(Guid reservationId);

        /// <summary>
        /// <para>Resumes the automatic release of the pressure after BuildPressure.</para>
        /// <para>When this method is called the pressure is released after the pressure hold time. 
        /// Nescessary because CoSA needs to have the pressure hold for a longer period.</para>
        /// </summary>
        /// <param name="reservationId">The pump reservation id.</param>
        void ResumeAutomaticPressureRelease(Guid reservationId);

        /// <summary>
        /// Builds the pressure.
        /// </summary>
        /// <param name="reservationId">The pump reservation id.</param>
        /// <param name="pressure">The pressure.</param>
        /// <param name="finishedCallback">The callback which is called as soon as the pressure is built.</param>
        void BuildPressure(Guid reservationId, decimal pressure, AsyncCallback<BuildPressureResult> finishedCallback);

        /// <summary>
        /// Releases the pressure. It is called automatically unless SuspendAutomaticPressureRelease was called previously.
        /// </summary>
        /// <param name="reservationId">The pump reservation id.</param>
        /// <param name="finishedCallback">CallbackReceiver which is called as soon as pressure is released</param>
        void ReleasePressure(Guid reservationId, AsyncCallback finishedCallback);

        /// <summary>
        /// Releases the pressure only in case the pump's resource state is not Error. If the resource state is Error, the call to this method is ignored.
        /// </summary>
        /// <param name="reservationId">The pump reservation id.</param>
        /// <param name="finishedCallback">CallbackReceiver which is called as soon as pressure is released or the call is ignored.</param>
        void ReleasePressureOnPumpsNotInErrorCondition(Guid reservationId, AsyncCallback finishedCallback);

        /// <summary>
        /// Gets the state of the pump.
        /// </summary>
        /// <value>The state of the pump.</value>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", 
            Justification = "Gets the status of the pump perihperalss")]
        IEnumerable<PumpStatusInfo> GetOverallStatus();
    }
}
