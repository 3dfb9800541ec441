using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    //! <ContractReference Name="PowderDosingHeadDataForEditingData" CatalogueId="19321956" Version="161777914">
    public class PowderDosingHeadDataForEditingData
    {
        //! <ContractItem Name="SubstanceData" ItemId="1232102610" Value="2147483647"/>
        public PowderDosingHeadSubstanceData SubstanceData { get; set; }

        //! <ContractItem Name="AlgorithmParameterData" ItemId="1232102610" Value="294645559"/>
        public PowderAlgorithmParameterData AlgorithmParameterData { get; set; }

        //! <ContractItem Name="TagUid" ItemId="1232102610" Value="2147483647"/>
        [SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays" )]
        public byte[] TagUid { get; set; }
    }

    //! <ContractReference Name="PowderDosingHeadDataForViewingData" CatalogueId="19321956" Version="542787694">
    public class PowderDosingHeadDataForViewingData
    {
        /// <summary>
        /// Read-only snapshot of a powder dosing head for display; IsInvalid is fixed at
        /// construction.
        /// </summary>
        public PowderDosingHeadDataForViewingData( DosingHeadProductionData productionData, PowderDosingHeadSubstanceData substanceData, PowderAlgorithmParameterData algorithmParameterData, bool isInvalid )
        {
            ProductionData = productionData;
            SubstanceData = substanceData;
            AlgorithmParameterData = algorithmParameterData;
            IsInvalid = isInvalid;
        }

        //! <ContractItem Name="ProductionData" ItemId="1033278939" Value="783419108"/>
        public DosingHeadProductionData ProductionData { get; private set; }

        //! <ContractItem Name="SubstanceData" ItemId="1033278939" Value="87658361"/>
        public PowderDosingHeadSubstanceData SubstanceData { get; private set; }

        //! <ContractItem Name="AlgorithmParameterData" ItemId="1033278939" Value="478738751"/>
        public PowderAlgorithmParameterData AlgorithmParameterData { get; private set; }

        //! <ContractItem Name="IsInvalid" ItemId="1033278939" Value="755016746"/>
        public bool IsInvalid { get; private set; }
    }

    //! <ContractReference Name="PowderDosingHeadDataForCopyingData" CatalogueId="19321956" Version="999421953">
    public class PowderDosingHeadDataForCopyingData
    {
        //! <ContractItem Name="ProductionData" ItemId="1052308214" Value="2147483647"/>
        public DosingHeadProductionData ProductionData { get; set; }

        //! <ContractItem Name="SubstanceData" ItemId="1052308214" Value="298083981"/>
        public PowderDosingHeadSubstanceData SubstanceData { get; set; }
    }

    //! <ContractReference Name="LiquidDosingHeadDataForEditingData" CatalogueId="23430782" Version="1675634025">
    public class LiquidDosingHeadDataForEditingData
    {
        //! <ContractItem Name="SubstanceData" ItemId="1904451811" Value="564654750"/>
        public LiquidDosingHeadSubstanceData SubstanceData { get; set; }

        //! <ContractItem Name="AlgorithmParameterData" ItemId="1904451811" Value="181553842"/>
        public LiquidAlgorithmParameterData AlgorithmParameterData { get; set; }

        //! <ContractItem Name="TagUid" ItemId="1904451811" Value="1491133102"/>
        [SuppressMessage( "Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays" )]
        public byte[] TagUid { get; set; }
    }

    //! <ContractReference Name="LiquidDosingHeadDataForViewingData" CatalogueId="23430782" Version="1821133301">
    public class LiquidDosingHeadDataForViewingData
    {
        /// <summary>
        /// Read-only snapshot of a liquid dosing head for display; IsInvalid is fixed at
        /// construction.
        /// </summary>
        public LiquidDosingHeadDataForViewingData( DosingHeadProductionData productionData, LiquidDosingHeadSubstanceData substanceData, LiquidAlgorithmParameterData algorithmParameterData, bool isInvalid )
        {
            ProductionData = productionData;
            SubstanceData = substanceData;
            AlgorithmParameterData = algorithmParameterData;
            IsInvalid = isInvalid;
        }

        //! <ContractItem Name="ProductionData" ItemId="735455971" Value="1623867297"/>
        public DosingHeadProductionData ProductionData { get; private set; }

        //! <ContractItem Name="SubstanceData" ItemId="735455971" Value="759087233"/>
        public LiquidDosingHeadSubstanceData SubstanceData { get; private set; }

        //! <ContractItem Name="AlgorithmParameterData" ItemId="735455971" Value="1341437347"/>
        public LiquidAlgorithmParameterData AlgorithmParameterData { get; private set; }

        //! <ContractItem Name="IsInvalid" ItemId="735455971" Value="614771963"/>
        public bool IsInvalid { get; private set; }
    }

    //! <ContractReference Name="LiquidDosingHeadDataForCopyingData" CatalogueId="23430782" Version="1809132126">
    public class LiquidDosingHeadDataForCopyingData
    {
        //! <ContractItem Name="ProductionData" ItemId="1948963345" Value="2147483647"/>
        public DosingHeadProductionData ProductionData { get; set; }

        //! <ContractItem Name="SubstanceData" ItemId="1948963345" Value="1151464066"/>
        public LiquidDosingHeadSubstanceData SubstanceData { get; set; }
    }
}
