using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
    /// <summary>
    /// The static charge detection outcome captured for a weighing or dosing step: the detection state,
    /// the approximate weighing error the charge causes (null when none was reported), and whether the
    /// detection could not run because a wrong drip tray is mounted.
    /// </summary>
    public struct StaticDetectionResult
    {
        public StaticDetectionResult(DetectionStatus state, Weight approximateWeighingError)
            : this()
        {
            State = state;
            ApproximateWeighingError = approximateWeighingError;
        }

        public StaticDetectionResult(DetectionStatus state, bool isWrongDripTrayMounted)
            : this()
        {
            State = state;
            IsWrongDripTrayMounted = isWrongDripTrayMounted;
        }

        public DetectionStatus State { get; private set; }

        public Weight ApproximateWeighingError { get; private set; }

        public bool IsWrongDripTrayMounted { get; private set; }
    }
}
