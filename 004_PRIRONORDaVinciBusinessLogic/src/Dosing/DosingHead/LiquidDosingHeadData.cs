using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// All data necessary to display a liquid dosing head. These are <see cref="DosingHeadProductionData"/> and additionally
    /// <see cref="LiquidDosingHeadSubstanceData"/> and <see cref="LiquidAlgorithmParameterData"/>.
    /// </summary>
    public class LiquidDosingHeadData
    {
        /// <summary>
        /// Any of the three parts may be null, for example when ReadOptions left that part out of
        /// the read.
        /// </summary>
        public LiquidDosingHeadData(
            DosingHeadProductionData productionData,
            LiquidDosingHeadSubstanceData substanceData,
            LiquidAlgorithmParameterData algorithmData)
        {
            ProductionData = productionData;
            SubstanceData = substanceData;
            AlgorithmData = algorithmData;
        }

        public DosingHeadProductionData ProductionData { get; private set; }

        public LiquidDosingHeadSubstanceData SubstanceData { get; private set; }

        public LiquidAlgorithmParameterData AlgorithmData { get; private set; }
    }
}
