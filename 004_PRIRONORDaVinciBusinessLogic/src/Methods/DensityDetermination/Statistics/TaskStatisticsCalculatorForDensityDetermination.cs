/*
 * Computes task statistics over density determination results by filling in the hooks of the base
 * StatisticsCalculator. Every item is reported in the Custom1 weight unit, and the name of that
 * unit is the translated density unit of the item. The values handed to the statistics are
 * densities converted into the unit of the first item, so results recorded in different units are
 * combined in one unit. Instances come only from the static factory method, because the
 * constructor is protected.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination.Statistics
{
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    internal class TaskStatisticsCalculatorForDensityDetermination : StatisticsCalculator, ITaskStatisticsCalculatorForDensityDetermination
    {
        #region Construction and Destruction

        /// <summary>
        /// Passes null as the second base constructor argument and forwards the data factory and
        /// load cell settings unchanged.
        /// </summary>
        protected TaskStatisticsCalculatorForDensityDetermination(
            IStatisticsDataFactory statisticsDataFactory, 
            ILoadcellSettings loadcellSettings)
            : base(statisticsDataFactory, null, loadcellSettings)
        {
        }

        #endregion // Construction and Destruction

        #region Public methods

        public static ITaskStatisticsCalculatorForDensityDetermination CreateTaskStatisticsCalculatorForDensityDetermination(
            IStatisticsDataFactory statisticsDataFactory, 
            ILoadcellSettings loadcellSettings)
        {
            return new TaskStatisticsCalculatorForDensityDetermination(statisticsDataFactory, loadcellSettings);
        }

        #endregion // Public methods

        #region Protected methods
        
        protected override WeightUnit? GetWeightUnit(IWeighingResultItem item)
        {
            // Returns Custom1 no matter which item is given, so the displayed unit name comes
            // entirely from GetCustomUnitDefinition.
            return WeightUnit.Custom1;
        }

        protected override CustomUnitDefinition GetCustomUnitDefinition(IWeighingResultItem item)
        {
            // The as-cast gives null for an item that is not a density determination item, and the
            // next line then throws NullReferenceException.
            var densityDeterminationItem = item as IDensityDeterminationItem;

            string unitName = MethodsValueTranslator.Translate(densityDeterminationItem.DensityUnit);

            return new CustomUnitDefinition(unitName, new CustomUnitValidator());
        }

        protected override ICollection<ValueWithPrecision> GetValuesWithPrecision(ICollection<IWeighingResultItem> weighingResultItems)
        {
            // Cast throws InvalidCastException for an element of another type. First throws
            // InvalidOperationException when the collection is empty, so at least one item is
            // required.
            var weighingResultItemsCasted = weighingResultItems.Cast<IDensityDeterminationItem>().ToList();
            var firstItem = weighingResultItemsCasted.First();
            // Items that are null or have no density are dropped, so the result can hold fewer
            // values than the input. Each remaining density is converted from its own unit into
            // the first item's unit.
            return weighingResultItemsCasted.Where(
                item => (item != null) && (item.Density != null)).Select(
                    item =>
                        item.DensityUnit.ConvertTo(firstItem.DensityUnit, item.Density)).ToList();
        }

        #endregion // Protected methods
    }
}
