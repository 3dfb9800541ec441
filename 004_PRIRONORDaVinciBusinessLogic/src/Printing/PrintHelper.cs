/*
 * Formats weights, dates and date-times as printable strings. Whenever a needed input is null, or
 * a string weight is empty, the result is the shared ValueNotDefined placeholder. The nullable
 * date overloads check for null and delegate to the non-nullable ones, which call the date and
 * time extension helpers.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing
{
    using System;
    using Spectra.BaseFramework;
    using Time;
    using Weighing;
    using Devices.Helpers;
    using Devices.MtRpc.Weighing;
    using Devices.Utilities;

    internal static class PrintHelper
    {
        public const string ValueNotDefined = "---";
        public const string PlusMinusPrefix = "±";

        public static string FormatWeight(string weight, WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            if (!string.IsNullOrEmpty(weight) && unit != null)
            {
                return StringHelper.Format("{0} {1}", weight, WeightUnitStringMapper.GetStringValue(unit, customUnitData));
            }

            return ValueNotDefined;
        }

        public static string FormatWeight(string weight, WeightUnit? unit, CustomUnitDefinition customUnitData,  bool? stableWeight, bool? preTare)
        {
            var ret = string.Empty;
            if (!string.IsNullOrEmpty(weight))
            {
                var isPreTare = preTare ?? true;

                // A null stability flag counts as unstable and a null pre-tare flag as pre-tared.
                // Unstable with pre-tare gives "D* ", unstable alone "D ", stable with pre-tare "*
                // ", and stable without pre-tare no prefix. For example, stableWeight true with
                // preTare null gives "* ".
                if (!stableWeight ?? true)
                {
                    ret = isPreTare ? "D* " : "D ";
                }
                else if (isPreTare)
                {
                    ret = "* ";
                }
            }

            // The prefix is added only for a non-empty weight, so a weight with no unit prints as
            // "D ---" or similar, while an empty weight prints just the placeholder.
            return ret + ((string.IsNullOrEmpty(weight) || unit == null) ? ValueNotDefined : WeightHelper.FormatMeasuredWeight(weight, unit, ValueNotDefined, customUnitData));
        }

        public static string FormatWeight(decimal? weight, WeightUnit? unit, CustomUnitDefinition customUnitData)
        {
            if (weight != null && unit != null)
            {
                // The decimal is formatted by StringHelper.Format, not by the measured-weight
                // helper used above.
                return StringHelper.Format("{0} {1}", weight, WeightUnitStringMapper.GetStringValue(unit, customUnitData));
            }

            return ValueNotDefined;
        }

        public static string FormatWeight(decimal? weight, WeightUnit? unit)
        {
            // Passes no custom unit definition.
            return FormatWeight(weight, unit, null);
        }

        public static string FormatDate(DateTime? dateTime)
        {
            if (dateTime != null)
            {
                return FormatDate(dateTime.Value);
            }

            return ValueNotDefined;
        }

        public static string FormatDate(DateTime dateTime)
        {
            return dateTime.ToDateString();
        }

        public static string FormatDate(DateTime? dateTime, string dateFormat)
        {
            if (dateTime != null)
            {
                return FormatDate(dateTime.Value, dateFormat);
            }

            return ValueNotDefined;
        }

        public static string FormatDate(DateTime dateTime, String dateFormat)
        {
            return dateTime.ToDateString(dateFormat);
        }

        public static string FormatDateTime(DateTime? dateTime)
        {
            if (dateTime != null)
            {
                return FormatDateTime(dateTime.Value);
            }

            return ValueNotDefined;
        }

        public static string FormatDateTime(DateTime dateTime)
        {
            // Joins the date and the whitespace-free time with a single space.
            return StringHelper.Format("{0} {1}", dateTime.ToDateString(), dateTime.ToTimeStringWithoutWhiteSpace());
        }
    }
}
