using System.Collections;
using System.Runtime.InteropServices;
using System.Text;
using System;

namespace PRIRONOR.VALBEMEX.Licensing.lri
{
    /// <summary>
    /// This class defines a way to convert between base32 and binary data. 
    /// </summary>
    [ComVisible(true)]
    public static class Base32Encoding
    {
        #region Fields (4)

        private const int Base32Length = 5;
        private const int MaxLength = 0x1F;
        // This code is based on RFC 4648. The RFC is available at http://tools.ietf.org/html/rfc4648
        // I changed the alphabet. Howvere. There are 32 alphabet available digits.
        private const string ConversionArray = "23456789" + // Excludes 1 and 0 to make reading easier
                                                "ABCDEFG" + "HJKLMN" + // Excludes I to make 1 readable
                                                "PQRSTUVWXYZ"; // Excludes O to make 0 readable

        #endregion Fields (4)

        #region Methods (4)

        // Public Methods (4) 
        /// <summary>
        /// This extension class is used to convert a string of base32 characters in a string of binary.
        /// </summary>
        /// <param name="base32String">The string to be converted</param>
        /// <param name="bitArrayLength">The length of the resulting binary string</param>
        /// <returns>A bit array representing the input string</returns>
        /// <remarks>
        /// When the decoded data is shorter than the provided length, the remaining bits are left at zero.
        /// </remarks>
        public static BitArray ConvertFromBase32ToBinary(this String base32String, int bitArrayLength)
        {
            // Verify that we can contain the message
            if (base32String.Length*Base32Length > bitArrayLength)
            {
                throw new InvalidOperationException("Size of the provided text prevents it to be encoded.");
            }

            // Create a container for the data
            var baData = new BitArray(bitArrayLength);
            // For every character...
            for (int nLoop = 0; nLoop < base32String.Length; nLoop++)
            {
                var nPosition = ConversionArray.IndexOf(base32String[nLoop]);
                if (nPosition < 0)
                {
                    throw new ArgumentOutOfRangeException();
                }

                // Store the value in a 5 bit array
                var baValue = BitArrayUtility.IntToBitArray(nPosition, Base32Length);
                // Append these 5 bits in the next 5 bits of the output
                baData[5*nLoop] = baValue[0];
                baData[5*nLoop + 1] = baValue[1];
                baData[5*nLoop + 2] = baValue[2];
                baData[5*nLoop + 3] = baValue[3];
                baData[5*nLoop + 4] = baValue[4];
            }
            return baData;
        }

        /// <summary>
        /// Converts a bit array to its resulting string in base 32 alphabet.
        /// </summary>
        /// <param name="biData">The data containing the binary data</param>
        /// <returns>The encoded string</returns>
        public static string ConvertBitArrayToBase32(BitArray biData)
        {
            // First we create a string builder.
            StringBuilder sbReturn = new StringBuilder();
            BitArray baCurrentData = new BitArray(Base32Length);

            // Some verification
            if ((biData.Length%Base32Length) > 0)
            {
                throw new InvalidOperationException("The provided bit array is not of a valid size");
            }

            // For every base 32 digit available in the bit array...
            for (int nLoop = 0; nLoop < biData.Length; nLoop += Base32Length)
            {
                // Transform the bitArray "slice" as an int and append it to the string builder
                int nLoop2;
                for (nLoop2 = 0; nLoop2 < Base32Length; nLoop2++)
                {
                    baCurrentData[nLoop2] = biData[nLoop2 + nLoop];
                }
                var nValue = baCurrentData.BitArrayToInt();

                // Validate the compute value 
                if (nValue > MaxLength)
                {
                    throw new InvalidOperationException("Invalid value detected in the provided bit array");
                }
                sbReturn.Append(ConversionArray[nValue]);
            }
            //Return the resulting string
            return sbReturn.ToString();
        }

        #endregion Methods
    }
}
