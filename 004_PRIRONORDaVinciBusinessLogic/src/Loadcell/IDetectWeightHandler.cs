using System;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
  /// <summary>
  ///   Provides methods for detecting a weight based on the provided parameters and may suppress over and underload
  ///   states.
  /// </summary>
  public interface IDetectWeightHandler : IDisposable
  {
    /// <summary>
    ///   Starts the detection and raises the callback when the parameters are fulfilled. If there are over- and
    ///   underload states during the measurement the measurement is aborted.
    /// </summary>
    /// <param name="detectionMode">The detection mode to use for the detection.</param>
    /// <param name="threshold">The threshold that when passed will cause the detection to be successful.</param>
    /// <param name="thresholdUnit">The unit of the threshold that when passed will cause the detection to be successful.</param>
    /// <param name="referenceStream">The reference weight stream to use for detection</param>
    /// <param name="detectedCallback">The callback to call when the parameters are fulfilled.</param>
    void StartDetection(WeightDetectionMode detectionMode, decimal threshold, WeightUnit thresholdUnit, DetectWeightReferenceStream referenceStream, Action<DetectWeightResult, FullWeightSample> detectedCallback);

    /// <summary>
    ///   Starts the detection and raises the callback when the parameters are fulfilled. Over- and underload states
    ///   during the measurement are ignored.
    /// </summary>
    /// <param name="detectionMode">The detection mode to use for the detection.</param>
    /// <param name="threshold">The threshold that when passed will cause the detection to be successful.</param>
    /// <param name="thresholdUnit">The unit of the threshold that when passed will cause the detection to be successful.</param>
    /// <param name="referenceStream">The reference weight stream to use for detection</param>
    /// <param name="detectedCallback">The callback to call when the parameters are fulfilled.</param>
    void StartDetectionIgnoreOverUnderload(WeightDetectionMode detectionMode, decimal threshold, WeightUnit thresholdUnit, DetectWeightReferenceStream referenceStream, Action<DetectWeightResult, FullWeightSample> detectedCallback);

    /// <summary>
    ///   Starts a detection which never ends automatically.
    ///   The <code>IsDet</code> state does not reflect, whether a detection is being done.
    ///   Instead, a <code>DetectedCallback</code> is called for each detection and informs whether the criterion was met
    ///   or aborted.
    ///   Once detection is active it has to be canceled via the <code>CancelDetection</code> method.
    /// </summary>
    /// <param name="detectionMode">The detection mode to use for the detection.</param>
    /// <param name="threshold">The threshold that when passed will cause the detection to be successful.</param>
    /// <param name="thresholdUnit">The unit of the threshold that when passed will cause the detection to be successful.</param>
    /// <param name="referenceStream">The reference weight stream to use for detection</param>
    /// <param name="detectedCallback">The callback to call when the parameters are fulfilled.</param>
    void StartContinuousDetectionIgnoreOverUnderload(WeightDetectionMode detectionMode, decimal threshold, WeightUnit thresholdUnit, DetectWeightReferenceStream referenceStream, Action<DetectWeightResult, FullWeightSample> detectedCallback);

    /// <summary>
    ///   Cancels the detection.
    ///   Should always be called even when there is no detection running because it also aborts possible registered request
    ///   but not collected stream listeners.
    /// </summary>
    void CancelDetection(Action completedCallback);
  }
}
