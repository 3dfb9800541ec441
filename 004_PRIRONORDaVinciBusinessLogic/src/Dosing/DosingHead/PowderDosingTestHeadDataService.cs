/*
 * Reuses the powder head read and write flow for test heads, changing only which designations and
 * module type are accepted and which substance and production converters are created. The
 * inherited public methods call the converter factories overridden here.
 */
using System.Text.RegularExpressions;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public class PowderDosingTestHeadDataService : PowderDosingHeadDataService, IPowderDosingTestHeadDataService
    {
        /// <summary>
        /// Anchored at both ends and case-sensitive: "QA12-P" matches, while "qa12-p" and "QA12-PX"
        /// do not.
        /// </summary>
        private const string RegexTestHeadTypePattern = @"^QA.*-P$";

        public PowderDosingTestHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource,
            ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, IWorker businessWorker)
            : base(rfidReaderService, tagEventSource, systemMessageService, dosingModuleService, businessWorker)
        {
        }

        protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule
        {
            get
            {
                // Test heads are accepted only when the module reports Dosieren, unlike the Q3
                // requirement in the base powder service.
                if (DosingModuleService.ModuleType != DosingModuleType.Dosieren)
                {
                    return DosingHeadModuleCompatibility.IncompatibleWithModule;
                }

                return DosingHeadModuleCompatibility.Compatible;
            }
        }

        protected override DosingHeadType HeadType => DosingHeadType.PowderTest;

        protected override bool IsSupportedDosingHead(string headTypeDesignation)
        {
            // A null designation makes Regex.IsMatch throw ArgumentNullException.
            var isSupportedDosingHead = Regex.IsMatch(headTypeDesignation, RegexTestHeadTypePattern);
            return isSupportedDosingHead;
        }

        internal override PowderDosingHeadSubstanceDataConverterBase CreateSubstanceDataConverter()
        {
            return new PowderDosingTestHeadSubstanceDataConverter();
        }

        internal override PowderDosingHeadProductionDataConverter CreateProductionDataConverter()
        {
            // Production data written through WritePowderDosingProductionData still uses the
            // base's directly created converter with true, so this override affects reads only.
            return new PowderDosingHeadProductionDataConverter(false);
        }
    }
}
