/*
 * Declares a static detection device service that starts detection against a threshold in grams,
 * reports results by callback and by event, and can be canceled.
 */
using System;
using PRIRONOR.DaVinci.Base.Events;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.StaticDetection.Generated;

namespace PRIRONOR.DaVinci.Devices.StaticDetection {
     
    /// <summary>
    /// Numbers differ from the generated enum of the same name; for example, Running is 1 here and
    /// 7 there. Members must therefore be mapped by name, not cast.
    /// </summary>
    public enum StaticDetectionStatus {
        NotAvailable = 0,
        Running = 1,
        ThresholdExceeded = 2,
        BelowThreshold = 3,
        Stopped = 4,
        UpperContactsOpen = 5,
        LowerContactsOpen = 6,
        Unstable = 7,
        Unknown = 8
    }
    public interface IStaticDetection : IRpcDeviceService {
        event EventHandler<DataEventArgs<StaticDetectionResult>> DetectionStateChanged;

        void StartDetection(decimal thresholdInGram, EnvironmentMode environmentMode,
                                   AsyncCallback<StaticDetectionResult> onStaticDetectionFinished);

        void CancelDetection();

        StaticDetectionServiceType StaticDetectionServiceType { get; }
    }
}
