/*
 * Declares a factory that builds comparers for ordering WeightUnit values when choosing a display
 * unit, taking either a weighing method or a weighing task.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    public interface IWeightUnitOrderComparerFactory
    {
        IComparer<WeightUnit> CreateDisplayUnitSelectionComparer(IWeighingMethod method);
        IComparer<WeightUnit> CreateDisplayUnitSelectionComparer(IWeighingTask task);
    }
}
