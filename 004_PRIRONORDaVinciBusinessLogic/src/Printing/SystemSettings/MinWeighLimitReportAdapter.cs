/*
 * Holds a smallest net weight and a tare weight for printing and gives each one as formatted text.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings
{
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// Data adapter class for the smallest net weight and tare entries to be printed.
    /// </summary>
    public class MinWeighLimitReportAdapter : ReportDataAdapter
    {
        /// <summary>
        /// Either weight may be null and is stored as given.
        /// </summary>
        private readonly Weight _smallestNetWeight;
        private readonly Weight _tareWeight;

        public MinWeighLimitReportAdapter(Weight smallestNetWeight, Weight tareWeight)
        {
            _smallestNetWeight = smallestNetWeight;
            _tareWeight = tareWeight;
        }

        public string Tare
        {
            get
            {
                // A null tare yields the base adapter's ValueNotDefined text; otherwise the Weight
                // formats itself.
                return _tareWeight == null ? ValueNotDefined : _tareWeight.GetFormattedWeight();
            }
        }

        public string SmallestNetWeight
        {
            get
            {
                // Follows the same null rule as Tare.
                return _smallestNetWeight == null ? ValueNotDefined : _smallestNetWeight.GetFormattedWeight();
            }
        }
    }
}
