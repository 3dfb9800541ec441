namespace PRIRONOR.DaVinci.LabXContracts.Midl {
    using System;
    using System.CodeDom.Compiler;
    using PRIRONOR.Spectra.MtRpc;

    /// <summary>
    /// Client interface of the services ILabXDataServiceCallbackClient provided.
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILabXDataServiceCallbackProxy : IProxy {
        void OnSystemStateChanged(SystemStateChangedNotification notification);
        void OnProposedStatusLightChanged(ProposedStatusLightChangedNotification notification);
        void OnGetAdjustmentHistory(GetAdjustmentHistoryAnswer notification);
        void OnAdjustmentTrigger(AdjustmentTriggerNotification notification);
        void OnInclinometerStateChanged(OnInclinometerStateChangedNotification notification);
        void OnDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer answer);
        void OnDraftShieldStateChangedNotification(DraftShieldStateChangedNotification notification);
        void OnUserSettingsChanged(OnUserSettingsChangedNotification answer);
    }
}
