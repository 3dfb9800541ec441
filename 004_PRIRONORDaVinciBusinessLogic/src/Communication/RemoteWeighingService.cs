using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication
{
    /// <summary>
    /// Host-facing weighing service that forwards every request to the environment-aware weighing
    /// service and marks each weighing, tare and zero as started by the host.
    /// </summary>
    public class RemoteWeighingService : BasicRemoteWeighingService, IRemoteWeighingService
    {
        private readonly IEnvironmentAwareWeighingService _weighingService;
        public RemoteWeighingService(
            IEnvironmentAwareWeighingService weighingService,
            ILoadcell loadcell,
            IWorker businessWorker,
            IAdjustmentService adjustmentService,
            IRoutineTestService routineTestService,
            ILevelingMonitor levelingMonitor,
            IDaVinciApplication application)
            : base(
            weighingService,
            loadcell,
            businessWorker,
            adjustmentService,
            routineTestService,
            levelingMonitor,
            application)
        {
            // Keeps its own typed reference because the environment-aware members are not
            // reachable through the base class; a null argument throws here.
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
        }

        #region IEnvironmentAwareWeighingService

        /// <summary>
        /// Pass-through to the wrapped service, so a profile set by the host is the one that
        /// service uses for later weighings.
        /// </summary>
        public IToleranceProfile CurrentToleranceProfile
        {
            get
            {
                return _weighingService.CurrentToleranceProfile;
            }

            set
            {
                _weighingService.CurrentToleranceProfile = value;
            }
        }

        /// <summary>
        /// Create environment aware main weighing result. The LabX login will be performed.
        /// </summary>
        /// <param name="timeout">Timeout in seconds. 60 seconds are recommended.</param>
        /// <param name="captureDelay">Time in milliseconds that the capture delay has to wait before capturing the weight. If set to Timeout.Infinite no value capturing will be performed. Usually 0 seconds are recommended!</param>
        /// <param name="suppressAlibiId">Set this parameter to true, if an AlibiId shall not be created</param>
        /// <param name="createMainResultProcessProgress">Monitors the weighing process threadsafe</param>
        public void CreateMainResultEnvironmentAware(ushort timeout, int captureDelay, Boolean suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress)
        {
            // The initiator is always Initiator.ExternalSystem, so a host call can never be recorded as
            // started from the balance itself.
            _weighingService.CreateMainResultEnvironmentAware(Initiator.ExternalSystem, timeout, captureDelay, suppressAlibiId, createMainResultProcessProgress);
        }

        /// <summary>
        /// Create environment aware host weighing result. The LabX login will be performed.
        /// </summary>
        /// <param name="timeout">Timeout in seconds. 60 seconds are recommended.</param>
        /// <param name="captureDelay">Time in milliseconds that the capture delay has to wait before capturing the weight. If set to Timeout.Infinite no value capturing will be performed. Usually 0 seconds are recommended!</param>
        /// <param name="suppressAlibiId">Set this parameter to true, if an AlibiId shall not be created</param>
        /// <param name="createHostResultProcessProgress">Monitors the weighing process threadsafe</param>
        public void CreateHostResultEnvironmentAware(ushort timeout, int captureDelay, Boolean suppressAlibiId, IWeighingProcessProgress<EnvironmentAwareHostResult> createHostResultProcessProgress)
        {
            _weighingService.CreateHostResultEnvironmentAware(Initiator.ExternalSystem, timeout, captureDelay, suppressAlibiId, createHostResultProcessProgress);
        }

        /// <summary>
        /// Start environment aware tare. No login will be performed.
        /// </summary>
        /// <param name="tareProcessProgress">Monitors the adjustment process threadsafe</param>
        public void StartTareEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> tareProcessProgress)
        {
            // Argument order differs from the result calls: the progress monitor comes before the
            // initiator here.
            _weighingService.StartTareEnvironmentAware(tareProcessProgress, Initiator.ExternalSystem);
        }

        public void StartZeroEnvironmentAware(IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress)
        {
            _weighingService.StartZeroEnvironmentAware(zeroProcessProgress, Initiator.ExternalSystem);
        }

        /// <summary>
        /// Cancels whatever environment-aware weighing the wrapped service has running, whichever
        /// caller started it.
        /// </summary>
        public void CancelEnvironmentAwareWeighing()
        {
            _weighingService.CancelEnvironmentAwareWeighing();
        }

        #endregion IEnvironmentAwareWeighingService

        /// <summary>
        /// The returned identifier must be handed back to ResumeWeighingDisplay; keep it to resume
        /// the same suspension.
        /// </summary>
        public Guid SuspendWeighingDisplay()
        {
            return _weighingService.SuspendWeighingDisplay();
        }

        public void ResumeWeighingDisplay(Guid resumeId)
        {
            _weighingService.ResumeWeighingDisplay(resumeId);
        }

        /// <summary>
        /// The user interface will switch to the secret weight screen, when enabled.
        /// </summary>
        /// <returns>the identifier for the SecretWeight</returns>
        public Guid EnableSecretWeight()
        {
            return _weighingService.EnableSecretWeight();
        }

        /// <summary>
        /// Ends the SecretWeight. When all SecretWeights are disabled, the setting of this operating mode is reset as well. The user interface goes back to the weighing screen in normal operating mode.
        /// </summary>
        /// <param name="disableId">the identifier which was sent when calling EnableSecretWeight</param>
        public void DisableSecretWeight(Guid disableId)
        {
            _weighingService.DisableSecretWeight(disableId);
        }

        /// <summary>
        /// Gets a value indicating whether SecretWeight is enabled
        /// </summary>
        /// <value><c>true</c> if [is secret weight enabled]; otherwise, <c>false</c>.</value>
        public bool IsSecretWeightEnabled
        {
            get { return _weighingService.IsSecretWeightEnabled; }
        }
    }

    /// <summary>
    /// Exception class for Operation refused reasons
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class RemoteWeighingServiceOperationRefusedException : OperationRefusedException
    {
        /// <summary>
        /// The reason is kept apart from the message so callers can branch on it without parsing
        /// text.
        /// </summary>
        public RemoteWeighingServiceOperationRefusedException(OperationRefusedReason reason, string message)
            : base(message)
        {
            Reason = reason;
        }

        public OperationRefusedReason Reason { get; private set; }
    }
}
