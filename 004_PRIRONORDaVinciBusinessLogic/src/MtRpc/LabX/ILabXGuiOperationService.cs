using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Execution service of LabX Gui operations. 
    /// Kind of facade which hide complexity which are involved in these methods like creating 
    /// connection objects, processing connections and runtime state changes of these objects.  
    /// </summary>
    public interface ILabXGuiOperationService
    {
        /// <summary>
        /// Starts a managed and automatic routine test via LabX.
        /// </summary>
        /// <param name="test">The routine test creator for the chosen test item.</param>
        /// <param name="trigger">The <see cref="RoutineTestTrigger"/> which causes execution.</param>
        /// <param name="suppressTestCompletionDialog"> 
        /// Flag which determines whether the class which prepares the test for execution should 
        /// try to suppress showing test completion dialog. It's primary used to control the first
        /// routine test in the day startup. This method should suppress test completion dialog if
        /// performed test is first test in the day. By adding this parameter, duty to decide whether 
        /// this test is also first routine test in the day will be moved from BackgroundManager
        /// to this class.
        /// </param>
        /// <param name="startedCallback">This callback will be called when test is really started.</param>
        void StartRoutineTest(
            BaseRoutineTest test,
            RoutineTestTrigger trigger,
            bool suppressTestCompletionDialog,
            RoutineTestStartedCallback startedCallback);

        /// <summary>
        /// Starts managed and automatic adjustment request via LabX
        ///
        /// The adjustment processor uses the SicsCalibration formerly handled
        /// by LabXCalibration in sic.pro.
        /// </summary>
        void StartAdjustment(
            AdjustmentTrigger trigger,
            bool enforceAdjustment,
            bool showResult,
            bool autoFinish,
            AdjustmentStartedCallback startedCallback);

        /// <summary>
        /// Cancels all currently running processes and applications.
        /// 
        /// This processes the C-SICS function:
        ///  |CA
        /// </summary>
        void CancelAll(CanceledCallback canceledCallback);
    }
}
