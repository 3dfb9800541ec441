using System;

using PRIRONOR.Spectra.BaseFramework.Threading;

using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.SampleChanger;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest
{
    /// <summary>
    /// Specifies contract for routine test execution support, including:
    /// - methods for preparation and cleanup of balance for powder dosing test execution,
    /// - methods relating to vial handling for powder dosing test execution,
    /// - methods relating to doser handling for repeatability test execution,
    /// - methods relating to auto doors handling for repeatability and eccentricity test execution.
    /// </summary>
    public interface IRoutineTestExecutionSupport
    {
        /// <summary>
        /// Gets the worker responsible for routine test execution.
        /// </summary>
        IWorker ExecutionWorker { get; }

        /// <summary>
        /// Initiates the preparation of the balance for powder dosing test execution.
        /// </summary>
        /// <param name="onPreparationDone">Callback to invoke once the preparation is finished successfully or has aborted.</param>
        void PrepareTestExecution(AsyncCallback<IPrepareCleanupTestExecutionResult> onPreparationDone);
        
        /// <summary>
        /// Initiates the cleanup for completing the balance after powder dosing test execution.
        /// </summary>
        /// <param name="onCleanupDone">Callback to invoke once the cleanup is finished successfully or has aborted.</param>
        void CleanupAfterTestExecution(AsyncCallback<IPrepareCleanupTestExecutionResult> onCleanupDone);

        /// <summary>
        /// Initiates the process of closing the auto doors.
        /// </summary>
        /// <param name="onAutoDoorsClosed">Callback to be invoked once the auto doors are closed or the process has been aborted.</param>
        void CloseAutoDoors(AsyncCallback<bool> onAutoDoorsClosed);

        /// <summary>
        /// Initiates the process of opening the balance front and left doors (if opening auto doors is enabled).
        /// </summary>
        void OpenAutoDoors();

        /// <summary>
        /// Gets the type of the attached dosing module.
        /// </summary>
        /// <value>The type of the dosing module.</value>
        DosingModuleType DosingModuleType { get; }

        /// <summary>
        /// Determines whether the attached minimum weight test dosing head is currently attached.
        /// </summary>
        bool IsMinWeighTestHeadAttached { get; }

        /// <summary>
        /// Returns the current data of the attached minimum weight test dosing head.
        /// </summary>
        /// <returns>Data of the minimum weight test dosing head.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Method makes service calls.")]
        CommonDosingHeadData GetMinWeighTestHeadData();

        /// <summary>
        /// Moves the doser to the repeatability test position.
        /// </summary>
        /// <param name="onGoToRepeatabilityPositionDone">Callback invoked once the movement is completed or has aborted.</param>
        void GoToRepeatabilityTestPosition(AsyncCallback<bool> onGoToRepeatabilityPositionDone);

        /// <summary>
        /// Initiates the coupling of the doser with the test head.
        /// </summary>
        /// <param name="asyncCallback">The callback to be invoked when the process is finished, or has aborted.</param>
        void CoupleHead(AsyncCallback<CouplingResult> asyncCallback);

        /// <summary>
        /// Initiates the movement of the doser to the test position.
        /// </summary>
        /// <param name="asyncCallback">The callback to be invoked when the process is finished, or has aborted.</param>
        void MovePinDown(AsyncCallback<MovePinResult> asyncCallback);

        /// <summary>
        /// Initiates the movement of the doser to the home position.
        /// </summary>
        /// <param name="asyncCallback">The callback to be invoked when the process is finished, or has aborted.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "PinUp")]
        void MovePinUp(AsyncCallback<MovePinResult> asyncCallback);

        /// <summary>
        /// Performs powder test execution at dosing head specified by it's <paramref name="dosingHeadId"/>.
        /// Head must be attached and have dosing data similar to last junk used with 'Fill' operation.
        /// </summary>
        /// <param name="dosingHeadId">Id of dosing head to perform operation.</param>
        /// <param name="asyncCallback">Async result asynchronous callback.</param>
        void DosePowderTest(Guid dosingHeadId, AsyncCallback<DosePowderTestResult> asyncCallback);

        /// <summary>
        /// Initiates the cancellation of a running powder test execution.
        /// </summary>
        /// <param name="cancelDoneCallback">Callback invoked once the execution is completely stopped.</param>
        void CancelPowderTest(PRIRONOR.DaVinci.Base.Threading.AsyncCallback cancelDoneCallback);

        /// <summary>
        /// Moves a vial to the specified predefined position.
        /// </summary>
        /// <param name="predefinedPosition">The predefined position where the vial should be moved.</param>
        /// <param name="onMoveFinished">Callback invoked once the movement is completed or has aborted.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="Nullable type")]
        void MoveVialOneToPosition(SampleChangerPredefinedPosition predefinedPosition, AsyncCallback<SampleChangerMoveAbortReason?> onMoveFinished);

        /// <summary>
        /// Initiates the cancellation of a pending vial movement to the predefined position initiated by a prior call to <see cref="MoveVialOneToPosition"/>.
        /// </summary>
        /// <param name="cancelDoneCallback">Callback invoked once the movement is cancelled or completed.</param>
        void CancelMoveVialOneToPosition(PRIRONOR.DaVinci.Base.Threading.AsyncCallback cancelDoneCallback);
    }
}
