/*
 * Immutable set of three flags named for production, substance and algorithm data, each set once
 * in the constructor and never changed afterward.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public class ReadOptions
    {
        public ReadOptions(bool readProductionData, bool readSubstanceData, bool readAlgorithmData)
        {
            ReadProductionData = readProductionData;
            ReadSubstanceData = readSubstanceData;
            ReadAlgorithmData = readAlgorithmData;
        }

        public bool ReadProductionData { get; private set; }

        public bool ReadSubstanceData { get; private set; }

        public bool ReadAlgorithmData { get; private set; }
    }
}
