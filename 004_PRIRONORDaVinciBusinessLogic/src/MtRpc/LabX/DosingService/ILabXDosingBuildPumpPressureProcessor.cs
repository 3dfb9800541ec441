namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService
{
    /// <summary>
    /// Single command that takes no parameters and reports no result.
    /// </summary>
    public interface ILabXDosingBuildPumpPressureProcessor
    {
        /// <summary>
        /// Sends a command to the dosing module to build the pump pressure.
        /// </summary>
        void Execute();
    }
}
