using System;
using System.Globalization;
using PRIRONOR.DaVinci.WebServiceContracts.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService
{
    /// <summary>
    /// Reads the values of web service requests: a <see cref="ValueWithUnit"/> holds its number as invariant-culture
    /// text. A missing value reads as 0 (or null for the nullable forms), a missing date as <see cref="DateTime.MinValue"/>.
    /// </summary>
    public static class ValueConverter
    {
        public static decimal ToDecimal(ValueWithUnit value)
        {
            return ToNullableDecimal(value) ?? 0m;
        }

        public static decimal? ToNullableDecimal(ValueWithUnit value)
        {
            if (value == null || string.IsNullOrEmpty(value.Value))
            {
                return null;
            }

            return decimal.Parse(value.Value, NumberStyles.Number, CultureInfo.InvariantCulture);
        }

        public static DateTime ToDate(DateTime? value)
        {
            return value.HasValue ? value.Value : DateTime.MinValue;
        }
    }
}
