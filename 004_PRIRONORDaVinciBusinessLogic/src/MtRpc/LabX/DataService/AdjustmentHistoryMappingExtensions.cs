/*
 * Converts a stored AdjustmentData record into the LabX AdjustmentHistoryEntry contract.
 * ToAdjustmentHistoryEntry fills the common fields, then adds data by adjustment type. Internal
 * adjustments get an InternalAdjustmentData block, and external ones get the test weight looked up
 * by id through the ITestWeightService history. Private helpers translate enums case by case and
 * round nullable decimals to RpcDecimal, keeping null as null.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.WeighingService;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.MtRpc;
using AdjustmentType = PRIRONOR.DaVinci.LabXContracts.Midl.AdjustmentType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    internal static class AdjustmentHistoryMappingExtensions
    {
        /// <summary>
        /// The caller passes toleranceProfileId rather than it being read from value. It is
        /// converted with ToRpcGuid(true), as ExternalId is when present; otherwise AdjustmentId
        /// stays null.
        /// </summary>
        public static AdjustmentHistoryEntry ToAdjustmentHistoryEntry(this AdjustmentData value, ITestWeightService testWeightService, 
            Guid toleranceProfileId)
        {
            // LevelState and CellTemperature go through LabXWeighingValueConverter. Correction
            // uses the same rounding as the internal deviations and limits below.
            var entry = new AdjustmentHistoryEntry
            {
                AdjustmentType = value.AdjustmentType.ToAdjustmentType(),
                ResultState = ToAdjustmentResult(value.Result),
                BalanceAdjusted = value.Adjusted,
                Trigger = value.Trigger.ToAdjustmentTrigger(),
                Username = value.UserName,
                ToleranceProfileId = toleranceProfileId.ToRpcGuid(true),
                LevelState = LabXWeighingValueConverter.ToInclinometerState(value.InLevel),
                CellTemperature = LabXWeighingValueConverter.RoundTemperatureValue(value.Temperature),
                AdjustmentStartTime = value.CreatedAt.ToRpcDateTime(),
                AdjustedTime = value.AdjustmentTimestamp.ToRpcDateTime(),
                Correction = RoundAdjustmentValue(value.AdjustedValue),
                AdjustmentId = value.ExternalId.HasValue ? value.ExternalId.Value.ToRpcGuid(true) : null
            };
            // Types None and Testweight get neither InternalAdjustmentData nor TestWeight, so
            // those properties keep their defaults.
            if (value.AdjustmentType == Base.AdjustmentType.Internal)
            {
                entry.InternalAdjustmentData = value.ToInternalAdjHistoryEntry();
            }
            else if (value.AdjustmentType == Base.AdjustmentType.External)
            {
                // An external adjustment with no TestWeightId, or whose id returns null from the
                // history lookup, is still returned, just without TestWeight.
                if (value.TestWeightId.HasValue)
                {
                    var weight = testWeightService.GetTestWeightFromHistory(value.TestWeightId.Value);
                    if (weight != null)
                    {
                        entry.TestWeight = weight.ToTestWeight();
                    }
                }
            }

            return entry;
        }

        /// <summary>
        /// Builds only the internal-adjustment block, which ToAdjustmentHistoryEntry calls for
        /// Internal types. WarningToleranceValue maps to WarningLimit and ErrorToleranceValue maps
        /// to ControlLimit.
        /// </summary>
        public static InternalAdjustmentData ToInternalAdjHistoryEntry(this AdjustmentData value)
        {
            // A Performed flag is true only when the result is set and is not NotPerformed. For
            // example, a null AsFoundResult gives AsFoundPerformed false and AsFoundResult None,
            // the same as NotPerformed.
            var entry = new InternalAdjustmentData
            {
                AsFoundPerformed = value.AsFoundResult.HasValue && 
                    value.AsFoundResult.Value != AdjustmentOutcome.NotPerformed,
                AsFoundResult = value.AsFoundResult.ToAdjustmentResult(),
                AsFoundDeviation = RoundAdjustmentValue(value.AsFoundDeviation),
                AsLeftPerformed = value.AsLeftResult.HasValue &&
                     value.AsLeftResult.Value != AdjustmentOutcome.NotPerformed,
                AsLeftResult = value.AsLeftResult.ToAdjustmentResult(),
                AsLeftDeviation = RoundAdjustmentValue(value.AsLeftDeviation),
                WarningLimit = RoundAdjustmentValue(value.WarningToleranceValue),
                ControlLimit = RoundAdjustmentValue(value.ErrorToleranceValue)
            };
            return entry;
        }

        private static RpcDecimal RoundAdjustmentValue(decimal? number)
        {
            // The precision is chosen from the value itself via
            // BaseAdjustment.GetAdjustmentCorrectionPrecision. The number is then rounded and
            // padded with trailing zeros to that precision before conversion; a null input yields
            // null.
            return number.HasValue ? NumberHelper.RoundAndAddUnwantedTrailingZeros
            (number.Value, BaseAdjustment.GetAdjustmentCorrectionPrecision(number.Value)).ToRpcDecimal() : null;
        }

        private static AdjustmentType ToAdjustmentType(this Base.AdjustmentType value)
        {
            switch (value)
            {
                case Base.AdjustmentType.None:
                    // Type None is reported to LabX as ApplyPreviousCorrection.
                    return AdjustmentType.ApplyPreviousCorrection;
                case Base.AdjustmentType.Internal:
                    return AdjustmentType.Internal;
                case Base.AdjustmentType.External:
                    return AdjustmentType.External;
                case Base.AdjustmentType.Testweight:
                    return AdjustmentType.Testweight;
                default:
                    // Any other enum value throws, which aborts the whole ToAdjustmentHistoryEntry
                    // call.
                    throw new ArgumentOutOfRangeException("value");
            }
        }

        private static AdjustmentTrigger ToAdjustmentTrigger(this Database.AdjustmentTrigger value)
        {
            switch (value)
            {
                case Database.AdjustmentTrigger.Automatic:
                    return AdjustmentTrigger.Automatic;
                case Database.AdjustmentTrigger.User:
                    return AdjustmentTrigger.User;
                case Database.AdjustmentTrigger.Calibration:
                    return AdjustmentTrigger.Calibration;
                case Database.AdjustmentTrigger.Service:
                    return AdjustmentTrigger.Service;
                case Database.AdjustmentTrigger.System:
                    return AdjustmentTrigger.System;
                case Database.AdjustmentTrigger.Verification:
                    return AdjustmentTrigger.Verification;
                default:
                    // Triggers without a direct case here fall back to
                    // LabXValueConverter.ToAdjustmentTrigger instead of throwing.
                    return LabXValueConverter.ToAdjustmentTrigger(value);
            }
        }

        private static AdjustmentResultState ToAdjustmentResult(this AdjustmentOutcome? value)
        {
            // A missing outcome maps to None, the same state as NotPerformed.
            if (value == null)
            {
                return AdjustmentResultState.None;
            }
            switch (value)
            {
                case AdjustmentOutcome.Passed:
                    return AdjustmentResultState.Passed;
                case AdjustmentOutcome.Failed:
                    return AdjustmentResultState.Failed;
                case AdjustmentOutcome.PassedWithWarning:
                    // The names differ from here on: PassedWithWarning becomes
                    // WarningToleranceExceeded, FailedOutOfTolerance becomes
                    // InternalToleranceExceeded, and Canceled becomes Aborted.
                    return AdjustmentResultState.WarningToleranceExceeded;
                case AdjustmentOutcome.FailedOutOfTolerance:
                    return AdjustmentResultState.InternalToleranceExceeded;
                case AdjustmentOutcome.Canceled:
                    return AdjustmentResultState.Aborted;
                case AdjustmentOutcome.Timeout:
                    return AdjustmentResultState.Timeout;
                case AdjustmentOutcome.Voided:
                    return AdjustmentResultState.Voided;
                case AdjustmentOutcome.LockedTolerance:
                    return AdjustmentResultState.LockedTolerance;
                case AdjustmentOutcome.NotPerformed:
                    return AdjustmentResultState.None;
                default:
                    // Unlisted outcomes throw rather than default to None.
                    throw new ArgumentOutOfRangeException("value");
            }
        }
    }
}
