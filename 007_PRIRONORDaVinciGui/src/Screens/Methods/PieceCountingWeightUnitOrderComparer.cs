/*
 * Sorts weight units so that PieceCounting comes before every other unit, while all other units
 * keep the order of the enum's own CompareTo.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    public class PieceCountingWeightUnitOrderComparer : IComparer<WeightUnit>
    {
        public int Compare(WeightUnit x, WeightUnit y)
        {
            if (x == WeightUnit.PieceCounting)
            {
                return y == WeightUnit.PieceCounting ? 0 : -1;
            }
            if (y == WeightUnit.PieceCounting)
            {
                return 1;
            }
            return x.CompareTo(y);
        }
    }
}
