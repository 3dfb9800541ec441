/*
 * Turns raw RFID tag memory into typed tag objects and back. Both directions pass through
 * ReverseLines, which swaps the byte order inside every 4-byte group, so every marker and field
 * offset below refers to the reversed image. FromByteArray recognises a tag by ASCII markers that
 * start at byte 1; a titration tag must also carry a matching CRC16 over bytes 0–104. Only
 * titration tags have their fields decoded. ToByteArray builds a 112-byte image for titration,
 * method-card and empty tags and reverses it before returning it.
 */
using System;
using System.Text;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Base.Crc;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    public static class RfidTagDataAdapter
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(RfidTagDataAdapter));

        /// <summary>
        /// Convert the given tag data into the corresponding RfidTagData subclass.
        /// </summary>
        /// <param name="tagData">The tag data to convert.</param>
        /// <returns><see cref="RfidTagData"/> subclass that corresponds to the tag type.</returns>
        public static RfidTagData FromByteArray(byte[] tagData)
        {
            // Only ArgumentException is caught here, so the InvalidOperationException that
            // TitrationRfidTagDataFromByteArray throws for a missing correction factor or density
            // reaches the caller.
            try
            {
                // The tests below run in order and the first match wins. A 'TSD' image with a
                // wrong checksum fails the titration test, matches neither later marker, and ends
                // as UnknownRfidTagData unless IsEmpty accepts it.
                var inverted = ReverseLines(tagData);

                // Check if the tag is a titration tag
                if (inverted != null && inverted.Length >= 107 &&
                    inverted.SubArray(1, 3).ArrayEquals(Encoding.ASCII.GetBytes("TSD")) &&
                    inverted.SubArray(105, 2).ArrayEquals(BitConverter.GetBytes(Crc16.ComputeChecksum(inverted.SubArray(0, 105)))))
                    return TitrationRfidTagDataFromByteArray(inverted);

                // Check if the tag is a pipette tag
                if (inverted != null && inverted.Length >= 5 &&
                    inverted.SubArray(1, 4).ArrayEquals(Encoding.ASCII.GetBytes("PI01")))
                {
                    // Pipette and method card tags are only recognised; no fields are read from
                    // them.
                    return new PipetteRfidTagData();
                }

                // Check if the tag is a method card C tag
                if (inverted != null && inverted.Length >= 2 &&
                    inverted.SubArray(1, 2).ArrayEquals(Encoding.ASCII.GetBytes("MC")))
                {
                    return new MethodCardCRfidTagData();
                }

                // Check if the tag is empty
                // Empty tags cannot be distinguished, but empty tags should be considered as empty tags (and not as UnknownRfidTagData case) as users expectation
                if (inverted != null && inverted.Length >0 &&
                    !inverted.IsEmpty())
                {
                    // This is data that matches no known layout and that IsEmpty does not accept.
                    return new UnknownRfidTagData();
                }
                // Reached for a zero-length array or when IsEmpty accepts the content, so a blank
                // tag reads as EmptyRfidTagData.
                return new EmptyRfidTagData();
            }
            catch (ArgumentException e)
            {
                Log.Error("Error by deserializing RFID tag data.", e);
            }

            // After the error is logged, the caller gets UnknownRfidTagData instead of the
            // exception.
            return new UnknownRfidTagData();
        }

        /// <summary>
        /// Retrieve the byte array for the given generic RFID tag.
        /// </summary>
        /// <param name="rfidTagData">The RFID tag data to serialize.</param>
        /// <returns>The serialized RFID data.</returns>
        public static byte[] ToByteArray(RfidTagData rfidTagData)
        {
            byte[] data = null;
            if (rfidTagData.RfidTagDataType == RfidTagDataType.TitrationTag)
            {
                // The method-card/empty chain below tests other types, so it does not overwrite
                // titration data.
                data = TitrationRfidTagDataToByteArray(rfidTagData as TitrationRfidTagData);
            }
            if (rfidTagData.RfidTagDataType == RfidTagDataType.MethodCardTag)
            {
                data = MethodCardRfidTagDataToByteArray();
            }
            else if (rfidTagData.RfidTagDataType == RfidTagDataType.EmptyTag)
            {
                // An empty tag is 112 zero bytes, and reversing leaves zeros unchanged.
                data = new byte[112];
            }
            return ReverseLines(data);
        }

        /// <summary>
        /// The layout in the reversed image is: Id1 at bytes 5–44, Id2 at 45–84, a decimal64
        /// correction factor at 85–92, a decimal32 density at 93–96, and a decimal64 sample size at
        /// 97–104.
        /// </summary>
        private static RfidTagData TitrationRfidTagDataFromByteArray(byte[] data)
        {
            var rfidTagData = new TitrationRfidTagData();
            string subString = Encoding.Unicode.GetString(data, 5, 40);
            // Each ID field is 40 bytes of UTF-16, which is 20 characters. The text ends at the
            // first NUL, and a full field without a NUL is taken whole.
            int endOfString = subString.IndexOf((char)0);
            if (endOfString >= 0)
            {
                subString = subString.Substring(0, endOfString);
            }
            rfidTagData.Id1 = subString;
            subString = Encoding.Unicode.GetString(data, 45, 40);
            endOfString = subString.IndexOf((char)0);
            if (endOfString >= 0)
            {
                subString = subString.Substring(0, endOfString);
            }
            rfidTagData.Id2 = subString;
            // Correction factor and density are required: a null result stops decoding with
            // InvalidOperationException.
            var correctionFactor = DecimalNumber.ConvertDecimal64ToDecimal(data, 85);
            if (correctionFactor.HasValue)
            {
                rfidTagData.CorrectionFactor = correctionFactor.Value;
            }
            else
            {
                throw new InvalidOperationException("Correction factor on RFID tag is NaN");
            }
            var density = DecimalNumber.ConvertDecimal32ToDecimal(data, 93);
            if (density.HasValue)
            {
                rfidTagData.Density = density.Value;
            }
            else
            {
                throw new InvalidOperationException("Density on RFID tag is NaN");
            }
            // SampleSize keeps the nullable result as it is, so a tag without a sample size yields
            // null here.
            rfidTagData.SampleSize = DecimalNumber.ConvertDecimal64ToDecimal(data, 97);
            return rfidTagData;
        }

        /// <summary>
        /// This is the mirror of TitrationRfidTagDataFromByteArray. Bytes 107–111 are never written
        /// and stay zero.
        /// </summary>
        private static byte[] TitrationRfidTagDataToByteArray(TitrationRfidTagData rfidTagData)
        {
            var titrationRfidTagData = new byte[112];
            // Byte 0 is 1 and byte 4 is 0 around the 'TSD' marker. The reader checks only bytes
            // 1–3.
            titrationRfidTagData[0] = 1;
            titrationRfidTagData[1] = (byte) 'T';
            titrationRfidTagData[2] = (byte) 'S';
            titrationRfidTagData[3] = (byte) 'D';
            titrationRfidTagData[4] = 0;
            if (!string.IsNullOrEmpty(rfidTagData.Id1))
            {
                // A null or empty ID leaves its 40 bytes zero, and the reader decodes that as an
                // empty string.
                Encoding.Unicode.GetBytes(rfidTagData.Id1, 0, rfidTagData.Id1.Length, titrationRfidTagData, 5);
            }
            if (!string.IsNullOrEmpty(rfidTagData.Id2))
            {
                Encoding.Unicode.GetBytes(rfidTagData.Id2, 0, rfidTagData.Id2.Length, titrationRfidTagData, 45);
            }
            Array.Copy(DecimalNumber.ConvertDecimalToDecimal64(rfidTagData.CorrectionFactor), 0, titrationRfidTagData, 85, 8);
            Array.Copy(DecimalNumber.ConvertDecimalToDecimal32(rfidTagData.Density), 0, titrationRfidTagData, 93, 4);
            // SampleSize is optional: no value is written as decimal64 NaN (0x7C00000000000000),
            // which ConvertDecimal64ToDecimal reads back as null.
            Array.Copy(rfidTagData.SampleSize.HasValue
                           ? DecimalNumber.ConvertDecimalToDecimal64(rfidTagData.SampleSize.Value)
                           : BitConverter.GetBytes(0x7C00000000000000UL), 0, titrationRfidTagData, 97, 8);
            // The CRC is computed last, over bytes 0–104, once every field is in place. It is
            // stored at 105–106, the exact bytes FromByteArray compares.
            Array.Copy(BitConverter.GetBytes(Crc16.ComputeChecksum(titrationRfidTagData.SubArray(0, 105))), 0,
                titrationRfidTagData, 105, 2);
            return titrationRfidTagData;
        }

        private static byte[] MethodCardRfidTagDataToByteArray()
        {
            // Only byte 0 and the 'MC' marker at bytes 1–2 are set; every other byte is zero.
            var methodCardRfidTagData = new byte[112];
            methodCardRfidTagData[0] = 1;
            methodCardRfidTagData[1] = (byte)'M';
            methodCardRfidTagData[2] = (byte)'C';
            methodCardRfidTagData[3] = 0;
            return methodCardRfidTagData;
        }

        /// <summary>
        /// Works on a copy and swaps the byte order within each complete 4-byte group; bytes after
        /// the last full group stay as they are. Example: {1,2,3,4,5} becomes {4,3,2,1,5}. Applying
        /// it twice restores the input, which is why reading and writing both use it.
        /// </summary>
        public static byte[] ReverseLines(byte[] data)
        {
            byte helpByte;
            var inverted = new byte[data.Length];
            data.CopyTo(inverted, 0);
            for (int lineCounter = 0; lineCounter < inverted.Length / 4; lineCounter++)
            {
                helpByte = inverted[4 * lineCounter];
                inverted[4 * lineCounter] = inverted[(4 * lineCounter) + 3];
                inverted[(4 * lineCounter) + 3] = helpByte;
                helpByte = inverted[(4 * lineCounter) + 1];
                inverted[(4 * lineCounter) + 1] = inverted[(4 * lineCounter) + 2];
                inverted[(4 * lineCounter) + 2] = helpByte;
            }
            return inverted;
        }
    }
}
