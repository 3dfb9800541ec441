/*
 * Lists density units, with implicit values 0, 1 and 2 in declaration order.
 */
namespace PRIRONOR.Sequoia.ValueSystem
{
    public enum DensityUnit
    {
        GramPerCubicCentimeter,
        KilogramPerCubicMeter,
        Custom
    }
}
