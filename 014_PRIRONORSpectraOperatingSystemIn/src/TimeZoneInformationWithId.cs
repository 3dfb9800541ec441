using System;
using Microsoft.Win32;
using System.Globalization;
using System.Text;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    
    /// <summary>
    /// Represents information about the current time zone, including an Id value
    /// Based on PRIRONOR.Spectra.OperatingSystemInterface.TimeZoneInformation
    /// </summary>
    public class TimeZoneInformationWithId : System.IComparable, System.IComparable<TimeZoneInformationWithId>, System.IEquatable<TimeZoneInformationWithId>, ITimeZoneInformation     
    {
        /// <summary>
        /// Native layout, in bytes: Id 0-3, Bias 4-7, StandardName 8-71, StandardDate 72-87,
        /// StandardBias 88-91, DaylightName 92-155, DaylightDate 156-171, DaylightBias 172-175,
        /// DisplayName 176-315, ReferenceName 316-443. Each offset is built from the one before it,
        /// so the fields must keep this order.
        /// </summary>
        private const int IdOffset = 0;
        private const int IdBytes = 4; //uint32

        private const int BiasOffset = IdOffset + IdBytes;
        private const int BiasBytes = 4; //int32

        private const int StandardNameOffset = BiasOffset + BiasBytes;
        private const int StandardNameBytes = 64; //wchar[32]

        private const int StandardDateOffset = StandardNameOffset + StandardNameBytes;
        /// <summary>
        /// This one size is used for both the standard and the daylight transition dates.
        /// </summary>
        private const int DateBytes = 16;

        private const int StandardBiasOffset = StandardDateOffset + DateBytes;

        /// <summary>
        /// The literal 4 is the width of StandardBias and must match BiasBytes.
        /// </summary>
        private const int DaylightNameOffset = StandardBiasOffset + 4;
        private const int DaylightNameBytes = 64; //wchar[32]

        private const int DaylightDateOffset = DaylightNameOffset + DaylightNameBytes;

        private const int DaylightBiasOffset = DaylightDateOffset + DateBytes;

        /// <summary>
        /// The literal 4 is the width of DaylightBias and must match BiasBytes.
        /// </summary>
        private const int DisplayNameOffset = DaylightBiasOffset + 4;
        private const int DisplayNameBytes = 140; //wchar[70]

        private const int ReferenceNameOffset = DisplayNameOffset + DisplayNameBytes;
        private const int ReferenceNameBytes = 128; //wchar[64]


        /// <summary>
        /// The buffer is sized once and starts zero-filled, so the string fields of a default
        /// instance read as empty.
        /// </summary>
        private readonly byte[] _flatStruct = new byte[ByteSize];

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeZoneInformation"/> class with default values.
        /// </summary>
        public TimeZoneInformationWithId()
        {
 
        }

        /// <summary>
        /// Gets a value representing the size of the instance of TimeZoneInformation in unmanaged code.
        /// </summary>
        /// <value>The size of the struct.</value>
        public static int ByteSize
        {
            // BiasBytes is counted three times, for Bias, StandardBias and DaylightBias. The sum
            // must equal ReferenceNameOffset + ReferenceNameBytes: 316 + 128 = 444.
            get { return IdBytes + StandardNameBytes + DateBytes + (BiasBytes * 3) + DaylightNameBytes + DateBytes +
                    DisplayNameBytes + ReferenceNameBytes; } // 444
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeZoneInformation"/> class using the provided byte array for its values.
        /// </summary>
        /// <param name="value">Array containing native struct, eg from GetTimeZoneInformation.</param>
        public TimeZoneInformationWithId(byte[] value) : this(value, 0)
        {
 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeZoneInformation"/> class using the provided byte array for its values.
        /// </summary>
        /// <param name="value">Array containing native struct, eg from GetTimeZoneInformation.</param>
        /// <param name="offset">byte offset in array</param>
        public TimeZoneInformationWithId(byte[] value, int offset)
        {
            // Exactly ByteSize bytes are copied from offset. The source must hold at least offset
            // + 444 bytes, or BlockCopy throws. Later changes to the source array do not reach
            // this instance.
            Buffer.BlockCopy(value, offset, _flatStruct, 0, _flatStruct.Length);
        }

        /// <summary>
        /// Returns the display name of this instance.
        /// </summary>
        /// <returns>String representing the DisplayName</returns>
        public override string ToString()
        {
            return this.DisplayName;
        }

        /// <summary>
        /// Indicates whether this instance is equal or greater than a specified object.
        /// </summary>
        /// <param name="obj">An object to compare to this instance.</param>
        /// <returns>Zero if this is equal to <paramref name="obj"/>, greater than zero if this is greater than <paramref name="obj"/>, or less than zero if this is less than <paramref name="obj"/>.</returns>
        public int CompareTo(object obj)
        {
            // Null and objects of other types are rejected with an ArgumentException instead of
            // being ordered.
            var value = obj as TimeZoneInformationWithId;
            if (value == null)
            {
                throw new ArgumentException("obj is not of type TimeZoneInformationWithId.");
            }
            return this.CompareTo(value);
        }

        /// <summary>
        /// Indicates whether this instance is equal or greater than a specified <see cref="TimeZoneInformationWithId"></see>.
        /// </summary>
        /// <param name="other">An instance of <see cref="TimeZoneInformationWithId"></see>.</param>
        /// <returns>Zero if this is equal to <paramref name="other"/>, greater than zero if this is greater than <paramref name="other"/>, or less than zero if this is less than <paramref name="other"/>.</returns>
        public int CompareTo(TimeZoneInformationWithId other)
        {
            if (other == null)
            {
                throw new ArgumentException(("Argument cannot be null"), "other");
            }
            // Ordering uses only the display name, compared ordinally. Two zones with the same
            // display name but a different Id compare as equal.
            return String.Compare(DisplayName, other.DisplayName, StringComparison.Ordinal);
        }

        /// <summary>
        /// Returns a value indicating whether the value of this instance is equal to the value of the specified <see cref="TimeZoneInformationWithId"></see> instance.
        /// </summary>
        /// <param name="obj">An object to compare with this instance.</param>
        /// <returns>true if <paramref name="obj"/> is a <see cref="TimeZoneInformationWithId"></see> and has the same value as this instance; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var other = obj as TimeZoneInformationWithId;
            if (other == null)
            {
                return false;
            }
            return this.Equals(other);
        }

        /// <summary>
        /// Returns a value indicating whether the value of this instance is equal to the value of the specified <see cref="TimeZoneInformationWithId"></see> instance.
        /// </summary>
        /// <param name="other">The <see cref="TimeZoneInformationWithId"></see> with which to compare.</param>
        /// <returns>true if this instance has the same value as <paramref name="other"/>; otherwise, false.</returns>
        public bool Equals(TimeZoneInformationWithId other)
        {
            if (other == null)
            {
                return false;
            }
            // Equality follows CompareTo, so it matches GetHashCode, which also hashes only the
            // display name.
            return this.CompareTo(other) == 0;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        public override int GetHashCode()
        {
            return this.DisplayName.GetHashCode();
        }

        public static bool operator ==(TimeZoneInformationWithId left, TimeZoneInformationWithId right)
        {
            // This covers two nulls or the same instance. The casts to Object below keep the null
            // checks from calling this operator again.
            if (ReferenceEquals(left, right))
            {
                return true;
            }
            if ((Object)left == null || (Object)right == null)
            {
                return false;
            }
            return left.Equals(right);
        }

        /// <summary>
        /// A null left side throws. A null right side throws too, through CompareTo. Two nulls
        /// compare as 0.
        /// </summary>
        private static int Compare(TimeZoneInformationWithId left, TimeZoneInformationWithId right)
        {
            if (ReferenceEquals(left, right))
            {
                return 0;
            }
            if (ReferenceEquals(left, null))
            {
                throw new ArgumentException("Object is null. Comparison is undefined.");
            }
            return left.CompareTo(right);
        }

        public static bool operator !=(TimeZoneInformationWithId left, TimeZoneInformationWithId right)
        {
            return !(left == right);
        }

        public static bool operator <(TimeZoneInformationWithId left, TimeZoneInformationWithId right)
        {
            return Compare(left, right) < 0;
        }

        public static bool operator >(TimeZoneInformationWithId left, TimeZoneInformationWithId right)
        {
            return Compare(left, right) > 0;
        }

        /// <summary>
        /// Returns the byte array representing the struct, to be used in native code.
        /// </summary>
        /// <returns>Byte array</returns>
        public byte[] ToByteArray()
        {
            // This returns the internal buffer itself, so writes to the returned array change this
            // instance.
            return _flatStruct;
        }

        /// <summary>
        /// Gets or sets a unique identifier assigned to <see cref="TimeZoneInformation"/> class.
        /// </summary>
        public string Id
        {
            get
            {
                // The value is stored as an unsigned 32-bit integer in machine byte order and
                // exposed as a decimal string.
                return BitConverter.ToUInt32(_flatStruct, IdOffset).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                // Null, non-numeric and negative text throw, as does any number above 4294967295.
                uint v = uint.Parse(value);
                byte[] temp = BitConverter.GetBytes(v);
                Buffer.BlockCopy(temp, 0, _flatStruct, IdOffset, IdBytes);
            }
        }

        /// <summary>
        /// Gets or sets the display name for the current time zone.
        /// </summary>
        /// <value>A <see cref="System.String"/> representing the display name of the current time zone.</value>
        /// <example>
        /// TimeZoneInformation tz = new TimeZoneInformation();
        /// tz.DisplayName = "Eastern Time (US and Canada)";
        /// </example>
        public string DisplayName
        {
            get
            {
                // The whole 140-byte field is decoded, giving 70 chars. The text is cut at the
                // first null; if the field has no null, all 70 chars are returned.
                string result = Encoding.Unicode.GetString(_flatStruct, DisplayNameOffset, DisplayNameBytes);
                int end = result.IndexOf('\0');
                if (end >= 0)
                {
                    result = result.Substring(0, end); // strip null chars
                }
                return result;
            }
            set
            {
                // The field is cleared, then the new value's bytes are written, so none of its
                // earlier contents remain. Example: "UTC" writes 6 bytes at 176-181. A value of
                // 70 chars or more fills the field and leaves no null.
                byte[] temp = Encoding.Unicode.GetBytes(value);
                Array.Clear(_flatStruct, DisplayNameOffset, DisplayNameBytes);
                Buffer.BlockCopy(temp, 0, _flatStruct, DisplayNameOffset, Math.Min(temp.Length, DisplayNameBytes));
            }
        }

        /// <summary>
        /// Gets or sets the anchor reference to the timezone in the registry
        /// </summary>
        public string ReferenceName
        {
            get
            {
                string result = Encoding.Unicode.GetString(_flatStruct, ReferenceNameOffset, ReferenceNameBytes);
                result = result.Substring(0, result.IndexOf('\0')); // strip null chars
                return result;
            }
            set
            {
                // The field is cleared, then the copy is capped at 126 bytes (63 chars), leaving a null.
                byte[] temp = Encoding.Unicode.GetBytes(value);
                Array.Clear(_flatStruct, ReferenceNameOffset, ReferenceNameBytes);
                Buffer.BlockCopy(temp, 0, _flatStruct, ReferenceNameOffset, Math.Min(temp.Length, ReferenceNameBytes - 2));
            }
        }

        /// <summary>
        /// Gets or sets the current bias for local time, in minutes. The bias is the difference, in minutes, between Coordinated Universal Time (UTC) and local time.
        /// </summary>
        /// <value>An <see cref="System.Int32"/> value representing the bias, in minutes.</value>
        /// <remarks>All translations between UTC and local time are based on the following formula:
        /// UTC = local time + bias</remarks>
        public int Bias
        {
            get
            {
                return BitConverter.ToInt32(_flatStruct, BiasOffset);
            }
            set
            {
                byte[] temp = BitConverter.GetBytes(value);
                Buffer.BlockCopy(temp, 0, _flatStruct, BiasOffset, BiasBytes);
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="System.String">string</see> representation of the standard time.
        /// </summary>
        /// <value>The standard name.</value>
        public string StandardName
        {
            get
            {
                string result = Encoding.Unicode.GetString(_flatStruct, StandardNameOffset, StandardNameBytes);
                result = result.Substring(0, result.IndexOf('\0')); // strip null chars
                return result;
            }
            set
            {
                // The field is cleared, then the copy is capped at 62 bytes (31 chars), leaving
                // a null terminator.
                byte[] temp = Encoding.Unicode.GetBytes(value);
                Array.Clear(_flatStruct, StandardNameOffset, StandardNameBytes);
                Buffer.BlockCopy(temp, 0, _flatStruct, StandardNameOffset, Math.Min(temp.Length, StandardNameBytes - 2));
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="System.DateTime"></see> value representing the local date and time when the transition from daylight time to standard time occurs. For example, in the United States, this value corresponds to the date and time when the change from daylight time to standard time occurs.
        /// </summary>
        /// <value>The standard date.</value>
        public DateTime StandardDate
        {
            get
            {
                // The stored bytes are read back as local time.
                byte[] temp = new byte[SystemTime.SystemTimeStorageSize];
                Array.Copy(_flatStruct, StandardDateOffset, temp, 0, SystemTime.SystemTimeStorageSize);
                return new SystemTime(temp).ToDateTime(DateTimeKind.Local);
            }
            set
            {
                var d = new SystemTime(value);
                byte[] temp = d.ToByteArray();
                // DateBytes bytes are copied from the SystemTime array into the standard-date
                // slot.
                Buffer.BlockCopy(temp, 0, _flatStruct, StandardDateOffset, DateBytes);
            }
        }

        /// <summary>
        /// Gets or sets the bias value to be used during local time translations that occur during standard time. This member is ignored if a value for the StandardDate member is not supplied.
        /// </summary>
        /// <remarks>
        /// This value is added to the value of the Bias member to form the bias used during standard time. In most time zones, the value of this member is zero.
        /// </remarks>
        /// <value>
        /// The standard bias.
        /// </value>
        [Obsolete("Please use the Bias property.")]
        public int StandardBias
        {
            get
            {
                // The field is still read and written at its own offset even though the property
                // is marked obsolete.
                return BitConverter.ToInt32(_flatStruct, StandardBiasOffset);
            }
            set
            {
                byte[] temp = BitConverter.GetBytes(value);
                Buffer.BlockCopy(temp, 0, _flatStruct, StandardBiasOffset, BiasBytes);
            }
        }
        /// <summary>
        /// Gets or sets a <see cref="System.String">string</see> representation of the daylight time.
        /// </summary>
        public string DaylightName
        {
            get
            {
                string result = Encoding.Unicode.GetString(_flatStruct, DaylightNameOffset, DaylightNameBytes);
                result = result.Substring(0, result.IndexOf('\0')); // strip null chars
                return result;
            }
            set
            {
                // Null is rejected here before encoding.
                if (value == null)
                {
                    throw new ArgumentNullException("value");
                }
                byte[] temp = Encoding.Unicode.GetBytes(value);
                // The field is cleared, then the copy is capped at 62 bytes (31 chars), leaving a null.
                Array.Clear(_flatStruct, DaylightNameOffset, DaylightNameBytes);
                Buffer.BlockCopy(temp, 0, _flatStruct, DaylightNameOffset, Math.Min(temp.Length, DaylightNameBytes - 2));
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="System.DateTime"></see> value representing the local date and time when the transition from standard time to daylight time occurs. For example, in the United States, this value corresponds to the date and time when the change from standard time to daylight time occurs.
        /// </summary>
        /// <value>The daylight date.</value>
        public DateTime DaylightDate
        {
            get
            {
                byte[] temp = new byte[SystemTime.SystemTimeStorageSize];
                Array.Copy(_flatStruct, DaylightDateOffset, temp, 0, SystemTime.SystemTimeStorageSize);
                return new SystemTime(temp).ToDateTime(DateTimeKind.Local);
            }
            set
            {
                var d = new SystemTime(value);
                byte[] temp = d.ToByteArray();
                Buffer.BlockCopy(temp, 0, _flatStruct, DaylightDateOffset, DateBytes);
            }
        }

        /// <summary>
        /// Gets or sets the bias value to be used during local time translations that occur during daylight time. This member is ignored if a value for the DaylightDate member is not supplied.
        /// </summary>
        /// <value>
        /// The daylight bias.
        /// </value>
        /// <remarks>
        /// This value is added to the value of the Bias member to form the bias used during standard time.
        /// </remarks>
        public int DaylightBias
        {
            get
            {
                return BitConverter.ToInt32(_flatStruct, DaylightBiasOffset);
            }
            set
            {
                // Stored in machine byte order at offset 172.
                byte[] temp = BitConverter.GetBytes(value);
                Buffer.BlockCopy(temp, 0, _flatStruct, DaylightBiasOffset, BiasBytes);
            }
        }
    }
}
