namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    using System.Text.RegularExpressions;

    using PRIRONOR.DaVinci.BusinessLogic.Rfid;
    using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Implements IMinWeighTestHeadDataService
    /// </summary>
    public class MinWeighTestHeadDataService : BaseHeadDataService, IMinWeighTestHeadDataService
    {
        /// <summary>
        /// The regular expression pattern to identify all minimum weigh test head
        /// type designation.
        /// </summary>
        private const string MinWeighTestHeadTypePattern = "^QA.*-W$";

        /// <summary>
        /// Initializes a new instance of the <see cref="MinWeighTestHeadDataService"/> class.
        /// </summary>
        /// <param name="rfidReaderService">
        /// The rfid reader service.
        /// </param>
        /// <param name="tagEventSource">
        /// The tag event source.
        /// </param>
        /// <param name="systemMessageService">
        /// The system message service.
        /// </param>
        /// <param name="dosingModuleService">
        /// The dosing module service.
        /// </param>
        /// <param name="businessWorker">
        /// The business worker.
        /// </param>
        public MinWeighTestHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource, ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, IWorker businessWorker)
            : base(rfidReaderService, tagEventSource, systemMessageService, dosingModuleService, businessWorker)
        {
        }

        /// <summary>
        /// Gets DosingHeadTypeCompatibleWithModule.
        /// </summary>
        protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule
        {
            // Only QuadraPowder modules accept this head. A QuadraLiquid3Part module, which
            // accepts liquid heads, is rejected here.
            get
            {
                if (DosingModuleService.ModuleType != DosingModuleType.QuadraPowder)
                {
                    return DosingHeadModuleCompatibility.IncompatibleWithModule;
                }

                return DosingHeadModuleCompatibility.Compatible;
            }
        }

        /// <summary>
        /// Gets the head type block.
        /// </summary>
        protected override DataBlockDefinition HeadTypeBlock
        {
            get
            {
                // This is the same block as the liquid head service uses, so both services check
                // the designation from the same tag area.
                var dataBlockDefinition = new DataBlockDefinition()
                {
                    Address = 17,
                    Size = 7
                };

                return dataBlockDefinition;
            }
        }

        /// <summary>
        /// Gets the head type.
        /// </summary>
        protected override DosingHeadType HeadType
        {
            get
            {
                return DosingHeadType.MinWeighTest;
            }
        }

        /// <summary>
        /// Validates whether the given dosing head type designation matches for this head type.
        /// </summary>
        /// <param name="headTypeDesignation">
        /// The head type designation.
        /// </param>
        /// <returns>
        /// True if and only if <paramref name="headTypeDesignation"/> starts with QA and ends with -W (case sensitive)
        /// </returns>
        protected override bool IsSupportedDosingHead(string headTypeDesignation)
        {
            // The pattern is anchored at both ends and case-sensitive. "QA-W" and "QA12-W" match,
            // while "qa12-w" and "QA12-W1" do not.
            bool match = Regex.IsMatch(headTypeDesignation, MinWeighTestHeadTypePattern);

            return match;
        }
    }
}
