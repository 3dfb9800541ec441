/*
 * Describes one dosing job: vial name, substance name, target weight, and lower and upper
 * tolerance weights.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList
{
    using PRIRONOR.DaVinci.Devices.Utilities;

    public interface IDosingJob
    {
        string VialName { get; }

        string SubstanceName { get; }
        
        Weight TargetWeight { get; }

        Weight LowerTolerance { get; }

        Weight UpperTolerance { get; }
    }
}
