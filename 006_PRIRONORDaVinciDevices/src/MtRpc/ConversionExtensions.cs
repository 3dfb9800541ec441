using System;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;

namespace PRIRONOR.DaVinci.Devices.MtRpc
{
    /// <summary>
    /// Provides device related conversion extension methods
    /// </summary>
    public static class ConversionExtensions
    {

        /// <summary>
        /// Converts a <see cref="System.DateTime"/> instance to a <see cref="PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorDate"/> instance.
        /// </summary>
        /// <param name="dateTime">The date time object.</param>
        /// <returns>The sensor date object.</returns>
        public static PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorDate ToSensorDate(this DateTime dateTime)
        {
            // Day and Month always fit a byte, and Year (1 to 9999) fits a ushort, so these
            // conversions never overflow. Only the date part is kept; time of day is dropped.
            return new PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorDate
                                     {
                                         Day = Convert.ToByte(dateTime.Day),
                                         Month = Convert.ToByte(dateTime.Month),
                                         Year = Convert.ToUInt16(dateTime.Year)
                                     };
        }

        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorDate"/> instance to a <see cref="System.DateTime"/> instance.
        /// </summary>
        /// <param name="sensorDate">The sensor date.</param>
        /// <returns>The date time object.</returns>
        public static System.DateTime ToDateTime(this SensorDate sensorDate)
        {
            // A sensor date can carry values no calendar date has, such as month 0 or day 31 in
            // February. Those are mapped to DateTime.MinValue instead of throwing, so callers must
            // treat MinValue as "no valid date".
            try
            {
                // Arguments are year, month, day in that order; for example Year 2024, Month 2,
                // Day 29 gives 29 February 2024, while Day 30 falls to the catch.
                return new System.DateTime(Convert.ToInt32(sensorDate.Year), Convert.ToInt32(sensorDate.Month), Convert.ToInt32(sensorDate.Day));
            }
            catch (ArgumentOutOfRangeException)
            {
                return System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// Converts a <see cref="PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp"/> instance to a <see cref="System.DateTime"/> instance.
        /// </summary>
        /// <param name="sensorTimestamp">The sensor timestamp.</param>
        /// <returns>The date time object.</returns>
        public static System.DateTime ToDateTime(this SensorTimestamp sensorTimestamp)
        {
            // Any field out of range, including hour 24 or minute 60, yields DateTime.MinValue
            // rather than an exception.
            try
            {
                // Seconds are whole; the result has no fractional part and its Kind is
                // Unspecified.
                return new System.DateTime(Convert.ToInt32(sensorTimestamp.Year), Convert.ToInt32(sensorTimestamp.Month), Convert.ToInt32(sensorTimestamp.Day),
                    Convert.ToInt32(sensorTimestamp.Hour), Convert.ToInt32(sensorTimestamp.Minute), Convert.ToInt32(sensorTimestamp.Second));
            }
            catch (ArgumentOutOfRangeException)
            {
                return System.DateTime.MinValue;
            }
        }

        /// <summary>
        /// Converts a <see cref="System.DateTime"/> instance to a <see cref="PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp"/> instance.
        /// </summary>
        /// <param name="dateTime">The date time object.</param>
        /// <returns>The sensor timestamp object.</returns>
        public static SensorTimestamp ToSensorTimestamp(this DateTime dateTime)
        {
            // Milliseconds are dropped, so a round trip through ToDateTime loses sub-second
            // precision.
            return new PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp
                                        {
                                            Year = Convert.ToUInt16(dateTime.Year),
                                            Month = Convert.ToByte(dateTime.Month),
                                            Day = Convert.ToByte(dateTime.Day),
                                            Hour = Convert.ToByte(dateTime.Hour),
                                            Minute = Convert.ToByte(dateTime.Minute),
                                            Second = Convert.ToByte(dateTime.Second)
                                        };

        }
    }
}
