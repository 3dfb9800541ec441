using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Common;
using PRIRONOR.DaVinci.WebServiceContracts.Common;
using PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using System;
using PRIRONOR.DaVinci.Base.Exceptions;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.DosingAutomation
{
    /// <summary>
    /// Writes the dosing head.
    /// </summary>
    internal class WriteDosingHead : IDisposable
    {
        /// <summary>
        /// The logger
        /// </summary>
        private static readonly ILog Logger = LogManager.GetLogger(typeof(WriteDosingHead));

        /// <summary>
        /// The dosing head configuration service
        /// </summary>
        private readonly IDosingHeadConfigurationService _dosingHeadConfigurationService;

        /// <summary>
        /// The dosing head data validator
        /// </summary>
        private readonly IDosingHeadDataValidator _dosingHeadDataValidator;

        /// <summary>
        /// The request
        /// </summary>
        private readonly WriteDosingHeadRequest _request;

        /// <summary>
        /// The write dosing head callback
        /// </summary>
        private Action<string> _writeDosingHeadCallback;

        /// <summary>
        /// Indicates whether the object was already disposed.
        /// </summary>
        private volatile bool _disposed;

        /// <summary>
        /// Indicates whether the user requested to stop, so no new async operations should be started.
        /// </summary>
        private volatile bool _stopRequested;

        /// <summary>
        /// Initializes a new instance of the <see cref="WriteDosingHead"/> class.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="dosingHeadConfigurationService">The dosing head configuration service.</param>
        /// <param name="dosingHeadDataValidator">The dosing head data validator.</param>
        /// <param name="writeDosingHeadCallback">The write dosing head callback.</param>
        public WriteDosingHead(
            WriteDosingHeadRequest request,
            IDosingHeadConfigurationService dosingHeadConfigurationService,
            IDosingHeadDataValidator dosingHeadDataValidator,
            Action<string> writeDosingHeadCallback)
        {
            // A null request or dependency throws here, so later steps never check these fields
            // for null. The callback is the exception, because Dispose clears it.
            _request = ParameterHelper.ThrowIfNull(request, "request");
            _dosingHeadConfigurationService = ParameterHelper.ThrowIfNull(dosingHeadConfigurationService, "dosingHeadConfigurationService");
            _dosingHeadDataValidator = ParameterHelper.ThrowIfNull(dosingHeadDataValidator, "dosingHeadDataValidator");
            _writeDosingHeadCallback = ParameterHelper.ThrowIfNull(writeDosingHeadCallback, "writeDosingHeadCallback");
        }

        /// <summary>
        /// Starts the writing.
        /// </summary>
        public void StartWriting()
        {
            // The request is validated before the module is queried, so an invalid request fails
            // without touching the head.
            string validationResult = DosingHeadInfoValidator.ValidateWriteDosingHeadRequest(_request.HeadType, _request.DosingHeadInfo,
                 _dosingHeadDataValidator);

            if (!string.IsNullOrEmpty(validationResult))
            {
                Finish(validationResult);
                return;
            }

            var connectedHead = _dosingHeadConfigurationService.ConnectedHeadOnDosingModule;
            if (connectedHead == null)
            {
                Finish(ReadDosingHeadErrorState.NoDosingHeadAttached);
                return;
            }

            // The write goes ahead only when the attached head and the requested type agree. A
            // powder request on a liquid head, or the reverse, falls through to
            // NoCompatibleDosingHeadAttached.
            if (connectedHead.DosingHeadType == Dosing.DosingHead.DosingHeadType.Powder && _request.HeadType == WebServiceContracts.DosingAutomation.DosingHeadType.Powder)
            {
                ReadPowderDosingHeadDataForEditing(connectedHead.HeadId);
                return;
            }
            if (connectedHead.DosingHeadType == Dosing.DosingHead.DosingHeadType.Liquid && _request.HeadType == WebServiceContracts.DosingAutomation.DosingHeadType.Liquid)
            {
                ReadLiquidDosingHeadDataForEditing(connectedHead.HeadId);
                return;
            }

            Finish(ReadDosingHeadErrorState.NoCompatibleDosingHeadAttached);
        }

        /// <summary>
        /// Stops the writing.
        /// </summary>
        public void StopWriting()
        {
            _stopRequested = true;
        }

        /// <summary>
        /// Reads the powder dosing head data for editing.
        /// </summary>
        /// <param name="headId">The head identifier.</param>
        private void ReadPowderDosingHeadDataForEditing(Guid headId)
        {
            // This flag is set in two ways: through StopWriting, which the command calls only
            // after setting its own cancel flag, and by Dispose, which also clears the callback.
            // Either way, the empty "no error" result cannot change the response.
            if (_stopRequested)
            {
                Finish(string.Empty);
                return;
            }

            _dosingHeadConfigurationService.ReadPowderDosingHeadDataForViewing(headId,
                 delegate(AsyncResult<PowderDosingHeadDataForViewingData> algorithmDataResult)
                 {
                     // The read result arrives through the service callback, possibly on another
                     // thread. Only a completed read goes on to the identity check; anything else
                     // ends with an error message.
                     algorithmDataResult.HandleWithNotCompleted(completedResult => OnReadPowderDosingHeadData(headId, completedResult.Result),
                         notCompletedResult => FinishWithSpecificErrorResponse(notCompletedResult, "ReadPowderDosingHeadDataForViewing"));
                 });
        }

        /// <summary>
        /// Called when [read powder dosing head data].
        /// </summary>
        /// <param name="headId">The head identifier.</param>
        /// <param name="powderDosingHeadDataForViewing">The powder dosing head data for viewing.</param>
        private void OnReadPowderDosingHeadData(Guid headId, PowderDosingHeadDataForViewingData powderDosingHeadDataForViewing)
        {
            // Checked again after the read, because a stop can arrive while the read is running.
            if (_stopRequested)
            {
                Finish(string.Empty);
                return;
            }

            // The head id in the request must match the id in the head's production data, so the
            // write only goes to the head the client named.
            string validationResult = DosingHeadInfoValidator.ValidateDosingHeadId(_request.HeadId,
                powderDosingHeadDataForViewing.ProductionData.HeadId);

            if (!string.IsNullOrEmpty(validationResult))
            {
                Finish(validationResult);
                return;
            }

            // Substance fields come from the request, while the Quantos counters and the number of
            // dosages are carried over from the data read from the head.
            PowderDosingHeadSubstanceData data = CreateNewPowderSubstanceData(_request, powderDosingHeadDataForViewing.SubstanceData);
            // The algorithm parameters read from the head are changed in place, and the same
            // object is written back below. Settings the request does not touch keep their stored
            // values.
            PopulatePowderAlgorithmParameterData(_request, powderDosingHeadDataForViewing.AlgorithmParameterData);

            // Checked on the assembled data, because the limit comes from the request but the
            // number of dosages comes from the head.
            validationResult = DosingHeadInfoValidator.ValidateDosingLimit(data.DosingLimit, data.NumberOfDosages, _dosingHeadDataValidator);
            if (!string.IsNullOrEmpty(validationResult))
            {
                Finish(validationResult);
                return;
            }

            _dosingHeadConfigurationService.WritePowderDosingHeadForEditing(headId,
                 data,
                 powderDosingHeadDataForViewing.AlgorithmParameterData,
                 delegate(AsyncResult writePowderDosingHeadDataResult)
                 {
                     writePowderDosingHeadDataResult.HandleWithNotCompleted(
                         completed =>
                         {
                             // An empty description is what the command turns into
                             // Outcome.Completed.
                             Finish(string.Empty);
                         },
                         notCompleted =>
                         {
                             FinishWithSpecificErrorResponse(notCompleted, "WritePowderDosingHeadForEditing");
                         });
                 });
        }

        /// <summary>
        /// Reads the liquid dosing head data for editing.
        /// </summary>
        /// <param name="headId">The head identifier.</param>
        private void ReadLiquidDosingHeadDataForEditing(Guid headId)
        {
            if (_stopRequested)
            {
                Finish(string.Empty);
                return;
            }

            _dosingHeadConfigurationService.ReadLiquidDosingHeadDataForViewing(headId,
                 delegate(AsyncResult<LiquidDosingHeadDataForViewingData> algorithmDataResult)
                 {
                     algorithmDataResult.HandleWithNotCompleted(completedResult => OnReadLiquidDosingHeadData(headId, completedResult.Result),
                         notCompletedResult => FinishWithSpecificErrorResponse(notCompletedResult, "ReadLiquidDosingHeadDataForViewing"));
                 });
        }

        /// <summary>
        /// Called when [read liquid dosing head data].
        /// </summary>
        /// <param name="headId">The head identifier.</param>
        /// <param name="liquidDosingHeadDataForViewing">The liquid dosing head data for viewing.</param>
        private void OnReadLiquidDosingHeadData(Guid headId, LiquidDosingHeadDataForViewingData liquidDosingHeadDataForViewing)
        {
            if (_stopRequested)
            {
                Finish(string.Empty);
                return;
            }

            // Same identity check as for powder heads.
            string validationResult = DosingHeadInfoValidator.ValidateDosingHeadId(_request.HeadId,
                liquidDosingHeadDataForViewing.ProductionData.HeadId);

            if (!string.IsNullOrEmpty(validationResult))
            {
                Finish(validationResult);
                return;
            }

            // Liquid substance data is built from the request alone. Unlike the powder path, no
            // stored counters are carried over and no dosing limit is checked.
            var data = CreateNewLiquidSubstanceData(_request);
            // Only the pump pressure comes from the request; the other liquid algorithm parameters
            // are written back as read.
            PopulateLiquidAlgorithmParameterData(_request, liquidDosingHeadDataForViewing.AlgorithmParameterData);

            _dosingHeadConfigurationService.WriteLiquidDosingHeadForEditing(headId,
                 data,
                 liquidDosingHeadDataForViewing.AlgorithmParameterData,
                 delegate(AsyncResult writeLiquidDosingHeadDataResult)
                 {
                     writeLiquidDosingHeadDataResult.HandleWithNotCompleted(
                         completed =>
                         {
                             Finish(string.Empty);
                         },
                         notCompleted =>
                         {
                             FinishWithSpecificErrorResponse(notCompleted, "WriteLiquidDosingHeadForEditing");
                         });
                 });
        }

        /// <summary>
        /// Finishes the with specific error response.
        /// </summary>
        /// <param name="notCompletedResult">The not completed result.</param>
        /// <param name="failedCall">The failed call.</param>
        private void FinishWithSpecificErrorResponse(AsyncResult notCompletedResult, string failedCall)
        {
            try
            {
                // Rethrowing lets the failure be handled by a typed catch. Only a SpectraException
                // becomes a response here; any other exception leaves this method.
                notCompletedResult.RethrowException();
            }
            catch (SpectraException e)
            {
                // A cancelled operation is an expected end after a stop, so it is not logged as a
                // warning. Other failures are logged with the name of the call that failed.
                if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
                {
                    Logger.Warn(StringHelper.Format("{0} failed", failedCall), notCompletedResult.Exception);
                }

                // Read and write failures alike are reported as ErrorReadingDosingHead. The name
                // of the failed call only reaches the log.
                FinishWithSpecificErrorResponse(ReadDosingHeadErrorState.ErrorReadingDosingHead, e);
            }
        }

        /// <summary>
        /// Finishes the with specific error response.
        /// </summary>
        /// <param name="errorState">State of the error.</param>
        /// <param name="exe">The exe.</param>
        private void FinishWithSpecificErrorResponse(ReadDosingHeadErrorState errorState, Exception exe)
        {
            string resultMessage = WebServiceTranslation.TranslateEnum(errorState);
            // The result is "<translated state>: <exception message>".
            Finish(StringHelper.Format("{0}: {1}", resultMessage, exe.Message));
        }

        /// <summary>
        /// Finishes the specified error state.
        /// </summary>
        /// <param name="errorState">State of the error.</param>
        private void Finish(ReadDosingHeadErrorState errorState)
        {
            string resultMessage = WebServiceTranslation.TranslateEnum(errorState);
            Finish(resultMessage);
        }

        /// <summary>
        /// Finishes the specified error description.
        /// </summary>
        /// <param name="errorDescription">The error description.</param>
        private void Finish(string errorDescription)
        {
            // Dispose clears the callback, so a service result that arrives after disposal ends
            // here without being reported.
            if (_writeDosingHeadCallback != null)
            {
                _writeDosingHeadCallback(errorDescription);
            }
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        private void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Setting the stop flag makes any step still pending end early instead of
                    // starting a further read or write.
                    _disposed = true;
                    _stopRequested = true;
                    _writeDosingHeadCallback = null;
                }
            }
        }

        /// <summary>
        /// Creates the new powder substance data.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="dosingHeadSubstanceData">The dosing head substance data.</param>
        /// <returns></returns>
        private static PowderDosingHeadSubstanceData CreateNewPowderSubstanceData(WriteDosingHeadRequest request, PowderDosingHeadSubstanceData dosingHeadSubstanceData)
        {
            // A missing dosing limit in the request is written to the head as 0.
            var result = new PowderDosingHeadSubstanceData(
                request.DosingHeadInfo.SubstanceName,
                request.DosingHeadInfo.LotId,
                ValueConverter.ToDecimal(request.DosingHeadInfo.FilledUpQuantity),
                ValueConverter.ToDate(request.DosingHeadInfo.FillingDate),
                ValueConverter.ToDate(request.DosingHeadInfo.ExpiryDate),
                ValueConverter.ToDecimal(request.DosingHeadInfo.FilledUpQuantity),
                request.DosingHeadInfo.Id1Label,
                request.DosingHeadInfo.Id1Value,
                request.DosingHeadInfo.Id2Label,
                request.DosingHeadInfo.Id2Value,
                request.DosingHeadInfo.Id3Label,
                request.DosingHeadInfo.Id3Value,
                ValueConverter.ToNullableDecimal(request.DosingHeadInfo.MolarMass),
                ValueConverter.ToNullableDecimal(request.DosingHeadInfo.Purity),
                dosingHeadSubstanceData.QuantosDosingLimit,
                dosingHeadSubstanceData.QuantosRemainingDosages,
                (uint)(request.DosingHeadInfo.DosingLimit.HasValue ? (int)request.DosingHeadInfo.DosingLimit.Value : 0),
                dosingHeadSubstanceData.NumberOfDosages);

            return result;
        }

        /// <summary>
        /// Populates the powder algorithm parameter data.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="powderAlgorithmParameterData">The powder algorithm parameter data.</param>
        private static void PopulatePowderAlgorithmParameterData(WriteDosingHeadRequest request, PowderAlgorithmParameterData powderAlgorithmParameterData)
        {
            // A missing tapping setting switches tapping off instead of keeping the value read
            // from the head.
            powderAlgorithmParameterData.TapBeforeDosing = request.DosingHeadInfo.TappingBeforeDosing ?? false;
            powderAlgorithmParameterData.AutoTapper = request.DosingHeadInfo.TappingWhileDosing ?? false;
        }

        /// <summary>
        /// Creates the new liquid substance data.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns></returns>
        private static LiquidDosingHeadSubstanceData CreateNewLiquidSubstanceData(WriteDosingHeadRequest request)
        {
            var result = new LiquidDosingHeadSubstanceData(
                request.DosingHeadInfo.SubstanceName,
                request.DosingHeadInfo.LotId,
                ValueConverter.ToDecimal(request.DosingHeadInfo.FilledUpQuantity),
                ValueConverter.ToDate(request.DosingHeadInfo.FillingDate),
                ValueConverter.ToDate(request.DosingHeadInfo.ExpiryDate),
                ValueConverter.ToDecimal(request.DosingHeadInfo.FilledUpQuantity),
                request.DosingHeadInfo.Id1Label,
                request.DosingHeadInfo.Id1Value,
                request.DosingHeadInfo.Id2Label,
                request.DosingHeadInfo.Id2Value,
                request.DosingHeadInfo.Id3Label,
                request.DosingHeadInfo.Id3Value,
                ValueConverter.ToNullableDecimal(request.DosingHeadInfo.MolarMass),
                ValueConverter.ToNullableDecimal(request.DosingHeadInfo.Purity),
                ValueConverter.ToNullableDecimal(request.DosingHeadInfo.DensityOfLiquid));

            return result;
        }

        /// <summary>
        /// Populates the liquid algorithm parameter data.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <param name="liquidAlgorithmParameterData">The liquid algorithm parameter data.</param>
        private static void PopulateLiquidAlgorithmParameterData(WriteDosingHeadRequest request, LiquidAlgorithmParameterData liquidAlgorithmParameterData)
        {
            liquidAlgorithmParameterData.PumpPressure = ValueConverter.ToDecimal(request.DosingHeadInfo.PumpPressure);
        }
    }
}
