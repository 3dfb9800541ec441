/*
 * Adapts the shared head-data behaviour of the base class to the service dosing head type. It
 * supplies the head type, the head-type data block definition, a compatibility check and a filter
 * on the designation string. The constructor passes the RFID, message, dosing module and worker
 * dependencies to the base class and keeps only the sample changer service for itself. The
 * compatibility check is the only member that queries that service.
 */
using System;
using System.Text.RegularExpressions;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public class ServiceHeadDataService : BaseHeadDataService, IServiceHeadDataService
    {
        /// <summary>
        /// The pattern is anchored at both ends, so a designation must start with "QA" and end with
        /// "-S", with anything in between; for example "QA12-S" matches, while "QA12-SX" and
        /// "XQA-S" do not.
        /// </summary>
        private const string RegexTestHeadTypePattern = @"^QA.*-S$";
        private readonly ISampleChangerService _sampleChangerService;

        public ServiceHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource, ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, ISampleChangerService sampleChangerService, IWorker businessWorker)
            : base(rfidReaderService, tagEventSource, systemMessageService, dosingModuleService, businessWorker)
        {
            // A null sample changer service is rejected here at construction, so the compatibility
            // getter can use it without a null check.
            _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
        }

        protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule
        {
            get
            {
                // The module type is checked first, so an unsupported module reports
                // IncompatibleWithModule even when the sample changer is also unavailable.
                if (DosingModuleService.ModuleType != DosingModuleType.NumeroSeven)
                {
                    return DosingHeadModuleCompatibility.IncompatibleWithModule;
                }

                if (!_sampleChangerService.IsSampleChangerAvailable)
                {
                    return DosingHeadModuleCompatibility.MissingSampleChanger;
                }

                return DosingHeadModuleCompatibility.Compatible;
            }
        }

        protected override DataBlockDefinition HeadTypeBlock
        {
            // Each read returns a new definition with address 17 and size 7.
            get { return new DataBlockDefinition {Address = 17u, Size = 7}; }
        }

        protected override DosingHeadType HeadType
        {
            get { return DosingHeadType.Service; }
        }

        protected override bool IsSupportedDosingHead(String headTypeDesignation)
        {
            // Regex.IsMatch throws ArgumentNullException when the designation is null.
            bool matched = Regex.IsMatch(headTypeDesignation, RegexTestHeadTypePattern);
            return matched;
        }
    }
}
