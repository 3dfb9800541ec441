using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines a common interface w.r.t. controlling the dosing lift used within sample changer adjustment.
    /// </summary>
    public interface ISampleChangerAdjustmentBase
    {
        /// <summary>
        /// Gets if sample changer is available.
        /// </summary>
        bool IsSampleChangerAvailable { get; }

        /// <summary>
        /// Gets the sample changer status.
        /// </summary>
        /// <returns>Sample changer status</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Wraps a device call")]
        SampleChangerStatus GetSampleChangerStatus();

        /// <summary>
        /// Gets the ID of the currently executing call (if any).
        /// </summary>
        AdjustSampleChangerCallId CurrentCallId { get; }

        /// <summary>
        ///  Gets the takeout side
        /// </summary>
        TakeOutSide TakeOutSide { get; }

        /// <summary>
        /// Gets the current sample changer position
        /// </summary>
        /// <returns>Current sample changer position</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Wraps a device call")]
        int GetCurrentSampleChangerPosition();

        /// <summary>
        /// Gets the dosing lift reservation identifier.
        /// </summary>
        Guid DosingLiftReservationId { get; }

        /// <summary>
        /// Starts moving the sample changer in the specified direction with the specified move size.
        /// </summary>
        /// <param name="dosingLiftSafePosition">The safe position of the dosing lift (to move away from vial).</param>
        /// <param name="dosingLiftDosingPosition">The dosing position of the dosing lift (vial detect position).</param>
        /// <param name="moveDirection">Move direction</param>
        /// <param name="moveSize">Move size</param>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void AdjustPosition(decimal dosingLiftSafePosition, decimal dosingLiftDosingPosition, MoveDirection moveDirection, SampleChangerAdjustmentMoveSize moveSize, AsyncCallback<AdjustSampleChangerAbortReason?> onMoveFinished);

        /// <summary>
        /// Starts moving the sample changer to the specified predefined position
        /// </summary>
        /// <param name="predefinedPosition">Predefined position</param>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Cancels an ongoing call if it corresponds to the specified call ID.
        /// </summary>
        /// <param name="callId">Operation call ID which is to be cancelled.</param>
        /// <param name="onCancelFinished">Invoked when the cancel operation has finished.</param>
        void CancelCall(AdjustSampleChangerCallId callId, Action onCancelFinished);
    }
}
