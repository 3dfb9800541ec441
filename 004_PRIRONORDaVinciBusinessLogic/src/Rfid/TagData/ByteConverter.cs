/*
 * Encodes and decodes numbers, packed dates and fixed-length strings for RFID tag blocks. Numbers
 * are stored as 16-bit words with the high byte first, and values of several words put their
 * lowest word first. On a little-endian host, each read method rebuilds BitConverter's order by
 * swapping the bytes of each word. Each ToByteData overload applies the same swap to
 * BitConverter's output, so each read method and its ToByteData counterpart are inverses. Dates
 * are packed into a 32-bit word by the nested DateTimeConverter and then stored like a uint.
 * Strings use code page 1252, one byte per character.
 */
using System;
using System.Collections.Specialized;
using System.Text;
using PRIRONOR.DaVinci.BusinessLogic.Time;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    internal static class ByteConverter
    {
        #region Conversions to byte data

        /// <summary>
        /// The two bytes are read as one high-byte-first word: {0x12, 0x34} gives 0x1234.
        /// </summary>
        public static ushort ToUnsignedInt16(byte[] data, int startIndex)
        {
            var rawData = new[] { data[startIndex + 1], data[startIndex] };
            var value = BitConverter.ToUInt16(rawData, 0);
            return value;
        }

        /// <summary>
        /// Gives the high byte first, so 0x1234 becomes {0x12, 0x34}.
        /// </summary>
        public static byte[] ToByteData(ushort unsignedInt16)
        {
            var rawData = BitConverter.GetBytes(unsignedInt16);
            return new[] { rawData[1], rawData[0] };
        }

        public static short ToInt16(byte[] data, int startIndex)
        {
            var rawData = new[] { data[startIndex + 1], data[startIndex] };
            var value = BitConverter.ToInt16(rawData, 0);
            return value;
        }

        public static byte[] ToByteData(short int16)
        {
            var rawData = BitConverter.GetBytes(int16);
            return new[] { rawData[1], rawData[0] };
        }

        /// <summary>
        /// The value is read as two words, low word first, each with its high byte first:
        /// {0x12,0x34,0x56,0x78} gives 0x56781234.
        /// </summary>
        public static uint ToUnsignedInt32(byte[] data, int startIndex)
        {
            var rawData = new[] { data[startIndex + 1], data[startIndex], data[startIndex + 3], data[startIndex + 2] };
            var value = BitConverter.ToUInt32(rawData, 0);
            return value;
        }

        public static byte[] ToByteData(uint unsignedInt32)
        {
            var rawData = BitConverter.GetBytes(unsignedInt32);
            return new[] { rawData[1], rawData[0], rawData[3], rawData[2] };
        }

        /// <summary>
        /// Uses the same word order as ToUnsignedInt32, applied to the bits of an IEEE single.
        /// </summary>
        public static float ToFloat(byte[] data, int startIndex)
        {
            var rawData = new[] { data[startIndex + 1], data[startIndex], data[startIndex + 3], data[startIndex + 2] };
            var value = BitConverter.ToSingle(rawData, 0);
            return value;
        }

        public static byte[] ToByteData(float floatValue)
        {
            var rawData = BitConverter.GetBytes(floatValue);
            return new[] { rawData[1], rawData[0], rawData[3], rawData[2] };
        }

        /// <summary>
        /// The value is read as four words, lowest first, each with its two bytes swapped.
        /// </summary>
        public static double ToDouble(byte[] data, int startIndex)
        {
            var rawData = new[] { data[startIndex + 1], data[startIndex], data[startIndex + 3], data[startIndex + 2], data[startIndex + 5], data[startIndex + 4], data[startIndex + 7], data[startIndex + 6] };
            var value = BitConverter.ToDouble(rawData, 0);
            return value;
        }

        public static byte[] ToByteData(double doubleValue)
        {
            var rawData = BitConverter.GetBytes(doubleValue);
            return new[] { rawData[1], rawData[0], rawData[3], rawData[2], rawData[5], rawData[4], rawData[7], rawData[6] };
        }

        /// <summary>
        /// The packed date is read with the 32-bit word order and then unpacked by
        /// DateTimeConverter.
        /// </summary>
        public static DateTime ToUnspecifiedDateTime(byte[] data, int startIndex)
        {
            var dt = ToUnsignedInt32(data, startIndex);
            var dateTimeConverter = new DateTimeConverter(dt);
            var value = dateTimeConverter.ToUnspecifiedDateTime();
            return value;
        }

        /// <summary>
        /// The DateTimeKind is set to Unspecified before packing, so no time-zone conversion takes
        /// place.
        /// </summary>
        public static byte[] ToByteData(DateTime dateTime)
        {
            var dateTimeConverter = new DateTimeConverter(dateTime);
            var dt = dateTimeConverter.ToData();
            var rawData = ToByteData(dt);
            return rawData;
        }

        /// <summary>
        /// Packs a date into 32 bits: seconds in bits 0–5, minutes 6–11, hours 12–16, day 17–21,
        /// month 22–25, and years since 2000 in bits 26–31. This covers the years 2000–2063.
        /// </summary>
        private class DateTimeConverter
        {
            private const int MinYear = 2000;
            private static readonly BitVector32.Section SecondSection = BitVector32.CreateSection(63);
            private static readonly BitVector32.Section MinuteSection = BitVector32.CreateSection(63, SecondSection);
            private static readonly BitVector32.Section HourSection = BitVector32.CreateSection(31, MinuteSection);
            private static readonly BitVector32.Section DaySection = BitVector32.CreateSection(31, HourSection);
            private static readonly BitVector32.Section MonthSection = BitVector32.CreateSection(15, DaySection);
            private static readonly BitVector32.Section YearSection = BitVector32.CreateSection(63, MonthSection);

            private BitVector32 _data;


            public DateTimeConverter(uint data)
            {
                // The cast to int keeps all 32 bits, so a year offset of 32 or more, which sets
                // the sign bit, is kept.
                _data = new BitVector32((int)data);
            }

            public DateTimeConverter(DateTime dateTime)
            {
                var unspecifiedDateTime = dateTime.WithDateTimeKind(DateTimeKind.Unspecified);

                ToData(unspecifiedDateTime);
            }

            public DateTime ToUnspecifiedDateTime()
            {
                // A zero month or day means no date and gives DateTime.MinValue; a pre-2000 date
                // and an all-zero word both decode this way. Other out-of-range fields, such as
                // month 13, make the DateTime constructor throw ArgumentOutOfRangeException.
                var hasDate = ((_data[MonthSection] > 0) && (_data[DaySection] > 0));

                if (hasDate)
                {
                    // Example: 2024-03-15 10:30:45 packs as 24<<26 | 3<<22 | 15<<17 | 10<<12 |
                    // 30<<6 | 45 = 1625204653, and this unpacks it back.
                    return new DateTime(MinYear + _data[YearSection],
                        _data[MonthSection],
                        _data[DaySection],
                        _data[HourSection],
                        _data[MinuteSection],
                        _data[SecondSection]);
                }
                return DateTime.MinValue.WithDateTimeKind(DateTimeKind.Unspecified);
            }

            public uint ToData()
            {
                return (uint) _data.Data;
            }

            private void ToData(DateTime dateTimeValue)
            {
                _data = new BitVector32();

                // A date before 2000 cannot be stored and is packed as 0, so it reads back as
                // DateTime.MinValue.
                if (dateTimeValue.Year >= MinYear)
                {
                    _data[SecondSection] = dateTimeValue.Second;
                    _data[MinuteSection] = dateTimeValue.Minute;
                    _data[HourSection] = dateTimeValue.Hour;
                    _data[DaySection] = dateTimeValue.Day;
                    _data[MonthSection] = dateTimeValue.Month;
                    _data[YearSection] = (dateTimeValue.Year - MinYear);
                }
                else
                {
                    _data = new BitVector32(0);
                }
            }
        }

        /// <summary>
        /// A null string becomes empty, and the text is cut or space-padded to exactly stringLength
        /// characters. Code page 1252 uses one byte per character, so "AB" with length 7 yields 7
        /// bytes: A, B and five spaces.
        /// </summary>
        public static byte[] ToByteData(string data, int stringLength)
        {
            data = data ?? string.Empty;

            string helpString;
            if (data.Length > stringLength)
            {
                helpString = data.Substring(0, stringLength);
            }
            else
            {
                helpString = data.PadRight(stringLength);
            }

            // English character set (implies also US-ASCII for the standard characters)
            // Needed in order tu support all support the same characters as between the tags and the ST10 (ST10 is Western/English)
            var s = Encoding.GetEncoding(1252).GetBytes(helpString);

            return s;
        }

        #endregion

        #region Conversions from byte data

        /// <summary>
        /// Decodes stringLength bytes with code page 1252. The space padding added by ToByteData is
        /// kept, not trimmed.
        /// </summary>
        public static string ToUnicodeString(byte[] byteData, int startIndex, int stringLength)
        {
            // English character set (implies also US-ASCII for the standard characters)
            // Needed in order tu support all support the same characters as between the tags and the ST10 (ST10 is Western/English)
            var s = Encoding.GetEncoding(1252).GetString(byteData, startIndex, stringLength);

            return s;
        }
        #endregion

        /// <summary>
        /// Reverses each full 4-byte group like RfidTagDataAdapter.ReverseLines, but fills a fresh
        /// array, so bytes after the last full group become zero: {1,2,3,4,5} gives {4,3,2,1,0}.
        /// </summary>
        public static byte[] ReverseFourByteBlock(byte[] data)
        {
            var newData = new byte[data.Length];
            for (var lineCounter = 0; lineCounter < data.Length / 4; lineCounter++)
            {
                newData[lineCounter * 4] = data[(lineCounter * 4) + 3];
                newData[(lineCounter * 4) + 1] = data[(lineCounter *4) + 2];
                newData[(lineCounter * 4) + 2] = data[(lineCounter * 4) + 1];
                newData[(lineCounter * 4) + 3] = data[lineCounter * 4];
            }
            return newData;
        }
    }
}
