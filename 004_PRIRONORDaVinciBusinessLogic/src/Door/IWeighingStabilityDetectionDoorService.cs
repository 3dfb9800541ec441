/*
 * Door automation trigger tied to weighing. Callers arm it to fire once the weight is stable,
 * optionally with an expected weight and a previous load, each given with its unit, or to fire for
 * an operation finish. A pending trigger can be cancelled.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Door
{
    public interface IWeighingStabilityDetectionDoorService : IActivatableService, IDisposable, IDoorAutomationTrigger
	{
        void TriggerDoorAutomationWhenStable();
        void TriggerDoorAutomationWhenStable(decimal expectedWeight, WeightUnit unit);
        void TriggerDoorAutomationWhenStableWithPreviousLoad(decimal expectedWeight, WeightUnit unit, decimal previousWeight, WeightUnit previousUnit);
        void CancelTriggeringOfDoorAutomation();
        void TriggerDoorAutomationForOperationFinish();
    }
}
