using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
    /// <summary>
    /// Defines an interface for controlling the sample changer
    /// </summary>
    public interface ISampleChangerControlService
    {
        /// <summary>
        /// Cancels an ongoing move of the sample changer.
        /// </summary>
        void CancelSampleChangerMovement();

        /// <summary>
        /// Gets the current sample changer position
        /// </summary>
        /// <returns>Current sample changer position</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Wraps a device call")]
        int GetCurrentSampleChangerPosition();

        /// <summary>
        ///  get takeout side
        /// </summary>
        TakeOutSide TakeOutSide { get; }

        /// <summary>
        ///  get and set controller active flag
        /// </summary>
        bool IsSampleChangerControlActive { get; set; }

        /// <summary>
        /// Starts moving the sample changer to the home position
        /// </summary>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveSampleChangerToHomePosition(AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Starts moving the sample changer in the specified direction by one position.
        /// </summary>
        /// <param name="direction">Move direction</param>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveToNextPosition(MoveDirection direction, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Starts moving the sample changer in the specified direction to the next rack start position.
        /// </summary>
        /// <param name="direction">Move direction</param>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveToNextRackStartPosition(MoveDirection direction, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Starts moving the specified vial to the takeout position
        /// </summary>
        /// <param name="vialPosition">Vial position</param>
        /// <param name="onMoveFinished">Callback invoked when the move finishes (may also return with an error)</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Nullable type")]
        void MoveVialToTakeOutPosition(int vialPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Gets the sample changer status.
        /// </summary>
        /// <returns>Sample changer status</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Wraps a device call")]
        SampleChangerStatus GetSampleChangerStatus();
    }
}
