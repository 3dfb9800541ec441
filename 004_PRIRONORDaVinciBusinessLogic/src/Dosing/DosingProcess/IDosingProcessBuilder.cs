using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Base.Process;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// Defines a builder for dosing processes.
    /// </summary>
    /// <typeparam name="TProcessAbortReason">The type of the process abort reason.</typeparam>
    /// <typeparam name="TStepIdentifier">The type of the step identifier.</typeparam>
    public interface IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier>
        where TProcessAbortReason : struct
        where TStepIdentifier : struct
    {
        /// <summary>
        /// Requests a new reservation instance by the specified <see cref="IReservableResourceReserver{TReservationReference}" />.
        /// </summary>
        /// <param name="reservableResourceReserver">The reserver for the requested reservation instance.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithSpecificDosingLiftReserver(IReservableResourceReserver<Guid> reservableResourceReserver);

        /// <summary>
        /// Uses a reservation that has been requested before by the client (outside the builder) with specified reservation ID.
        /// </summary>
        /// <remarks>If not called, the reservation ID is expected from a previously executed step.</remarks>
        /// <param name="reservationId">The reservation ID.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithExistingDosingLiftReservation(Guid reservationId);

        /// <summary>
        /// Adds a step for automatic vial detection.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="onVialDetected">Action for new vial position when vial was detected.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="DetectVialAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftDetectVialStep(TStepIdentifier stepIdentifier, Action<decimal> onVialDetected, AbortReasonMapper<DetectVialAbortReason, TProcessAbortReason> abortReasonMapper);

        /// <summary>
        /// Adds a step for moving dosing lift to a certain position.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="funcTargetPositionInMillimeter">Function for calculating target position before step will be executed.</param>
        /// <param name="onLiftPositioned">Action which will be executed at the end of the step with the <see cref="MoveStepResult.ActualPosition" /> as parameter. Can be <c>null</c>.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="MoveLiftToPositionAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftMoveToPositionStep(TStepIdentifier stepIdentifier, Func<decimal> funcTargetPositionInMillimeter, Action<decimal> onLiftPositioned, AbortReasonMapper<MoveLiftToPositionAbortReason, TProcessAbortReason> abortReasonMapper);

        /// <summary>
        /// Adds a step for fine adjust of the dosing head position.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="dosingLiftDirection">Specifies moving direction (towards or away from door). The actual moving step is calculated from configuration values.</param>
        /// <param name="onLiftMovedByOffset">Action which will be executed at the end of the step with the <see cref="MoveStepResult.ActualPosition" /> as parameter. Can be <c>null</c>.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="FineAdjustDosingHeadPositionAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddDosingLiftFineAdjustDosingHeadPositionStep(TStepIdentifier stepIdentifier, DosingLiftDirection dosingLiftDirection, Action<decimal> onLiftMovedByOffset, AbortReasonMapper<FineAdjustDosingHeadPositionAbortReason, TProcessAbortReason> abortReasonMapper);

        /// <summary>
        /// Adds a step for moving dosing lift to home position post abort.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="onLiftPositioned">Action which will be executed at the end of the step with the <see cref="MoveStepResult.ActualPosition" /> as parameter. Can be <c>null</c>.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="MoveLiftToPositionAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddMoveToHomePostAbortStep(TStepIdentifier stepIdentifier, Action<decimal> onLiftPositioned, AbortReasonMapper<MoveLiftToPositionAbortReason, TProcessAbortReason> abortReasonMapper);

        /// <summary>
        /// Requests a new reservation instance by the specified <see cref="IReservableResourceReserver{TReservationReference}" />.
        /// </summary>
        /// <param name="reservableResourceReserver">The reserver for the requested reservation instance.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithSpecificSampleChangerReserver(IReservableResourceReserver<Guid> reservableResourceReserver);

        /// <summary>
        /// Uses a reservation that has been requested before by the client (outside the builder) with specified reservation ID.
        /// </summary>
        /// <remarks>If not called, the reservation ID is expected from a previously executed step.</remarks>
        /// <param name="reservationId">The reservation ID.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> WithExistingSampleChangerReservation(Guid reservationId);

        /// <summary>
        /// Adds a sample changer move step which moves the sample changer in specified direction over a specified number of positions.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="direction">The move direction.</param>
        /// <param name="numberOfPositions">Number of positions to move.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="SampleChangerMoveAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveStep(TStepIdentifier stepIdentifier, MoveDirection direction, int numberOfPositions, AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper = null);

        /// <summary>
        /// Adds a sample changer move to vial position step which moves the sample changer to the position where the specified vial position is Vial One.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="vialPosition">Vial position to move to Vial One.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="SampleChangerMoveAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveToVialPositionStep(TStepIdentifier stepIdentifier, int vialPosition, AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper = null);

        /// <summary>
        /// Adds a move vial to position step which moves the sample changer to the position where the specified vial position is the target position.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="vialPosition">Current vial position.</param>
        /// <param name="targetPosition">Target position.</param>
        /// <param name="abortReasonMapper">Maps the downstream <see cref="SampleChangerMoveAbortReason" /> to <see cref="TProcessAbortReason" />.</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddSampleChangerMoveVialToPositionStep(TStepIdentifier stepIdentifier, int vialPosition, int targetPosition, AbortReasonMapper<SampleChangerMoveAbortReason, TProcessAbortReason> abortReasonMapper = null);

        /// <summary>
        /// Adds a sample changer adjustment step which moves the sample changer in the specified direction.
        /// </summary>
        /// <param name="stepIdentifier">The step identifier. Must be unique in the builder.</param>
        /// <param name="direction">Move direction.</param>
        /// <param name="moveSize">Move size (high speed or low speed).</param>
        /// <returns>This instance.</returns>
        IDosingProcessBuilder<TProcessAbortReason, TStepIdentifier> AddAdjustSampleChangerStep(TStepIdentifier stepIdentifier, MoveDirection direction, SampleChangerAdjustmentMoveSize moveSize);

        /// <summary>
        /// Builds the process instance.
        /// </summary>
        /// <returns>The process instance.</returns>
        IProcess<TProcessAbortReason, TStepIdentifier> Build();
    }
}
