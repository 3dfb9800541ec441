/*
 * Runs a static detection against a weight threshold. A run starts with or without a completion
 * callback, can be cancelled with or without resetting the detection state, and reports progress
 * through DetectionStatus, WeighingError and the state-change event. Support is reported
 * separately for the balance model and its hardware.
 */
using System;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.StaticDetect
{
    public interface IStaticDetectionService
    {
        /// <summary>
        /// Gets or sets a flag
        /// tru = RSDM
        /// false = PSDM
        /// </summary>
        bool RobustStaticDetectionModeEnabled { get; set; }

        void StartDetection(Weight threshold);

        void StartDetection(Weight threshold, Action<DetectionStatus, Weight> staticDetectionFinishedCallback);

        void CancelDetection();

        void CancelDetectionAndResetStaticDetectionState();

        DetectionStatus DetectionStatus { get; }

        Weight WeighingError { get; }

        bool IsStaticDetectionAvailable { get; }

        bool IsSupportedByBalanceModel { get; }

        bool IsSupportedByBalanceHardware { get; }

        bool IsWrongDripTrayMounted { get; }

        event EventHandler<StaticDetectionStatusEventArgs> DetectionStateChanged;
    }
}
