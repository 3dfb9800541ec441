using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  /// Contains relevant methods for automatic weighing process service.
  /// </summary>
  public interface IAutomaticWeighingService : IActivatableService
  {
    /// <summary>
    /// Suspends the auto zero and returns an id which has to be used for resumption (ResumeAutomaticZero).
    /// </summary>
    Guid SuspendAutomaticZero();

    /// <summary>
    /// Resumes the automatic zero after last suspension.
    /// </summary>
    /// <param name="suspendId">The suspend id.</param>
    void ResumeAutomaticZero(Guid suspendId);

    /// <summary>
    /// Suspends the auto tare and returns an id which has to be used for resumption (see ResumeAutomaticTare).
    /// </summary>
    /// <remarks>
    /// This method ensures that the current tare weight is retained.
    /// </remarks>
    Guid SuspendAutomaticTare();

    /// <summary>
    /// Resumes the automatic tare weight.
    /// </summary>
    /// <param name="suspendId">The suspend id.</param>
    void ResumeAutomaticTare(Guid suspendId);

    /// <summary>
    /// Activates the net weight exceeding threshold trigger.
    /// </summary>
    /// <param name="threshold">The threshold.</param>
    /// <param name="exceedingThresholdAction">The exceeding threshold action.</param>
    void ActivateNetWeightExceedingTrigger(WeightValue threshold, Action exceedingThresholdAction);

    /// <summary>
    /// Activates the net weight trigger.
    /// </summary>
    /// <param name="threshold">The threshold.</param>
    /// <param name="triggerType">Type of the trigger.</param>
    /// <param name="tareRequired">if set to <c>true</c> a tare is required in <see cref="TriggerType.FallingBelowThreshold"/>.</param>
    /// <param name="exceedingThresholdAction">The exceeding threshold action.</param>
    /// <param name="fallingBelowThresholdAction">The falling below threshold action.</param>
    void ActivateNetWeightTrigger(WeightValue threshold, TriggerType triggerType, bool tareRequired, Action exceedingThresholdAction, Action fallingBelowThresholdAction);

    /// <summary>
    /// Activates the zero trigger.
    /// </summary>
    /// <param name="threshold">The threshold.</param>.
    /// <param name="fallingBelowThresholdAction">The falling below threshold action.</param>
    void ActivateZeroTrigger(WeightValue threshold, Action fallingBelowThresholdAction);

    /// <summary>
    /// Activates the tare trigger.
    /// </summary>
    /// <param name="threshold">The threshold.</param>
    /// <param name="exceedingThresholdAction">The exceeding threshold action.</param>
    /// <param name="fallingBelowThresholdAction">The falling below threshold action.</param>
    void ActivateTareTrigger(WeightValue threshold, Action exceedingThresholdAction, Action fallingBelowThresholdAction);

    /// <summary>
    /// Resets the net weight trigger.
    /// </summary>
    void ResetNetWeightTrigger();

    /// <summary>
    /// Deactivates the net weight trigger.
    /// </summary>
    void DeactivateNetWeightTrigger();

    /// <summary>
    /// Suspends the triggers for detection of exceeding threshold or falling below threshold.
    /// </summary>
    /// <returns>The suspendId.</returns>
    Guid SuspendNetWeightTriggers();

    /// <summary>
    /// Resumes the triggers for detection of exceeding threshold or falling below threshold.
    /// </summary>
    /// <param name="suspendId">The suspend id.</param>
    void ResumeNetWeightTriggers(Guid suspendId);

    /// <summary>
    /// Resets the zero trigger.
    /// </summary>
    void ResetZeroTrigger();
    
    /// <summary>
    /// Deactivates the zero trigger.
    /// </summary>
    void DeactivateZeroTrigger();

    /// <summary>
    /// Resets the tare trigger.
    /// </summary>
    void ResetTareTrigger();

    /// <summary>
    /// Deactivates the tare trigger.
    /// </summary>
    void DeactivateTareTrigger();

    /// <summary>
    /// Adds the weight trigger triggering events for a certain threshold and reference stream (see <see cref="DetectWeightReferenceStream"/>).
    /// </summary>
    /// <param name="threshold">Detection threshold</param>
    /// <param name="weightDetectionMode">Detection mode</param>
    /// <param name="referenceStream">Reference stream of detection, either <see cref="DetectWeightReferenceStream.DisplayWeight"/> or <see cref="DetectWeightReferenceStream.GramWeight"/></param>
    Guid AddWeightTrigger(Weight threshold, WeightDetectionMode weightDetectionMode, DetectWeightReferenceStream referenceStream);

    /// <summary>
    /// Removes a weight trigger.
    /// </summary>
    /// <param name="triggerId">The trigger identifier.</param>
    void RemoveWeightTrigger(Guid triggerId);

    /// <summary>
    /// Occurs when weight trigger has been triggered
    /// </summary>
    event EventHandler<DetectWeightHandlerEventArgs> WeightTriggerTriggered;

    /// <summary>
    /// Gets the state of the balance auto tare.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AutoTare")]
    AutoTareState AutoTareState { get; }

    /// <summary>
    /// Gets the state of the balance auto zero.
    /// </summary>
    AutoZeroState AutoZeroState { get; }

    /// <summary>
    /// Occurs when a change in auto tare state is detected.
    /// </summary>
    /// <remarks>
    /// This event is not guaranteed to be raised in the same order as the DLC interface events occurred.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "AutoTare")]
    event EventHandler<AutoTareStateEventArgs> AutoTareStateChanged;

    /// <summary>
    /// Occurs when a change in auto zero state is detected.
    /// </summary>
    event EventHandler<AutoZeroStateEventArgs> AutoZeroStateChanged;
  }
}
