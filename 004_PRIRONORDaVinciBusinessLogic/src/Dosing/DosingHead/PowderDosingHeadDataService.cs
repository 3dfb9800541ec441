/*
 * Checks a head reservation and its head type, then reads or writes powder dosing head data by
 * handing converters to the base class read and write helpers. Each public read or write method
 * follows the same order. It swaps a null callback for NullHandler and runs
 * AssertReservationAndHeadType. On a SpectraException it reports the fault through the callback
 * and returns before any tag access. Only after the check passes is a converter built and passed
 * to the base. Substance and production reads take their converters from two internal virtual
 * factories, so a derived service can change the converters while reusing these methods.
 */
using System;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework.Threading;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    /// <summary>
    /// Service for powder heads. A tag is supported when its type designation starts with "QH",
    /// ignoring case, and a Q3 module is installed.
    /// </summary>
    public class PowderDosingHeadDataService : BaseHeadDataService, IPowderDosingHeadDataService
    {       
        private const string PowderHeadTypePrefix = "QH";

        public PowderDosingHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource,
            ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, IWorker businessWorker)
            : base(rfidReaderService, tagEventSource, systemMessageService, dosingModuleService, businessWorker)
        {
        }

        /// <summary>
        /// Builds a new instance on every access, so a caller may change the returned object
        /// without affecting later defaults; target weight and both tolerances start at zero grams.
        /// </summary>
        public PowderAlgorithmParameterData DefaultAlgorithmParameter =>
            new PowderAlgorithmParameterData
            {
                DosingAlgorithmVersion = 0x00,
                AutoTapper = true,
                TapBeforeDosing = false,
                RecommendedGearNumber = 1,
                RecommendedGearNumberFastMode = 1,
                TargetWeightInG = 0.0f,
                LowerToleranceInG = 0.0f,
                UpperToleranceInG = 0.0f
            };

        public void ReadProductionData(Guid headReservationId, AsyncCallback<DosingHeadProductionData> onProductionDataRead)
        {
            // Swapping null for NullHandler lets every later path, including the fault path,
            // invoke the callback without a null check.
            onProductionDataRead = onProductionDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException unableToReadTagData)
            {
                AsyncResult<DosingHeadProductionData>.NotifyFaulted(onProductionDataRead, unableToReadTagData);
                return;
            }

            // Comes from the virtual factory, so the test head service reads with its own
            // production converter here.
            var dataConverter = CreateProductionDataConverter();

            // Unlike the substance and algorithm reads, production data goes through the base
            // ReadProductionData overload rather than ReadData.
            ReadProductionData(headReservationId, dataConverter, dataConverter.BlockDefinitions, onProductionDataRead);
        }

        public void ReadSubstanceData(Guid headReservationId, AsyncCallback<PowderDosingHeadSubstanceData> onSubstanceDataRead)
        {
            onSubstanceDataRead = onSubstanceDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException unableToReadTagData)
            {
                AsyncResult<PowderDosingHeadSubstanceData>.NotifyFaulted(onSubstanceDataRead, unableToReadTagData);
                return;
            }

            var dataConverter = CreateSubstanceDataConverter();

            // The converter is passed together with its own BlockDefinitions, so the block list
            // handed to the base always belongs to the converter used for this read.
            ReadData(nameof(ReadSubstanceData), headReservationId, dataConverter, dataConverter.BlockDefinitions, onSubstanceDataRead);
        }

        public void ReadPowderDosingAlgorithmData(Guid headReservationId, AsyncCallback<PowderAlgorithmParameterData> onAlgorithmDataRead)
        {
            onAlgorithmDataRead = onAlgorithmDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException unableToReadTagData)
            {
                AsyncResult<PowderAlgorithmParameterData>.NotifyFaulted(onAlgorithmDataRead, unableToReadTagData);
                return;
            }

            // The algorithm converter is created directly, not through a factory, so derived
            // services read and write algorithm data with this same converter type.
            var dataConverter = new PowderDosingHeadAlgoParameterConverter();

            ReadData(nameof(ReadPowderDosingAlgorithmData), headReservationId, dataConverter, dataConverter.BlockDefinitions, onAlgorithmDataRead);
        }

        public void WritePowderDosingProductionData(Guid headReservationId, DosingHeadProductionData productionData, AsyncCallback onProductionDataWritten)
        {
            onProductionDataWritten = onProductionDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException exception)
            {
                AsyncResult.NotifyFaulted(onProductionDataWritten, exception);
                return;
            }

            // This converter is built directly with argument true rather than through
            // CreateProductionDataConverter, so a derived service that overrides the factory still
            // writes production data with true here.
            var dataConverter = new PowderDosingHeadProductionDataConverter(true);

            WriteData(headReservationId, productionData, onProductionDataWritten, dataConverter);
        }

        public void WritePowderDosingSubstanceData(Guid headReservationId, PowderDosingHeadSubstanceData substanceData, AsyncCallback onSubstanceDataWritten)
        {
            onSubstanceDataWritten = onSubstanceDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException exception)
            {
                AsyncResult.NotifyFaulted(onSubstanceDataWritten, exception);
                return;
            }

            // Writing uses the same substance factory as reading, so both directions use one
            // converter type per service.
            var dataConverter = CreateSubstanceDataConverter();

            WriteData(headReservationId, substanceData, onSubstanceDataWritten, dataConverter);
        }
        
        public void WritePowderDosingAlgorithmData(Guid headReservationId, PowderAlgorithmParameterData powderAlgorithmParam, AsyncCallback onAlgorithmDataWritten)
        {
            onAlgorithmDataWritten = onAlgorithmDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException exception)
            {
                AsyncResult.NotifyFaulted(onAlgorithmDataWritten, exception);
                return;
            }

            var dataConverter = new PowderDosingHeadAlgoParameterConverter();

            WriteData(headReservationId, powderAlgorithmParam, onAlgorithmDataWritten, dataConverter);
        }

        protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule
        {
            get
            {
                // Only a Q3 module accepts powder heads. Every other module type is reported
                // as incompatible.
                if (DosingModuleService.ModuleType != DosingModuleType.Q3)
                {
                    return DosingHeadModuleCompatibility.IncompatibleWithModule;
                }

                return DosingHeadModuleCompatibility.Compatible;
            }
        }

        /// <summary>
        /// Returns a new block definition on each access; the derived test service does not
        /// override it, so both services use this block.
        /// </summary>
        protected override DataBlockDefinition HeadTypeBlock => new DataBlockDefinition
        {
            Address = 17, Size = 7            
        };

        protected override DosingHeadType HeadType => DosingHeadType.Powder;

        protected override bool IsSupportedDosingHead(string headTypeDesignation)
        {
            // OrdinalIgnoreCase accepts "QH01" and "qh01" but rejects "QA01-P"; a null designation
            // throws NullReferenceException.
            var isSupportedDosingHead = headTypeDesignation.StartsWith(PowderHeadTypePrefix, StringComparison.OrdinalIgnoreCase);
            return isSupportedDosingHead;
        }

        /// <summary>
        /// Internal virtual hook that the test head service overrides to supply its own substance
        /// converter, which is why the return type is the converter base class.
        /// </summary>
        internal virtual PowderDosingHeadSubstanceDataConverterBase CreateSubstanceDataConverter()
        {
            return new PowderDosingHeadSubstanceDataConverter();
        }

        /// <summary>
        /// Also overridden by the test head service, which passes false instead of true.
        /// </summary>
        internal virtual PowderDosingHeadProductionDataConverter CreateProductionDataConverter()
        {
            return new PowderDosingHeadProductionDataConverter(true);
        }
    }
}
