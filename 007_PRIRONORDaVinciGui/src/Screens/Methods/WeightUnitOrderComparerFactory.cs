namespace PRIRONOR.DaVinci.Gui.Screens.Methods
{
    using System.Collections.Generic;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

    /// <summary>
    /// Chooses the order of the weight units offered for selection: piece counting methods list
    /// the piece unit first, all other methods order the units by their value.
    /// </summary>
    public class WeightUnitOrderComparerFactory : IWeightUnitOrderComparerFactory
    {
        public IComparer<WeightUnit> CreateDisplayUnitSelectionComparer(IWeighingMethod method)
        {
            return method != null && method.MethodType == MethodType.PieceCounting
                ? (IComparer<WeightUnit>)new PieceCountingWeightUnitOrderComparer()
                : new DefaultWeightUnitOrderComparer();
        }

        public IComparer<WeightUnit> CreateDisplayUnitSelectionComparer(IWeighingTask task)
        {
            return CreateDisplayUnitSelectionComparer(task != null ? task.Method : null);
        }
    }
}
