namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps
{
    using System.Linq;
    using Base.Process;
    using BusinessLogic.StaticDetect;

    /// <summary>
    /// A process decision for triggering ionization when static is detected.
    /// </summary>
    /// <typeparam name="TStepIdentifier">The identifier type of steps.</typeparam>
    /// <typeparam name="TAbortReason">The type of process abort reason.</typeparam>
    public class IonizeAfterStaticDetectionDecision<TStepIdentifier, TAbortReason> : IDecision<TStepIdentifier, TAbortReason>
        where TStepIdentifier : struct where TAbortReason : struct
    {
        /// <summary>
        /// The step to execute when the threshold is exceeded.
        /// </summary>
        private readonly TStepIdentifier _internalIonizingStepIdentifier;

        /// <summary>
        /// Initializes a new instance of the <see cref="IonizeAfterStaticDetectionDecision{TStepIdentifier,TAbortReason}"/> class.
        /// </summary>
        /// <param name="internalIonizingStepIdentifier">The internal ionizing step identifier.</param>
        public IonizeAfterStaticDetectionDecision(TStepIdentifier internalIonizingStepIdentifier)
        {
            _internalIonizingStepIdentifier = internalIonizingStepIdentifier;
        }
      
        /// <summary>
        /// Returns the next step to be executed.
        /// </summary>
        /// <param name="executedStepsHistory">An ordered list of the executed steps and their results.</param>
        /// <returns>A step identifier indicating which step is to be executed next.</returns>
        public TStepIdentifier? NextStep(System.Collections.Generic.IEnumerable<ExecutedStepState<TStepIdentifier, TAbortReason>> executedStepsHistory)
        {
            ExecutedStepState<TStepIdentifier, TAbortReason> lastStepState = executedStepsHistory.Last();
            var detectionStatus = (DetectionStatus)lastStepState.GetResult(typeof(DetectionStatus));
            return detectionStatus == DetectionStatus.ThresholdExceeded ? _internalIonizingStepIdentifier : default(TStepIdentifier?);            
        }
    }
}
