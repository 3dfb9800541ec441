using System;
using System.Globalization;
using System.Text;
using PRIRONOR.DaVinci.LabXContracts.Midl;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// Conversions between the .NET values and the value types of the LabX protocol (RpcDecimal, RpcGuid,
    /// RpcDateTime, RpcBool). A missing value maps to a null protocol value and back.
    /// </summary>
    public static class RpcValueExtensions
    {
        public static RpcDecimal ToRpcDecimal(this decimal value)
        {
            int[] bits = decimal.GetBits(value);
            return new RpcDecimal
            {
                Low = bits[0],
                Mid = bits[1],
                High = bits[2],
                IsNegative = (bits[3] & unchecked((int)0x80000000)) != 0,
                Scale = (byte)((bits[3] >> 16) & 0xFF)
            };
        }

        public static RpcDecimal ToRpcDecimal(this decimal? value)
        {
            return value.HasValue ? value.Value.ToRpcDecimal() : null;
        }

        public static decimal ToDecimal(this RpcDecimal value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return new decimal(value.Low, value.Mid, value.High, value.IsNegative, value.Scale);
        }

        public static decimal? ToNullableDecimal(this RpcDecimal value)
        {
            return value == null ? (decimal?)null : value.ToDecimal();
        }

        /// <summary>
        /// Rounds up (away from zero) to the given number of decimal places and keeps exactly that many
        /// places: 0.33333 with 2 places gives 0.34, 0.5 with 3 places gives 0.500.
        /// </summary>
        public static decimal RoundUpAndAddUnwantedTrailingZeros(this decimal value, int decimalPlaces)
        {
            decimal factor = 1m;
            for (int i = 0; i < decimalPlaces; i++)
            {
                factor *= 10m;
            }

            decimal scaled = value * factor;
            decimal rounded = (scaled < 0 ? Math.Floor(scaled) : Math.Ceiling(scaled)) / factor;
            return Math.Round(rounded, decimalPlaces) + new decimal(0, 0, 0, false, (byte)decimalPlaces);
        }

        /// <summary>
        /// The value as invariant text for log lines, or null when the protocol value is missing.
        /// </summary>
        public static string ToStringOrNull(this RpcDecimal value)
        {
            return value == null ? null : value.ToDecimal().ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The protocol carries a GUID as the 32 ASCII hex digits of its "N" form.
        /// </summary>
        public static RpcGuid ToRpcGuid(this Guid value)
        {
            return new RpcGuid { GuidBytes = Encoding.ASCII.GetBytes(value.ToString("N", CultureInfo.InvariantCulture)) };
        }

        /// <summary>
        /// As <see cref="ToRpcGuid(Guid)"/>; with <paramref name="emptyAsNull"/> the empty GUID maps to null.
        /// </summary>
        public static RpcGuid ToRpcGuid(this Guid value, bool emptyAsNull)
        {
            return emptyAsNull && value == Guid.Empty ? null : value.ToRpcGuid();
        }

        public static RpcGuid ToRpcGuid(this Guid? value, bool emptyAsNull)
        {
            return value.HasValue ? value.Value.ToRpcGuid(emptyAsNull) : null;
        }

        public static RpcGuid ToRpcGuid(this Guid? value)
        {
            return value.HasValue ? value.Value.ToRpcGuid() : null;
        }

        /// <summary>
        /// Reads the 32 hex digits the protocol sends; 16 raw bytes are taken as the binary form of the GUID.
        /// </summary>
        public static Guid ToGuid(this RpcGuid value)
        {
            if (value == null || value.GuidBytes == null)
            {
                throw new ArgumentNullException("value");
            }

            if (value.GuidBytes.Length == 16)
            {
                return new Guid(value.GuidBytes);
            }

            return Guid.ParseExact(Encoding.ASCII.GetString(value.GuidBytes), "N");
        }

        public static RpcDateTime ToRpcDateTime(this DateTime value)
        {
            return new RpcDateTime
            {
                Year = value.Year,
                Month = value.Month,
                Day = value.Day,
                Hour = value.Hour,
                Minute = value.Minute,
                Second = value.Second,
                Millisecond = value.Millisecond,
                Kind = value.Kind == DateTimeKind.Utc ? RpcDateTimeKind.Utc : RpcDateTimeKind.Local
            };
        }

        public static RpcDateTime ToRpcDateTime(this DateTime? value)
        {
            return value.HasValue ? value.Value.ToRpcDateTime() : null;
        }

        /// <summary>
        /// A time of day, sent on the first day of year 1.
        /// </summary>
        public static RpcDateTime ToRpcDateTime(this TimeSpan timeOfDay)
        {
            return DateTime.MinValue.Add(timeOfDay).ToRpcDateTime();
        }

        public static DateTime ToDateTime(this RpcDateTime value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return new DateTime(value.Year, value.Month, value.Day, value.Hour, value.Minute, value.Second, value.Millisecond,
                value.Kind == RpcDateTimeKind.Utc ? DateTimeKind.Utc : DateTimeKind.Local);
        }

        /// <summary>
        /// The time of day an RpcDateTime carries.
        /// </summary>
        public static TimeSpan ToTimeSpan(this RpcDateTime value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            return new TimeSpan(0, value.Hour, value.Minute, value.Second, value.Millisecond);
        }

        public static DateTime? ToNullableDateTime(this RpcDateTime value)
        {
            return value == null ? (DateTime?)null : value.ToDateTime();
        }

        public static RpcBool ToRpcBool(this bool value)
        {
            return new RpcBool { BoolValue = value };
        }

        public static RpcBool ToRpcBool(this bool? value)
        {
            return value.HasValue ? value.Value.ToRpcBool() : null;
        }
    }
}
