/*
 * Orders WeightUnit values ascending by their numeric value cast to ushort.
 */
namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using System.Collections.Generic;

    public class DefaultWeightUnitOrderComparer : IComparer<WeightUnit>
    {
        public int Compare(WeightUnit x, WeightUnit y)
        {
            // Example: units valued 3 and 7 give 3.CompareTo(7), which is negative, so the unit
            // valued 3 sorts first.
            var weightUnitValueX = (ushort)x;
            var weightUnitValueY = (ushort)y;

            return weightUnitValueX.CompareTo(weightUnitValueY);
        }
    }
}
