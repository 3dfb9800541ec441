/*
 * Turns one stable weighing of a counted batch into the average weight of a single piece and hands
 * it to a caller-supplied callback, or hands null when the capture fails. CaptureAverageWeight
 * first rejects an overloaded or underloaded display weight. Otherwise it stores the callback, the
 * piece count and the current display unit, switches the display to grams and starts a stable
 * main-result weighing. That weighing's progress callback is routed onto the GUI worker, where
 * UpdateAverageWeight restores the saved unit and branches on the outcome. An Ok result is divided
 * by the piece count, rounded to a precision that grows with the count, validated and passed on,
 * while failed, aborted, cancelled, timed-out or refused weighings are reported through the error
 * message handler and produce null.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui
{
    public class AverageWeightFetcher : IAverageWeightFetcher
    {
        private readonly IWorker _guiWorker;
        private readonly IEnvironmentAwareWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        /// <summary>
        /// These three fields are written by each CaptureAverageWeight call and read only when the
        /// weighing completes, so a later call replaces the values that a still-running weighing
        /// will use.
        /// </summary>
        private int _referenceNumberOfPieces;
        private Action<decimal?> _updateWeightCallback;
        private WeightUnit _previousUnit;
        private readonly ICapturedWeightErrorMessageHandler _capturedWeightErrorMessageHandler;

        public AverageWeightFetcher(
            IWorker guiWorker,
            IEnvironmentAwareWeighingService weighingService,
            ILoadcellSettings loadcellSettings,
            ICapturedWeightErrorMessageHandler capturedWeightErrorMessageHandler)
        {
            _guiWorker = guiWorker.ThrowIfNull("worker");
            _weighingService = weighingService.ThrowIfNull("weighingService");
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _capturedWeightErrorMessageHandler = capturedWeightErrorMessageHandler.ThrowIfNull("capturedWeightErrorMessageHandler");
        }

        #region Methods

        /// <summary>
        /// The callback receives the rounded average only for a valid Ok result; early rejection,
        /// non-Ok results, abort, cancel, timeout, refusal and failed validation all send null.
        /// </summary>
        public void CaptureAverageWeight(int referenceNumberOfPieces, Action<decimal?> updateAverageWeightCallback)
        {
            _updateWeightCallback = updateAverageWeightCallback;
            _referenceNumberOfPieces = referenceNumberOfPieces;

            FullWeightSample displayWeight = _weighingService.DisplayWeight;
            // The rejection happens before the unit switch, so this path has nothing to restore.
            if (IsCapturedWeightOverloadOrUnderload(displayWeight))
            {
                var isLegalForTrade = _loadcellSettings.IsLegalForTrade;
                _capturedWeightErrorMessageHandler.ShowCapturedWeightInvalidWeightErrorMessage(displayWeight, isLegalForTrade);
                UpdateAverageWeightOfOnePiece(null);
                return;
            }

            // The unit must be saved before switching to grams; UpdateAverageWeight restores it as
            // its first step for every outcome, including the unsupported one that throws.
            _previousUnit = _weighingService.DisplayUnit;
            _weighingService.DisplayUnit = WeightUnit.Gram;

            WeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress = new WeighingProcessProgress<EnvironmentAwareMainResult>
                (
                    (progress, outcome) =>
                    {
                        // Completion may be reported from another thread, so handling goes through
                        // the dispatcher below rather than straight to UpdateAverageWeight.
                        DispatchAndUpdateAverageWeight((IWeighingProcessProgress<EnvironmentAwareMainResult>)progress, outcome);
                    }
                );

            _weighingService.CreateStableMainResultAutoDoorAware(Initiator.Unknown, createMainResultProcessProgress);


        }

        private void DispatchAndUpdateAverageWeight(IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress, ProcessOutcome outcome)
        {
            // When already on the GUI worker the update runs inline; otherwise it is queued
            // through the GUI worker, so the unit restore, the message boxes and the callback all
            // go through that worker.
            if (_guiWorker.CheckAccess() == false)
            {
                _guiWorker.DoTask(() =>
                {
                    UpdateAverageWeight(createMainResultProcessProgress, outcome);
                });
            }
            else
            {
                UpdateAverageWeight(createMainResultProcessProgress, outcome);
            }
        }

        private void UpdateAverageWeight(IWeighingProcessProgress<EnvironmentAwareMainResult> createMainResultProcessProgress, ProcessOutcome outcome)
        {
            _weighingService.DisplayUnit = _previousUnit;

            switch (outcome)
            {
                case ProcessOutcome.Success:
                    {
                        MainResult mainResult = createMainResultProcessProgress.ProcessResult.MainResult;
                        HandleSuccessOutcome(mainResult);
                        break;
                    }
                case ProcessOutcome.Aborted:
                case ProcessOutcome.Canceled:
                case ProcessOutcome.TimedOut:
                    {
                        UpdateAverageWeightOfOnePiece(null);
                        break;
                    }
                case ProcessOutcome.Exception:
                    {
                        Exception expectionWhileCreateMainResult = createMainResultProcessProgress.Exception;
                        HandleExceptions(expectionWhileCreateMainResult);
                        break;
                    }
                default:
                    throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The ProcessOutcome {0} is not supported.", outcome));
            }
        }

        private void HandleSuccessOutcome(MainResult mainResult)
        {
            ResultState resultState = mainResult.Properties.State;
            if (resultState == ResultState.Ok)
            {
                ValidateAverageWeightAndUpdateIfValid(mainResult);
            }
            else
            {
                var isLegalForTrade = _loadcellSettings.IsLegalForTrade;
                _capturedWeightErrorMessageHandler.ValidateCapturedWeightAndShowErrorMessage(mainResult, isLegalForTrade);
                UpdateAverageWeightOfOnePiece(null);
            }
        }

        private void HandleExceptions(Exception expectionWhileCreateMainResult)
        {
            Type expectionType = expectionWhileCreateMainResult.GetType();
            // The types are compared exactly, so a subclass of either refusal exception takes the
            // rethrow branch.
            if (expectionType == typeof(OperationRefusedAlibiException) || expectionType == typeof(OperationRefusedException))
            {
                _capturedWeightErrorMessageHandler.ShowCapturedWeightErrorMessage();
                UpdateAverageWeightOfOnePiece(null);
            }
            else
            {
                // Any other exception is thrown from the update after the display unit has been
                // restored, and no callback is made.
                throw expectionWhileCreateMainResult;
            }
        }

        private void ValidateAverageWeightAndUpdateIfValid(MainResult result)
        {
            // A missing normalized net value counts as a total of zero, which then goes through
            // the same division and validation.
            var totalWeightOfAllPieces = WeightHelper.GetWeightValueNormalized(result.DisplayWeight.NetValue.Value) ?? 0;
            var roundedAverageWeightOfOnePiece = CalculateRoundedAverageWeightOfOnePiece(totalWeightOfAllPieces);

            // The validator returns an error text or null; with an error, both the total and the
            // rounded average are shown and the callback receives null instead of the invalid
            // number.
            var validationError = MethodsValidation.ValidateAverageWeightForOnePiece(roundedAverageWeightOfOnePiece);
            var hasError = validationError != null;
            if (hasError)
            {
                ShowInvalidAverageWeightCapturedMessage(totalWeightOfAllPieces, roundedAverageWeightOfOnePiece, validationError);
            }

            decimal? roundedAverageWeight = hasError ? (decimal?)null : roundedAverageWeightOfOnePiece;
            UpdateAverageWeightOfOnePiece(roundedAverageWeight);
        }

        private decimal CalculateRoundedAverageWeightOfOnePiece(decimal totalWeightOfAllPieces)
        {
            var balancePrecision = _loadcellSettings.BalancePrecision;
            // One decimal is added per power of ten in the piece count, spreading the balance
            // resolution over the pieces: precision 4 with 10 pieces gives 4 + ceil(1) = 5 digits,
            // with 25 pieces 4 + ceil(1.398) = 6, and with 1 piece log10(1) = 0 keeps 4. A count
            // of zero gives negative infinity and a negative count gives NaN, and in this checked
            // context the int cast then throws OverflowException before any division.
            var digitsToBeUsed = checked (balancePrecision + (int)Math.Ceiling(Math.Log10(_referenceNumberOfPieces)));
            var truncDecimalsToUse = digitsToBeUsed;

            // Both helpers receive the same digit count, so the quotient is first limited and then
            // rounded and padded to that many decimals.
            var averageWeight = NumberHelper.EnsurePrecision(totalWeightOfAllPieces / _referenceNumberOfPieces, truncDecimalsToUse);
            var roundedAverageWeight = NumberHelper.RoundAndAddUnwantedTrailingZeros(averageWeight, truncDecimalsToUse);
            return roundedAverageWeight;
        }

        private void UpdateAverageWeightOfOnePiece(decimal? roundedAverageWeight)
        {
            // Without a stored callback the value is dropped.
            if (_updateWeightCallback != null)
            {
                _updateWeightCallback(roundedAverageWeight);
            }
        }

        private void ShowInvalidAverageWeightCapturedMessage(decimal totalWeightOfAllPieces, decimal roundedAverageWeightOfOnePiece, string validationError)
        {
            // Both values are formatted in grams; the localized template receives the rounded
            // average as its first argument and the total as its second, and the validator's text
            // is appended after a space.
            var formattedInvalidAverageWeight = WeightHelper.FormatMeasuredWeight(totalWeightOfAllPieces, WeightUnit.Gram, String.Empty);
            var formattedRoundedAverageWeightOfOnePiece = WeightHelper.FormatMeasuredWeight(roundedAverageWeightOfOnePiece, WeightUnit.Gram, String.Empty);
            var errorMessage = LocalizationHelper.Translate("{CaptureWeightInvalidAverageWeightCapturedMessage}", formattedRoundedAverageWeightOfOnePiece, formattedInvalidAverageWeight) + " " + validationError;
            _capturedWeightErrorMessageHandler.ShowErrorMessage(errorMessage);
        }

        /// <summary>
        /// This check runs on the display weight read before any weighing starts, and it tests the
        /// same four statuses as IsWeightOutOfRange in the error handler.
        /// </summary>
        private static bool IsCapturedWeightOverloadOrUnderload(FullWeightSample displayWeight)
        {
            var isWeightBellowZero = IsCapturedWeightUnderload(displayWeight);
            var isCapturedWeightOverload = IsCapturedWeightOverload(displayWeight);

            var isOverloadOrUnderload = isWeightBellowZero || isCapturedWeightOverload;
            return isOverloadOrUnderload;
        }

        private static bool IsCapturedWeightUnderload(FullWeightSample displayWeight)
        {
            var weightStatus = displayWeight.NetValue.Status;
            var statusDependsOnCapturedWeight = weightStatus == WeightStatus.Underload || weightStatus == WeightStatus.TypeUnder;
            return statusDependsOnCapturedWeight;
        }

        private static bool IsCapturedWeightOverload(FullWeightSample displayWeight)
        {
            var weightStatus = displayWeight.NetValue.Status;
            var statusDependsOnCapturedWeight = weightStatus == WeightStatus.Overload || weightStatus == WeightStatus.TypeOver;
            return statusDependsOnCapturedWeight;
        }
    }
}
#endregion Methods
