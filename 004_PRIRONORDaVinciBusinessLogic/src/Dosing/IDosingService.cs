/*
 * Builds up and releases pump pressure, returning a result immediately, and validates the hardware
 * setup for an optional head type.
 */
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    public interface IDosingService
    {
        BuildupPumpPressureResult BuildupPumpPressure();
        ReleasePumpPressureResult ReleasePumpPressure();
        void ValidateHardwareSetupForDosingHead(DosingHeadType? dosingHeadType);
     }
}
