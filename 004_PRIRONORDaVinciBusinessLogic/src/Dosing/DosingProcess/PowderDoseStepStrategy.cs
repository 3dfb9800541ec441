/*
 * Carries out the powder-specific parts of a dose step. Before dosing it reads the dosing head's
 * RFID data; it then loads the head's algorithm parameters into the dosing module and starts a
 * powder dose; afterwards it updates the head data and writes it back. Reads and writes are
 * chained callbacks that run one after another and stop at the first result that did not complete,
 * which IsCompleted forwards to the caller's callback. The three data fields are shared state
 * filled by ReadRfidData and used by StartDosing and UpdateAndWriteRfidData, so ReadRfidData has
 * to finish first. With RFID access off, default algorithm parameters are used, no head data is
 * read or written, and no parameters are written to the module.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    using log4net;
    using PRIRONOR.DaVinci.Base.Filtering;
    using PRIRONOR.DaVinci.Base.ResourceManagement;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
    using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
    using PRIRONOR.DaVinci.BusinessLogic.Weighing;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using System;
    using System.Globalization;
    using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
    using DosingResult = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.DosingResult;
    using AlgorithmType = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.AlgorithmType;

    public class PowderDoseStepStrategy : IDoseStepStrategy
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(PowderDoseStepStrategy));

        private readonly IDosingModuleService _dosingModuleService;
        private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
        private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        /// <summary>
        /// When true, the head's tags are never read or written, and the substance and production
        /// fields are never assigned.
        /// </summary>
        private readonly bool _withoutRfidAccess;

        /// <summary>
        /// The head's learning parameters. They are read from RFID or defaulted, partly overwritten
        /// from the module after a dose, and written back to the head.
        /// </summary>
        private PowderAlgorithmParameterData _algorithmParameterData;
        /// <summary>
        /// Substance data whose remaining quantity and dosage counter are updated in memory after a
        /// dose and then written back to the head.
        /// </summary>
        private PowderDosingHeadSubstanceData _dosingHeadSubstanceData;
        /// <summary>
        /// Production data, used only for the head info log line.
        /// </summary>
        private DosingHeadProductionData _dosingHeadProductionData;

        public PowderDoseStepStrategy(IDosingModuleService dosingModuleService, IReservationProvider<Guid> dosingModuleReservationProvider, IReservationProvider<Guid> dosingHeadReservationProvider, IPowderDosingHeadDataService powderDosingHeadDataService, bool withoutRfidAccess)
        {
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            _dosingModuleReservationProvider = ParameterHelper.ThrowIfNull(dosingModuleReservationProvider, "dosingModuleReservationProvider");
            _dosingHeadReservationProvider = ParameterHelper.ThrowIfNull(dosingHeadReservationProvider, "dosingHeadReservationProvider");
            _powderDosingHeadDataService = ParameterHelper.ThrowIfNull(powderDosingHeadDataService, "powderDosingHeadDataService");
            _withoutRfidAccess = withoutRfidAccess;
        }

        /// <summary>
        /// Reads in a fixed order: algorithm parameters, then substance data, then production data.
        /// Each read starts only from the previous read's completion callback. readRfidDataFinished
        /// is notified once, either completed after the last read or with the first failure.
        /// </summary>
        public void ReadRfidData(AsyncCallback readRfidDataFinished)
        {
            if (_withoutRfidAccess)
            {
                _algorithmParameterData = _powderDosingHeadDataService.DefaultAlgorithmParameter;
                AsyncResult.NotifyCompleted(readRfidDataFinished);
            }
            else
            {
                _powderDosingHeadDataService.ReadPowderDosingAlgorithmData(_dosingHeadReservationProvider.Reservation, (AsyncResult<PowderAlgorithmParameterData> asyncResult) => { OnReadPowderDosingAlgorithmDataFinished(asyncResult, readRfidDataFinished); });
            }
        }

        /// <summary>
        /// Stores the result and moves on only if the read completed. Otherwise IsCompleted has
        /// already passed the failure to the caller, and the chain stops here.
        /// </summary>
        private void OnReadPowderDosingAlgorithmDataFinished(AsyncResult<PowderAlgorithmParameterData> asyncResult, AsyncCallback readRfidDataFinished)
        {
            if (IsCompleted(asyncResult, readRfidDataFinished))
            {
                _algorithmParameterData = asyncResult.Result;
                ReadSubstanceData(readRfidDataFinished);
            }
        }

        private void ReadSubstanceData(AsyncCallback readRfidDataFinished)
        {
            _powderDosingHeadDataService.ReadSubstanceData(_dosingHeadReservationProvider.Reservation, (AsyncResult<PowderDosingHeadSubstanceData> asyncResult) => { OnReadSubstanceDataFinished(asyncResult, readRfidDataFinished); });
        }

        private void OnReadSubstanceDataFinished(AsyncResult<PowderDosingHeadSubstanceData> asyncResult, AsyncCallback readRfidDataFinished)
        {
            if (IsCompleted(asyncResult, readRfidDataFinished))
            {
                _dosingHeadSubstanceData = asyncResult.Result;
                ReadProductionData(readRfidDataFinished);
            }
        }

        private void ReadProductionData(AsyncCallback readRfidDataFinished)
        {
            _powderDosingHeadDataService.ReadProductionData(_dosingHeadReservationProvider.Reservation, (AsyncResult<DosingHeadProductionData> asyncResult) => { OnReadProductionDataFinished(asyncResult, readRfidDataFinished); });
        }

        private void OnReadProductionDataFinished(AsyncResult<DosingHeadProductionData> asyncResult, AsyncCallback readRfidDataFinished)
        {
            if (IsCompleted(asyncResult, readRfidDataFinished))
            {
                _dosingHeadProductionData = asyncResult.Result;
                AsyncResult.NotifyCompleted(readRfidDataFinished);
            }
        }

        /// <summary>
        /// Optionally refreshes the learning parameters from the module for the dosed weight, then
        /// subtracts the dose from the remaining quantity. It then writes the algorithm data and
        /// the substance data in that order, notifying writeRfidDataFinished after the second write
        /// or at the first failure.
        /// </summary>
        public void UpdateAndWriteRfidData(decimal weightInGram, bool updateAlgorithmParameter, AsyncCallback writeRfidDataFinished)
        {
            if (_withoutRfidAccess)
            {
                AsyncResult.NotifyCompleted(writeRfidDataFinished);
            }
            else
            {
                if (updateAlgorithmParameter)
                {
                    ParamAlgorithmPowder parameter;
                    try
                    {
                        // This read runs synchronously on the calling thread. A SpectraException
                        // is reported through the callback, and nothing is written to the head.
                        parameter = _dosingModuleService.ReadParamAlgoPowder(_dosingModuleReservationProvider.Reservation, weightInGram);
                    }
                    catch (SpectraException exception)
                    {
                        AsyncResult.NotifyFaulted(writeRfidDataFinished, exception);
                        return;
                    }

                    // Only these six values come from the module. Other parameter fields, such as
                    // TapBeforeDosing and AutoTapper, keep the values read from the head.
                    _algorithmParameterData.DosingAlgorithmVersion = parameter.DosingAlgorithmVersion;
                    _algorithmParameterData.RecommendedGearNumber = parameter.RecommendedGearNumber;
                    _algorithmParameterData.RecommendedGearNumberFastMode = parameter.RecommendedGearNumberFastMode;
                    _algorithmParameterData.TargetWeightInG = parameter.TargetWeightInG;
                    _algorithmParameterData.LowerToleranceInG = parameter.LowerToleranceInG;
                    _algorithmParameterData.UpperToleranceInG = parameter.UpperToleranceInG;

                    LogLearningParameters("after dosing");
                }

                // Converts the dosed weight from grams to kilograms before it is subtracted, for
                // example 0.25 g becomes 0.00025 kg. A null conversion throws straight to the
                // caller, and no callback is notified.
                var dosedQuantity = WeightUnit.Gram.ConvertTo(WeightUnit.Kilogram, weightInGram, false);
                if (dosedQuantity == null)
                {
                    throw new InvalidOperationException("Invalid weight");
                }

                // A filled-up quantity of zero skips this bookkeeping, so the remaining quantity
                // stays unchanged. Otherwise the dose is subtracted and clamped at zero: 0.002
                // remaining minus 0.003 dosed gives 0, not -0.001.
                if (_dosingHeadSubstanceData.FilledUpQuantity != 0)
                {
                    var remainingQuantity = _dosingHeadSubstanceData.RemainingQuantity - dosedQuantity.Value;
                    if (remainingQuantity < 0)
                    {
                        remainingQuantity = 0;
                    }
                    // The field is replaced with the returned substance data, which
                    // WriteSubstanceData writes later in the chain.
                    _dosingHeadSubstanceData = _dosingHeadSubstanceData.ChangeRemainingQuantity(remainingQuantity);
                }

                // The algorithm data is written first. The substance data write starts only from
                // this write's completion callback.
                _powderDosingHeadDataService.WritePowderDosingAlgorithmData(_dosingHeadReservationProvider.Reservation, _algorithmParameterData, (AsyncResult asyncResult) => { OnWritePowderDosingAlgorithmDataFinished(asyncResult, writeRfidDataFinished); });
            }
        }

        private void OnWritePowderDosingAlgorithmDataFinished(AsyncResult asyncResult, AsyncCallback writeRfidDataFinished)
        {
            if (IsCompleted(asyncResult, writeRfidDataFinished))
            {
                WriteSubstanceData(writeRfidDataFinished);
            }
        }

        private void WriteSubstanceData(AsyncCallback writeRfidDataFinished)
        {
            _powderDosingHeadDataService.WritePowderDosingSubstanceData(_dosingHeadReservationProvider.Reservation, _dosingHeadSubstanceData, (AsyncResult asyncResult) => { OnWriteSubstanceDataFinished(asyncResult, writeRfidDataFinished); });
        }

        private static void OnWriteSubstanceDataFinished(AsyncResult asyncResult, AsyncCallback writeRfidDataFinished)
        {
            if (IsCompleted(asyncResult, writeRfidDataFinished))
            {
                AsyncResult.NotifyCompleted(writeRfidDataFinished);
            }
        }

        /// <summary>
        /// Cancels only on the dosing module. An RFID read or write in progress is not cancelled
        /// here.
        /// </summary>
        public void CancelDosing()
        {
            _dosingModuleService.CancelDosing(_dosingModuleReservationProvider.Reservation);
        }

        /// <summary>
        /// Loads the head's learning parameters into the module, then starts a powder dose with the
        /// given target weight and percentage tolerances. The module's dosing result is reported
        /// through dosingFinished.
        /// </summary>
        public void StartDosing(decimal targetWeightG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> dosingFinished)
        {
            try
            {
                if (!_withoutRfidAccess)
                {
                    // The cast converts the head data to the module's parameter type. A
                    // SpectraException during this write ends the call through the callback before
                    // any dose starts.
                    _dosingModuleService.WriteParamAlgoPowder(_dosingModuleReservationProvider.Reservation, (ParamAlgorithmPowder)_algorithmParameterData);
                }
            }
            catch (SpectraException exception)
            {
                AsyncResult<DosingResult>.NotifyFaulted(dosingFinished, exception);
                return;
            }

            // Logging comes after the parameters are loaded, so the "before dosing" line shows the
            // values the module received.
            LogHeadInfo();
            LogLearningParameters("before dosing");

            _dosingModuleService.StartDosing(_dosingModuleReservationProvider.Reservation, AlgorithmType.Powder, targetWeightG, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos, delegate(AsyncResult<DosingResult> dosingResult)
            {
                dosingResult.HandleWithNotCompleted((AsyncResult<DosingResult> completedResult) =>
                {
                    Logger.InfoFormat(CultureInfo.InvariantCulture, "StartDosing completed with: {0}", completedResult.Result);
                    // A completed dose, whatever its DosingResult, updates the in-memory dosage
                    // counter for one dosage. The change reaches the tag only when
                    // UpdateAndWriteRfidData runs later.
                    if (!_withoutRfidAccess)
                    {
                        _dosingHeadSubstanceData = _dosingHeadSubstanceData.UpdateDosageCounterForXprAndXpeWithOneDosage();
                    }
                    AsyncResult<DosingResult>.NotifyCompleted(dosingFinished, completedResult.Result);
                }, (AsyncResult<DosingResult> notCompletedResult) =>
                {
                    Logger.Info("StartDosing completed with error", notCompletedResult.Exception);
                    // A dose that did not complete is passed on with its exception unchanged, and
                    // the dosage counter is not touched.
                    notCompletedResult.NotifyInheritNotCompleted(dosingFinished, (Exception exception) => exception);
                });
            });
        }

        /// <summary>
        /// Uses all three data fields, so it is meaningful only after ReadRfidData completed with
        /// RFID access on. With access off, nothing is logged.
        /// </summary>
        private void LogHeadInfo()
        {
            if (!_withoutRfidAccess)
            {
                // CurrentCulture formats the values, so decimal separators follow the machine's
                // locale, unlike the invariant culture used for the dosing result line.
                var infoMessage = string.Format(
                    CultureInfo.CurrentCulture,
                    "Head info: Id {0}, Type {1}, NumberOfDosages {2}, TapBeforeDosing {3}, AutoTapper {4}",
                    _dosingHeadProductionData.HeadId,
                    _dosingHeadProductionData.HeadTypeName,
                    _dosingHeadSubstanceData.NumberOfDosages,
                    _algorithmParameterData.TapBeforeDosing,
                    _algorithmParameterData.AutoTapper);
                Logger.Info(infoMessage);
            }
        }

        private void LogLearningParameters(string message)
        {
            if (!_withoutRfidAccess)
            {
                var infoMessage = string.Format(
                    CultureInfo.CurrentCulture,
                    "Learning parameters {0}: Version {1}, GearNr {2}, GearNrFastMode {3}, TargetWeight {4} g, LowerTolerance {5} g, UpperTolerance {6} g",
                    message,
                    _algorithmParameterData.DosingAlgorithmVersion,
                    _algorithmParameterData.RecommendedGearNumber,
                    _algorithmParameterData.RecommendedGearNumberFastMode,
                    _algorithmParameterData.TargetWeightInG,
                    _algorithmParameterData.LowerToleranceInG,
                    _algorithmParameterData.UpperToleranceInG);
                Logger.Info(infoMessage);
            }
        }

        /// <summary>
        /// Returns true only for a completed result. Any other state is forwarded to asyncCallback
        /// as not completed, with its exception unchanged, and false tells the caller to stop its
        /// chain. The flag is read as soon as HandleWithNotCompleted returns, so this depends on
        /// that call running its handlers before it returns.
        /// </summary>
        private static bool IsCompleted(AsyncResult asyncResult, AsyncCallback asyncCallback)
        {
            Boolean isCompleted = false;
            asyncResult.HandleWithNotCompleted((AsyncResult completed) =>
            {
                isCompleted = true;
            }, (AsyncResult notCompleted) =>
            {
                notCompleted.NotifyInheritNotCompleted(asyncCallback, (Exception exception) => exception);
                isCompleted = false;
            });

            return isCompleted;
        }
    }
}
