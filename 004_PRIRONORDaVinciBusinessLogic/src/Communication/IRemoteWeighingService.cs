/*
 * Extends the basic remote weighing contract with a settable tolerance profile. It adds
 * environment-aware variants of main result, host result, tare and zero, each of which reports
 * through an IWeighingProcessProgress of its own result type instead of an Action. A single cancel
 * call, CancelEnvironmentAwareWeighing, is declared for them. EnableSecretWeight returns a Guid,
 * and DisableSecretWeight takes that Guid.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
    /// <summary>
    /// Provides the supported set of remote weighing functions that are demanded by the UserMenus.
    /// Contains variable tolerance profile.
    /// </summary>
    public interface IRemoteWeighingService : IBasicRemoteWeighingService
    {
        IToleranceProfile CurrentToleranceProfile { get; set; }

        void CreateMainResultEnvironmentAware(ushort timeout, int captureDelay, bool suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress);

        void CreateHostResultEnvironmentAware(ushort timeout, int captureDelay, bool suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareHostResult> createHostResultProcessProgress);

        void StartTareEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress);

        void StartZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress);

        void CancelEnvironmentAwareWeighing();

        Guid EnableSecretWeight();
        void DisableSecretWeight(Guid disableId);
    }
}
