/*
 * Static charge avoidance contract: starts detection, starts and stops removal, and exposes the
 * environment state with a change event, a nullable detection failure reason and an approximate
 * weighing error.
 */
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.Devices.Utilities;
using System;

namespace PRIRONOR.DaVinci.Gui.GuiServices.StaticChargeAvoidance {
    public interface IStaticChargeAvoidanceGuiService {

        event EventHandler StaticChargeEnvironmentStateChanged;

        StaticChargeEnvironmentState StaticChargeEnvironmentState { get; }

        StaticDetectionFailureReason? StaticDetectionFailureReason { get; }

        Weight ApproximateWeighingErrorInMilligram { get; }

        void StartDetection();

        void StartRemoval();
        void StopRemoval();
    }
}
