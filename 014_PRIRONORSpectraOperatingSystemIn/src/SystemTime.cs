using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System.Globalization;

    /// <summary>
    /// Wraps the C-Style structure of the same name.
    /// </summary>
    /// <remarks>
    /// The intent of this wrapper is to provide simple set/get access to the fields in the struct 
    /// so we aren't required to include the struct field ordering into our managed code. Addtionally,
    /// byte order is handled for us in the ctor and accessors properties.
    /// </remarks>
    internal class SystemTime
    {
        #region Non-public Constants

        /// <summary>
        /// Length of the struct.
        /// </summary>
        private const int FlatStructLength = 16;

        /// <summary>
        /// Offset of year element within the flat struct.
        /// </summary>
        protected const short YearOffset = 0;

        /// <summary>
        /// Offset of month element within the flat struct.
        /// </summary>
        protected const short MonthOffset = 2;

        /// <summary>
        /// Offset of day of week element within the flat struct.
        /// </summary>
        protected const short DayOfWeekOffset = 4;

        /// <summary>
        /// Offset of day element within the flat struct.
        /// </summary>
        protected const short DayOffset = 6;

        /// <summary>
        /// Offset of hour element within the flat struct.
        /// </summary>
        protected const short HourOffset = 8;

        /// <summary>
        /// Offset of minute element within the flat struct.
        /// </summary>
        protected const short MinuteOffset = 10;

        /// <summary>
        /// Offset of second element within the flat struct.
        /// </summary>
        protected const short SecondOffset = 12;

        /// <summary>
        /// Offset of milliseconds element within the flat struct.
        /// </summary>
        protected const short MillisecondsOffset = 14;
        #endregion

        #region Non-public member variables 

        /// <summary>
        /// Raw bytes of the struct.
        /// </summary>
        private byte[] _flatStruct = new byte[FlatStructLength];
        #endregion

        #region Public Methods and Accessors

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTime"/> class.
        /// </summary>
        /// <param name="bytes">The byte representation of the standard SystemTime.</param>
        [SuppressMessage(
            "Microsoft.Naming", 
            "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bytes")
        ]
        public SystemTime(byte[] bytes)
        {
            // The array must hold exactly 16 bytes: eight 16-bit fields laid out in the order of
            // the native SYSTEMTIME structure.
            if (bytes == null)
            {
                throw new ArgumentNullException("bytes", "bytes cannot be null.");
            }

            // Any length other than 16 is rejected, including longer arrays, even though the
            // message only speaks of too small.
            if (bytes.Length != FlatStructLength)
            {
                throw new ArgumentException(
                    string.Format(
                        CultureInfo.InvariantCulture, 
                        "Length of byte[] is too small. Must be {0}.", 
                        FlatStructLength), 
                    "bytes");
            }

            // The fields are validated only after copying, because the properties read straight
            // from the internal buffer.
            Buffer.BlockCopy(bytes, 0, _flatStruct, 0, _flatStruct.Length);

            // Only negative values are rejected; values such as month 13 pass here and fail later
            // in ToDateTime.
            if (Year < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Year element of the array cannot be less than 0.");
            }

            if (Month < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Month element of the array cannot be less than 0.");
            }

            if (DayOfWeek < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "DayOfWeek element of the array cannot be less than 0.");
            }

            if (Day < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Day element of the array cannot be less than 0.");
            }

            if (Hour < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Hour element of the array cannot be less than 0.");
            }

            if (Minute < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Minute element of the array cannot be less than 0.");
            }

            if (Second < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Second element of the array cannot be less than 0.");
            }

            if (Milliseconds < 0)
            {
                throw new ArgumentOutOfRangeException("bytes", "Milliseconds element of the array cannot be less than 0.");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemTime"/> class.
        /// </summary>
        /// <param name="dt">A DateTime instance to initialize from.</param>
        [SuppressMessage(
            "Microsoft.Naming",
            "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "dt")
        ]
        public SystemTime(DateTime dt)
        {
            // The DateTime components always fit in a short, since the year is at most 9999.
            Year = (short)dt.Year;
            Month = (short)dt.Month;

            // This value may not be accurate, so hardcode to zero.
            DayOfWeek = 0;
            // DayOfWeek and Milliseconds are written as 0 on purpose. ToDateTime therefore drops
            // any sub-second part of the source value.
            Day = (short)dt.Day;
            Hour = (short)dt.Hour;
            Minute = (short)dt.Minute;
            Second = (short)dt.Second;

            // This value may not be accurate, so hardcode to zero.
            Milliseconds = 0;
        }

        /// <summary>
        /// Gets the size of the structure for marshalling purposes.
        /// </summary>
        /// <value>The size of the structure for marshalling purposes.</value>
        public static int SystemTimeStorageSize
        {
            get
            {
                return FlatStructLength;
            }
        }

        /// <summary>
        /// Converts the current values of the instance into an array of bytes.
        /// </summary>
        /// <returns>An array of bytes containing all current values.</returns>
        internal byte[] ToByteArray()
        {
            // This returns a copy, so callers cannot change the internal buffer through the array
            // they get back.
            byte[] local = new byte[_flatStruct.Length];
            _flatStruct.CopyTo(local, 0);
            return local;
        }

        /// <summary>
        /// Converts the current object values to the .NET type DateTime.
        /// </summary>
        /// <param name="kind">The DateTime kind.</param>
        /// <returns>A DateTime instance initialized from the current SystemTime instance.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DateTime ToDateTime(DateTimeKind kind)
        {
            // Out-of-range fields, such as month 0 or a day past the end of the month, are
            // rethrown as InvalidOperationException with the original exception inside it.
            try
            {
                return
                    new DateTime(Year, Month, Day, Hour, Minute, Second, Milliseconds, kind);
            }
            catch (ArgumentOutOfRangeException e)
            {
                throw new InvalidOperationException(
                    "A valid DateTime object could not be created from the current SystemTime values.", e);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the year.
        /// </summary>
        /// <value>The year.</value>
        public short Year
        {
            get
            {
                // Each field is a 16-bit value read in host byte order at its fixed offset; every
                // setter writes exactly 2 bytes at the same offset.
                return BitConverter.ToInt16(_flatStruct, YearOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, YearOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the month.
        /// </summary>
        /// <value>The month.</value>
        public short Month
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, MonthOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, MonthOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the day of week.
        /// </summary>
        /// <value>The day of week.</value>
        public short DayOfWeek
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, DayOfWeekOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, DayOfWeekOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the day.
        /// </summary>
        /// <value>The day.</value>
        public short Day
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, DayOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, DayOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the hour.
        /// </summary>
        /// <value>The hour.</value>
        public short Hour
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, HourOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, HourOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the minutes.
        /// </summary>
        /// <value>The minutes.</value>
        public short Minute
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, MinuteOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, MinuteOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the second.
        /// </summary>
        /// <value>The second.</value>
        public short Second
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, SecondOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, SecondOffset, bytes.Length);
            }
        }

        /// <summary>
        /// Gets or sets the milliseconds.
        /// </summary>
        /// <value>The milliseconds.</value>
        public short Milliseconds
        {
            get
            {
                return BitConverter.ToInt16(_flatStruct, MillisecondsOffset);
            }

            set
            {
                byte[] bytes = BitConverter.GetBytes(value);
                Buffer.BlockCopy(bytes, 0, _flatStruct, MillisecondsOffset, bytes.Length);
            }
        }
        #endregion
    }
}
