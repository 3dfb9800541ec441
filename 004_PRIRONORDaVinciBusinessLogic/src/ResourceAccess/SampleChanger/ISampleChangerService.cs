using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger
{
    /// <summary>
    /// <para>Defines a SampleChanger service that controls a Peripheral which moves a sample changer in a bridge.
    /// Methods are - with one exception - synchronous to simplify ui and ensure deterministic behaviour. 
    /// This manager has reservations, that means when another controller is using the Sample Changer then no other controller gets access to it
    /// and will block until the reservation is relased. Other methods do not block if properly called.</para>
    /// <para>Implementors must convert the synchronous calls into asynchronous ones, wait until finished and pass all resultes asynchronously afterwards.</para>
    /// </summary>
    public interface ISampleChangerService : IReservableResource<Guid>
    {
        /// <summary>
        /// <para>Provides the notification when a sample changer movement is finished.</para>
        /// <para>Note: This event is written to the log when it is raised, additionally the reservation Id is logged.</para>
        /// </summary>
        event EventHandler<SampleChangerStatusEventArgs> SampleChangerStatusUpdated;

        /// <summary>
        /// <para>Provides the notification when a sample changer movement is finished.</para>
        /// <para>Note: This event is written to the log when it is raised, additionally the reservation Id is logged.</para>
        /// </summary>
        event EventHandler<SampleChangerMoveEventArgs> SampleChangerMoveResultUpdated;

        /// <summary>
        /// Notifies that the sample changer is going to move.
        /// </summary>
        event EventHandler<SampleChangerMoveRequestedEventArgs> SampleChangerMoveRequested;

        /// <summary>
        /// Notifies when the connection state of the device changed.
        /// </summary>
        event EventHandler<StateChangedEventArgs<UsbRpcPeripheralConnectionState>> SampleChangerConnectionStateChanged;

        /// <summary>
        /// Gets a value indicating whether this instance is sample changer available.
        /// </summary>
        bool IsSampleChangerAvailable { get; } 

        /// <summary>
        /// Gets a value indicating whether this instance is ready.
        /// </summary>
        bool IsReady { get; }

        /// <summary>
        /// Gets the state of the device connection.
        /// </summary>
        UsbRpcPeripheralConnectionState? ConnectionState { get; }

        /// <summary>
        /// Returns the <see cref="DeviceInfo"/> of the attached sample changer.
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Subscribes and prepares the device for movements.
        /// </summary>
        /// <param name="callback">The callback which is called as soon as the device is ready.
        /// Note that you may need to call <see cref="Initialize"/> before actually moving the device to make sure it is not in error state.</param>
        void Activate(AsyncCallback callback);

        /// <summary>
        /// Unsubscribes from the device.
        /// </summary>
        void Deactivate();

        /// <summary>
        /// <para>Brings the sample changer from an uninitialized to a useable state and/or brings the sample changer out of 
        /// the error state. 
        /// All positions are known when the sample sample changer has been initialized. </para>
        /// <para>This method moves towards the ZeroPosition which may, depending on the state in which the sample changer is, 
        /// cause the movement to overlap the slot to the trash bin.</para>
        /// <para>A event is raised when Initialization has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="onInitializeFinished">The callback which is called as soon as initialized.</param>
        void Initialize(Guid reservationId, AsyncCallback<SampleChangerInitializeResult> onInitializeFinished);

        /// <summary>
        /// Sets the initial dead load of the sample changer.
        /// </summary>
        void SetInitialDeadLoad();

        /// <summary>
        /// Gets the adjustment distance.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", 
            Justification = "Not a property as it retrieves a value from the device.")]
        int GetAdjustmentDistance();

        /// <summary>
        /// Sets the adjustment distance.
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="distanceInSteps">The adjustment distance in steps.</param>
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InSteps")]
        void SetAdjustmentDistance(Guid reservationId, int distanceInSteps);

        /// <summary>
        /// <para>Moves the sample changer to the specified position and passes the result. Movements currently block until 
        /// reservation is released. This method is called asynchronously to allow callers continue the UI while moving.</para>
        /// <para>Note: A event is raised when Move has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="onMoveFinished">The callback which is called as soon as the move has finished.</param>
        void Move(Guid reservationId, MoveDirection direction, int numberOfPositions, AsyncCallback<SampleChangerMoveResult> onMoveFinished);

        /// <summary>
        /// <para>Moves the sample changer to the specified position and passes the result by respecting the resistance. 
        /// Movements currently block until reservation is released. This method is called asynchronously to allow callers continue the UI while moving.</para>
        /// <para>Note: A event is raised when Move has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID. Pass an empty Guid to stop moving.</param>
        /// <param name="onMoveFinished">The callback which is called as soon as the move has finished.</param>
        void MoveWithVialDetection(Guid reservationId, MoveDirection direction, int numberOfPositions, AsyncCallback<VialDetectionResult> onMoveFinished);

        /// <summary>
        /// <para>Moves the sample changer to the specified position synchronuously.
        /// Movements currently block until the sample changer finished its job.</para>
        /// <para>Note: A event is raised when Move has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="position">The position to move to (in Steps)</param>
        /// <param name="onMoveToVialFinished">The callback which is called as soon as the move has finished.</param>
        void MoveToVialPosition(Guid reservationId, int position, AsyncCallback<SampleChangerMoveResult> onMoveToVialFinished);

        /// <summary>
        /// <para>Moves the sample changer the specified number of steps in the specified direction until the specified target position is reached.</para>
        /// <para>Note: A event is raised when Move has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="vialPosition">The position of the current vial (in steps).</param>
        /// <param name="targetPosition">The move target (in steps).</param>
        /// <param name="onMoveToPositionFinished">The callback which is called as soon as the move has finished. call to handle the movement's result.</param>
        void MoveVialToPosition(Guid reservationId, int vialPosition, int targetPosition, AsyncCallback<SampleChangerMoveResult> onMoveToPositionFinished);

        /// <summary>
        /// <para>Moves the sample changer to the specified position synchronuously by respecting the resistance.
        /// Movements currently block until the sample changer finished its job.</para>
        /// <para>Note: A event is raised when Move has finished. Request access to the event via <see cref="SampleChangerStatusUpdated"/>.</para>
        /// </summary>
        /// <param name="reservationId">The reservation ID. Pass an empty Guid to stop moving.</param>
        /// <param name="position">The position to move to (in Steps).</param>
        /// <param name="onMoveToVialFinished">The callback which is called as soon as the move has finished.</param>
        void MoveToVialPositionWithVialDetection(Guid reservationId, int position, AsyncCallback<VialDetectionResult> onMoveToVialFinished);

        /// <summary>
        /// Finds the next vial in movement clockwise.
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        /// <param name="startPosition">The position to start the search.</param>
        /// <param name="exitPosition">The position to pass the specified start position to continue the search (in steps). Pass
        /// null to search until the start position is reached.</param>
        /// <param name="onMoveToVialFinished">The callback which is called as soon as a vial was detected or the specified exit position is reached.</param>
        void FindNextVial(Guid reservationId, int? startPosition, int? exitPosition, AsyncCallback<VialDetectionResult> onMoveToVialFinished);

        /// <summary>
        /// Cancels the current movement and stays where the cancelation pulls the sample changer to. Position is in dependency of the holder layout.
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        void CancelAndStay(Guid reservationId);

        /// <summary>
        /// Cancels the current movement and positions the sample changer a fixed number of steps behind the given position (mod (holderstep % PositionCount)).
        /// </summary>
        /// <param name="reservationId">The reservation ID.</param>
        void CancelAndPosition(Guid reservationId);

        /// <summary>
        /// Gets the current position and status (moving/not moving) of the sample changer.
        /// </summary>
        /// <returns>Current position and movement status of the sample changer (uses Steps as unit).</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", 
            Justification = "Not a property as it retrieves a value from the device.")]
        SampleChangerPositionAndStatus GetCurrentPosition();

        /// <summary>
        /// Gets the status of the sample changer.
        /// </summary>
        /// <returns>Status of the sample changer.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", 
            Justification = "Not a property as it retrieves a value from the device.")]
        SampleChangerStatus GetStatus();

        /// <summary>
        /// Returns the number of sample changer positions (avilable for the user [TakeOutHolder is not included])
        /// </summary>
        /// <returns>The number of sample changer positions</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int GetNumberOfSampleChangerPositions();
    }
}
