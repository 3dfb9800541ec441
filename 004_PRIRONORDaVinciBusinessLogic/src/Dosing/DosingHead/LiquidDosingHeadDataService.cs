/*
 * Reads and writes the RFID tag data of liquid dosing heads: production data, substance data and
 * liquid algorithm parameters, each encoded and decoded by its own converter. Every public read or
 * write first checks the reservation and the head type, reports a SpectraException from that check
 * as a faulted callback, and only then hands a fresh converter to the shared read or write
 * helpers. ReadData runs the three reads one after another and combines their results into one
 * LiquidDosingHeadData. The overrides at the end tell the shared logic which module types accept
 * this head and how the head's type designation is recognised.
 */
using System;
using System.Drawing;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Database.Rfid;
using PRIRONOR.DaVinci.Devices.MtRpc;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage.SystemMessages.Validation;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead
{
    public class LiquidDosingHeadDataService : BaseHeadDataService, ILiquidDosingHeadDataService
    {
        /// <summary>
        /// Compared case-insensitively in IsSupportedDosingHead, so both "QL..." and "ql..."
        /// designations are accepted.
        /// </summary>
        private const string LiquidHeadTypePrefix = "QL";

        public LiquidDosingHeadDataService(IRfidReaderService rfidReaderService, IRfidTagEventSource tagEventSource, ISystemMessageService systemMessageService, IDosingModuleService dosingModuleService, IWorker businessWorker)
            : base(rfidReaderService, tagEventSource, systemMessageService, dosingModuleService, businessWorker)
        {
        }

        /// <summary>
        /// Builds a new instance on every get, so a caller that changes the returned object does
        /// not alter the defaults other callers receive.
        /// </summary>
        public LiquidAlgorithmParameterData DefaultAlgorithmParameter
        {
            get
            {
                var liquidAlgorithmParameterData = new LiquidAlgorithmParameterData()
                {
                    MaxFrequency = 1000,
                    Pwm = 16,
                    InitialPeakLenth = 400,
                    ProportionalGain = 0.8f,
                    MarginFactor = 2f,
                    StabilityFactor = 1f,
                    CloseValveFactor = 0.5f,
                    DropWeight = 0.0006f,
                    PumpPressure = new decimal(5, 0, 0, false, 1)
                };

                return liquidAlgorithmParameterData;
            }
        }

        /// <summary>
        /// Each ReadOptions flag picks either the real reader or a stub that completes at once with
        /// a null result, so a skipped part stays null in the combined data. The reads are chained:
        /// substance data starts only after production data has completed, and algorithm data only
        /// after substance data. onDataRead is notified once, either with the combined data or with
        /// the first not-completed outcome.
        /// </summary>
        public void ReadData(Guid headReservationId, ReadOptions readOptions, AsyncCallback<LiquidDosingHeadData> onDataRead)
        {
            // For example, with ReadProductionData false the stub completes with null and the
            // chain goes straight on to the substance read.
            Action<Guid, AsyncCallback<DosingHeadProductionData>> readProductionData = readOptions.ReadProductionData ? new Action<Guid, AsyncCallback<DosingHeadProductionData>>(ReadProductionData)
                                                                                        : (id, callback) => AsyncResult<DosingHeadProductionData>.NotifyCompleted(callback, null);
            Action<Guid, AsyncCallback<LiquidDosingHeadSubstanceData>> readSubstanceData = readOptions.ReadSubstanceData ? new Action<Guid, AsyncCallback<LiquidDosingHeadSubstanceData>>(ReadSubstanceData)
                                                                                                     : (id, callback) => AsyncResult<LiquidDosingHeadSubstanceData>.NotifyCompleted(callback, null);
            Action<Guid, AsyncCallback<LiquidAlgorithmParameterData>> readAlgorithmData = readOptions.ReadAlgorithmData ? new Action<Guid, AsyncCallback<LiquidAlgorithmParameterData>>(ReadLiquidDosingAlgorithmData)
                                                                                                     : (id, callback) => AsyncResult<LiquidAlgorithmParameterData>.NotifyCompleted(callback, null);

            // The first not-completed step goes to its own ReportReadDataNotCompleted branch, and
            // none of the later reads are started.
            readProductionData(headReservationId, OnProductionDataRead =>
                OnProductionDataRead.HandleWithNotCompleted(productionDataReadCompleted =>
                    readSubstanceData(headReservationId, OnSubstanceDataRead =>
                        OnSubstanceDataRead.HandleWithNotCompleted(substanceDataReadCompleted =>
                            readAlgorithmData(headReservationId, OnAlgorithmDataRead =>
                                OnAlgorithmDataRead.HandleWithNotCompleted(algorithmDataReadCompleted =>
                                {
                                    // Any of these results may be null when its ReadOptions flag
                                    // was off.
                                    var liquidDosingHeadData = new LiquidDosingHeadData(
                                        productionDataReadCompleted.Result,
                                        substanceDataReadCompleted.Result,
                                        algorithmDataReadCompleted.Result);
                                    AsyncResult<LiquidDosingHeadData>.NotifyCompleted(onDataRead, liquidDosingHeadData);
                                },
                                algorithmDataReadNotCompleted => ReportReadDataNotCompleted(algorithmDataReadNotCompleted, onDataRead))),
                        substanceDataReadNotCompleted => ReportReadDataNotCompleted(substanceDataReadNotCompleted, onDataRead))),
                    productionDataReadNotCompleted => ReportReadDataNotCompleted(productionDataReadNotCompleted, onDataRead)));
        }

        /// <summary>
        /// Passes a not-completed outcome from one typed read on to a callback of another result
        /// type, handing over the exception unchanged through the identity selector.
        /// </summary>
        private static void ReportReadDataNotCompleted<TResult>(AsyncResult notCompletedResult, AsyncCallback<TResult> onReadDataNotCompleted)
        {
            notCompletedResult.NotifyInheritNotCompleted(onReadDataNotCompleted, exception => exception);
        }

        /// <summary>
        /// Hides the base member of the same name and adds the reservation and head-type check
        /// before the generic four-argument read.
        /// </summary>
        public new void ReadProductionData(Guid headReservationId, AsyncCallback<DosingHeadProductionData> onProductionDataRead)
        {
            // Replacing a null callback with NullHandler lets every later notification skip null
            // checks.
            onProductionDataRead = onProductionDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult<DosingHeadProductionData>.NotifyFaulted(onProductionDataRead, ex);
                return;
            }

            // A fresh converter is made for each call, and its BlockDefinitions tell the shared
            // reader which tag blocks to fetch.
            var converter = new LiquidDosingHeadProductionDataConverter();

            ReadProductionData(headReservationId, converter, converter.BlockDefinitions, onProductionDataRead);
        }

        public void ReadSubstanceData(Guid headReservationId, AsyncCallback<LiquidDosingHeadSubstanceData> onSubstanceDataRead)
        {
            onSubstanceDataRead = onSubstanceDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult<LiquidDosingHeadSubstanceData>.NotifyFaulted(onSubstanceDataRead, ex);
                return;
            }

            var converter = new LiquidDosingHeadSubstanceDataConverter();

            // Goes through the generic ReadData helper with an operation name, while production
            // data uses the dedicated base overload.
            ReadData("ReadSubstanceData", headReservationId, converter, converter.BlockDefinitions, onSubstanceDataRead);
        }

        public void ReadLiquidDosingAlgorithmData(Guid headReservationId, AsyncCallback<LiquidAlgorithmParameterData> onAlgorithmDataRead)
        {
            onAlgorithmDataRead = onAlgorithmDataRead ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult<LiquidAlgorithmParameterData>.NotifyFaulted(onAlgorithmDataRead, ex);
                return;
            }

            var converter = new LiquidDosingHeadAlgoParameterConverter();

            ReadData("ReadLiquidDosingAlgorithmData", headReservationId, converter, converter.BlockDefinitions, onAlgorithmDataRead);
        }

        /// <summary>
        /// Follows the same check-then-delegate pattern as the reads, with a non-generic callback
        /// because no value is returned.
        /// </summary>
        public void WriteLiquidDosingProductionData(Guid headReservationId, DosingHeadProductionData productionData, AsyncCallback onProductionDataWritten)
        {
            onProductionDataWritten = onProductionDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult.NotifyFaulted(onProductionDataWritten, ex);
                return;
            }

            // Uses the same converter type as ReadProductionData, so the blocks written here are
            // the ones the read path decodes.
            var converter = new LiquidDosingHeadProductionDataConverter();

            WriteData(headReservationId, productionData, onProductionDataWritten, converter);
        }

        public void WriteLiquidDosingSubstanceData(Guid headReservationId, LiquidDosingHeadSubstanceData substanceData, AsyncCallback onSubstanceDataWritten)
        {
            onSubstanceDataWritten = onSubstanceDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult.NotifyFaulted(onSubstanceDataWritten, ex);
                return;
            }

            // Uses the same converter type as ReadSubstanceData so that written substance data can
            // be read back.
            var converter = new LiquidDosingHeadSubstanceDataConverter();

            WriteData(headReservationId, substanceData, onSubstanceDataWritten, converter);
        }

        public void WriteLiquidDosingAlgorithmData(Guid headReservationId, LiquidAlgorithmParameterData liquidAlgorithmParam, AsyncCallback onAlgorithmDataWritten)
        {
            onAlgorithmDataWritten = onAlgorithmDataWritten ?? NullHandler;

            try
            {
                AssertReservationAndHeadType(headReservationId);
            }
            catch (SpectraException ex)
            {
                AsyncResult.NotifyFaulted(onAlgorithmDataWritten, ex);
                return;
            }

            // Uses the same converter type as ReadLiquidDosingAlgorithmData, so parameters such as
            // DefaultAlgorithmParameter can be written and read back in the same layout.
            var converter = new LiquidDosingHeadAlgoParameterConverter();

            WriteData(headReservationId, liquidAlgorithmParam, onAlgorithmDataWritten, converter);
        }

        /// <summary>
        /// Accepts only two module types: QuadraPowder and QuadraLiquid3Part are Compatible, and
        /// every other module type gives IncompatibleWithModule.
        /// </summary>
        protected override DosingHeadModuleCompatibility DosingHeadTypeCompatibleWithModule
        {
            get
            {
                if (DosingModuleService.ModuleType != DosingModuleType.QuadraPowder &&
                     DosingModuleService.ModuleType != DosingModuleType.QuadraLiquid3Part)
                {
                    return DosingHeadModuleCompatibility.IncompatibleWithModule;
                }

                return DosingHeadModuleCompatibility.Compatible;
            }
        }

        /// <summary>
        /// Describes the tag block holding the type designation, starting at address 17 with size
        /// 7. A new definition object is returned on each get.
        /// </summary>
        protected override DataBlockDefinition HeadTypeBlock
        {
            get
            {
                var dataBlockDefinition = new DataBlockDefinition()
                {
                    Address = 17,
                    Size = 7
                };

                return dataBlockDefinition;
            }
        }

        protected override DosingHeadType HeadType
        {
            get
            {
                return DosingHeadType.Liquid;
            }
        }

        /// <summary>
        /// Matches by prefix only, ignoring case: "QL..." and "ql..." match, while "QA..." does
        /// not. A null designation throws NullReferenceException because StartsWith is called on
        /// it.
        /// </summary>
        protected override bool IsSupportedDosingHead(string headTypeDesignation)
        {
            bool match = headTypeDesignation.StartsWith(LiquidHeadTypePrefix, StringComparison.OrdinalIgnoreCase);

            return match;
        }
    }
}
