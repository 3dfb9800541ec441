/*
 * Carries the status and the optional weighing error that are sent with DetectionStateChanged. The
 * constructor fixes both values, because their setters are private.
 */
using System;

using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.StaticDetect
{
    public class StaticDetectionStatusEventArgs : EventArgs
    {
        public StaticDetectionStatusEventArgs(DetectionStatus detectionStatus, Weight weighingError)
        {
            DetectionStatus = detectionStatus;
            WeighingError = weighingError;
        }

        public DetectionStatus DetectionStatus { get; private set; }

        public Weight WeighingError { get; private set; }

        public bool HasWeighingError
        {
            // True whenever the constructor received a non-null Weight, so a null weighingError
            // means the event reports no error.
            get { return WeighingError != null; }
        }
    }
}
