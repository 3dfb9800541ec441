using System;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// The data service notifications a LabX client can be registered to.
    /// </summary>
    [Flags]
    public enum LabXNotificationMask
    {
        None = 0,
        DataGetAdjustmentHistory = 1,
        DataProposedStatusLightChange = 2,
        DataGetSystemState = 4,
        DataAdjustmentTrigger = 8,
        OnInclinometerStateChange = 16,
        DataOnDraftShieldOperationFinished = 32,
        DataOnUserSettingsChanged = 64,
        DataDraftShieldStateChanged = 128
    }
}
