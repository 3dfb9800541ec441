/*
 * Read-only weighing-in target: target weight, upper and lower tolerances and a custom unit, with
 * change notification.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public interface IWeighingInConfiguration : INotifyPropertyChanged
    {
        Weight TargetWeight { get; }
        Weight UpperTargetTolerance { get; }
        Weight LowerTargetTolerance { get; }
        CustomUnitDefinition CustomUnit { get; }
    }
}
