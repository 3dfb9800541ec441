/*
 * Supplies an info label, unit and value as text, and an Update that takes a net weight sample and
 * a custom unit definition. Flags tell whether the unit can change, whether the value is signed
 * negative, and whether the display weight is the source.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

    public interface IInfoValueProvider
    {
        string InfoLabel { get; }

        string InfoUnit { get; }

        string InfoValue { get; }
        
        bool IsInfoUnitChangeable { get; }

        bool IsInfoValueSignedNegative { get; }

        void Update(NetWeightSample netWeightSample, CustomUnitDefinition customUnit);

        bool UseDisplayWeightAsSource { get; }
    }
}
