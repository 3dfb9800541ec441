namespace PRIRONOR.DaVinci.Devices.MtRpc.Adjustment
{
    #region AdjustmentStateMachineState

    /// <summary>
    /// States of the IAdjustment state machine
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public enum AdjustmentStateMachineState : System.UInt16
    {
        ServiceAdjustmentStarted = 32,
        ServiceAdjustmentIdle = 31,
        ServiceAdjustmentInitial = 30,
        ExternalAdjustmentStarted = 22,
        AsLeftTestStarted = 21,
        ManualAdjustmentStarted = 20,
        FactAdjustmentFailed = 14,
        FactAdjustmentStarted = 13,
        FactAdjustmentPostponed = 12,
        FactAdjustmentTriggered = 11,
        PendingFactTriggerNotification = 10,
        AdjustmentIdle = 2,
        AdjustmentInitial = 1,
        Undefined = 0,
        // values read by 004 BusinessLogic
        StateUserAutostartNotExecuted = 33,
        StateServiceAutostartNotExecuted = 34,
        StateUserWaitHigherPriorityCallFinish = 35,
        StateUserInternalPostponeAdjustment = 36,
        StateUserExternalAdjustmentRunning = 37,
        StateUserAdjustmentRunning = 38,
        StateServiceAdjustmentRunning = 39
    }

    #endregion
}
