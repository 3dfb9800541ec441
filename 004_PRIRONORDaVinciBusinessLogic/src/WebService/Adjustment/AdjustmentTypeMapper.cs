/*
 * Translates between the business-layer and web-service-contract forms of two enums, scheduling
 * weekdays and adjustment type, in both directions as extension methods. The weekday converters
 * start from an empty result and test each day of the source with a bitwise helper. For every day
 * found, they OR the target enum's own flag for that day into the result, so any set of days
 * carries across one day at a time. The adjustment-type converters map each known member through a
 * switch and throw ArgumentOutOfRangeException for anything else. None of the methods keeps state
 * between calls, so no call order is required.
 */
using System;
using PRIRONOR.DaVinci.Base;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    /// <summary>
    /// Provides extension methods for conversion between the web service contracts and the business logic.
    /// </summary>
    internal static class AdjustmentTypeMapper
    {
        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.Base.SchedulingWeekdays"/> into a <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays"/>.
        /// </summary>
        /// <param name="schedulingWeekdays">
        /// Instance of <see cref="PRIRONOR.DaVinci.Base.SchedulingWeekdays"/>.
        /// </param>
        /// <returns>
        /// Converted instance of <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays"/>.
        /// </returns>
        public static PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays ToWebServiceContract(this PRIRONOR.DaVinci.Base.SchedulingWeekdays schedulingWeekdays)
        {
            // Start from the contract's empty value and add one day for each matching source flag.
            // Days are copied by name, not by casting, so the result does not depend on the two
            // enums using the same numbers for a day.
            var resultContract = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.NoDay;
            const PRIRONOR.DaVinci.Base.SchedulingWeekdays no_day = PRIRONOR.DaVinci.Base.SchedulingWeekdays.None;
            // The no-day case leaves the result as it is, because the starting value already
            // stands for it.
            if (IsWeekdaySelected(schedulingWeekdays, no_day))
            {
                resultContract = resultContract;
            }

            // Each block below tests one weekday and ORs in the matching contract flag. Example:
            // for a source of Monday | Friday, only the Monday and Friday tests pass, so the
            // contract Monday and Friday flags are added on top of the starting value.
            const PRIRONOR.DaVinci.Base.SchedulingWeekdays monday   = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Monday;
            if (IsWeekdaySelected(schedulingWeekdays, monday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Monday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays tuesday  = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Tuesday;
            if (IsWeekdaySelected(schedulingWeekdays, tuesday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Tuesday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays wednesday = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Wednesday;
            if (IsWeekdaySelected(schedulingWeekdays, wednesday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Wednesday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays thursday = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Thursday;
            if (IsWeekdaySelected(schedulingWeekdays, thursday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Thursday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays friday = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Friday;
            if (IsWeekdaySelected(schedulingWeekdays, friday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Friday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays saturday = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Saturday;
            if (IsWeekdaySelected(schedulingWeekdays, saturday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Saturday;
            }

            const PRIRONOR.DaVinci.Base.SchedulingWeekdays sunday = PRIRONOR.DaVinci.Base.SchedulingWeekdays.Sunday;
            if (IsWeekdaySelected(schedulingWeekdays, sunday))
            {
                resultContract = resultContract | PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Sunday;
            }

            // Days that are not set in the source add nothing, so a source with no weekday returns
            // the starting NoDay value.
            return resultContract;
        }

        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays"/> into a <see cref="PRIRONOR.DaVinci.Base.SchedulingWeekdays"/>.
        /// </summary>
        /// <param name="schedulingWeekdays">
        /// Instance of <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays"/>.
        /// </param>
        /// <returns>
        /// Converted instance of <see cref="PRIRONOR.DaVinci.Base.SchedulingWeekdays"/>.
        /// </returns>
        public static PRIRONOR.DaVinci.Base.SchedulingWeekdays ToBlService(this PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays schedulingWeekdays)
        {
            // Inverse of the conversion above: start from the business None value and OR in each
            // business day whose contract flag is set in the input.
            PRIRONOR.DaVinci.Base.SchedulingWeekdays resultBlService = PRIRONOR.DaVinci.Base.SchedulingWeekdays.None;
            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays no_day = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.NoDay;
            // As above, the no-day check keeps the result as it is.
            if (IsContractWeekdaySelected(schedulingWeekdays, no_day))
            {
                resultBlService = resultBlService;
            }

            // Example: for a contract value of Tuesday | Sunday, only the Tuesday and Sunday tests
            // pass here, so the business Tuesday and Sunday flags are added on top of None.
            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays monday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Monday;
            if (IsContractWeekdaySelected(schedulingWeekdays, monday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Monday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays tuesday  = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Tuesday;
            if (IsContractWeekdaySelected(schedulingWeekdays, tuesday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Tuesday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays wednesday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Wednesday;
            if (IsContractWeekdaySelected(schedulingWeekdays, wednesday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Wednesday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays thursday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Thursday;
            if (IsContractWeekdaySelected(schedulingWeekdays, thursday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Thursday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays friday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Friday;
            if (IsContractWeekdaySelected(schedulingWeekdays, friday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Friday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays saturday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Saturday;
            if (IsContractWeekdaySelected(schedulingWeekdays, saturday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Saturday;
            }

            const PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays sunday = PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays.Sunday;
            if (IsContractWeekdaySelected(schedulingWeekdays, sunday))
            {
                resultBlService = resultBlService | PRIRONOR.DaVinci.Base.SchedulingWeekdays.Sunday;
            }

            // Days absent from the input add nothing, so an input with no day set returns None.
            return resultBlService;
        }

        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.Base.AdjustmentType"/> into a <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType"/>.
        /// </summary>
        /// <param name="adjustmentType">
        /// Instance of <see cref="PRIRONOR.DaVinci.Base.AdjustmentType"/>.
        /// </param>
        /// <returns>
        /// Converted instance of <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType"/>.
        /// </returns>
        public static PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType ToWebServiceContract(this PRIRONOR.DaVinci.Base.AdjustmentType adjustmentType)
        {
            // None (no adjustment) becomes NoAdjustment.
            var adjType = adjustmentType;
            // Each business member has exactly one contract counterpart, and Internal and External
            // keep their names.
            switch (adjType)
            {
                case PRIRONOR.DaVinci.Base.AdjustmentType.None:
                    return PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.NoAdjustment;
                case PRIRONOR.DaVinci.Base.AdjustmentType.Internal:
                    return PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.Internal;
                case PRIRONOR.DaVinci.Base.AdjustmentType.External:
                    return PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.External;
                default:
                    // Any value outside the three known members, such as an integer cast to the
                    // enum, throws ArgumentOutOfRangeException. The parameter is named, and the
                    // value's text is passed as the message.
                    throw new ArgumentOutOfRangeException("adjustmentType", adjustmentType.ToString());
            }
        }

        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType"/> into a <see cref="PRIRONOR.DaVinci.Base.AdjustmentType"/>.
        /// </summary>
        /// <param name="adjustmentType">
        /// Instance of <see cref="PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType"/>.
        /// </param>
        /// <returns>
        /// Converted instance of <see cref="PRIRONOR.DaVinci.Base.AdjustmentType"/>.
        /// </returns>
        public static PRIRONOR.DaVinci.Base.AdjustmentType ToBlService(this PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType adjustmentType)
        {
            // NoAdjustment maps back to None, and Internal and External keep their names. A round
            // trip through both AdjustmentType converters therefore returns the starting value for
            // each known member.
            var adjType = adjustmentType;
            switch (adjType)
            {
                case PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.NoAdjustment:
                    return PRIRONOR.DaVinci.Base.AdjustmentType.None;
                case PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.Internal:
                    return PRIRONOR.DaVinci.Base.AdjustmentType.Internal;
                case PRIRONOR.DaVinci.WebServiceContracts.Adjustment.AdjustmentType.External:
                    return PRIRONOR.DaVinci.Base.AdjustmentType.External;
                default:
                    // Unknown contract values throw rather than fall back to a default, so an
                    // unmapped value never silently becomes None.
                    throw new ArgumentOutOfRangeException("adjustmentType", adjustmentType.ToString());
            }
        }

        /// <summary>
        /// Tests whether every bit of weekdayToCheck is set in selectedWeekdays by masking the
        /// selection and comparing the result with the checked value. Example: with selected Monday
        /// | Wednesday and check Monday, the mask gives Monday, which equals the check, so the
        /// result is true. With check Tuesday, the mask keeps nothing, which differs from Tuesday,
        /// so the result is false. A check value with several days returns true only when all of
        /// them are selected.
        /// </summary>
        private static bool IsWeekdaySelected(
            PRIRONOR.DaVinci.Base.SchedulingWeekdays selectedWeekdays,
            PRIRONOR.DaVinci.Base.SchedulingWeekdays  weekdayToCheck)
        {
            // The mask keeps only the bits that the selection and the checked day share.
            PRIRONOR.DaVinci.Base.SchedulingWeekdays comparisonResult = selectedWeekdays & weekdayToCheck;
            return comparisonResult == weekdayToCheck;
        }

        /// <summary>
        /// Same mask-and-compare test for the contract enum, used by ToBlService. It returns true
        /// only when all bits of weekdayToCheck are present in selectedWeekdays.
        /// </summary>
        private static bool IsContractWeekdaySelected(
            PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays selectedWeekdays,
            PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays  weekdayToCheck)
        {
            PRIRONOR.DaVinci.WebServiceContracts.Adjustment.SchedulingWeekdays comparisonResult = selectedWeekdays & weekdayToCheck;
            return comparisonResult == weekdayToCheck;
        }
    }
}
