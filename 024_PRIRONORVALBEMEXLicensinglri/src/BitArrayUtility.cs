using System;
using System.Collections;

namespace PRIRONOR.VALBEMEX.Licensing.lri
{
    /// <summary>
    /// Various <see cref="BitArray"/> utilities methods.  
    /// </summary>
    public static class BitArrayUtility
    {
        /// <summary>
        /// Converts an integer (0 to 65535) into a bit array of specified length. 
        /// </summary>
        /// <param name="nData">The integer value to be converted</param>
        /// <param name="length">The length of the desired resulting bit array</param>
        /// <returns>A <see cref="BitArray"/></returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="nData"/> exceeds capacity of bit array</exception>
        public static BitArray IntToBitArray(this int nData, int length)
        {
            // Validate that the nData parameter does not exceed the capacity of the length provided.
            if (nData >= Math.Pow(2, length))
            {
                throw new ArgumentOutOfRangeException("nData");
            }

            int[] nValue = new int[1];
            nValue[0] = nData;
            var baValue = new BitArray(nValue);
            var baOutput = new BitArray(length);

            for (int nLoop = 0; nLoop < baOutput.Length; nLoop++)
            {
                baOutput[nLoop] = baValue[nLoop];
            }
            return baOutput;
        }

        /// <summary>
        /// Converts a bit array into a integer value (0 to 65535).
        /// </summary>
        /// <param name="baData">The bit array to be converted</param>
        /// <returns>An integer value</returns>
        /// <remarks>It is permitted to send a null value to the conversion routine. It will return 0 in such case.</remarks>
        public static int BitArrayToInt(this BitArray baData)
        {
            if (baData == null)
            {
                return 0;
            }
            int nValue = 0;
            for (int nLoop = 0; nLoop < baData.Length; nLoop++)
            {
                if (baData.Get(nLoop))
                {
                    nValue += (int) Math.Pow(2, nLoop);
                }
            }
            return nValue;
        }

        /// <summary>
        /// Converts to string the bit array by using the Base 32 encoding technique. 
        /// </summary>
        /// <param name="baData">The bit array to be converted</param>
        /// <returns>The base 32 encoded string</returns>
        /// <remarks>Serves as a simple extension method</remarks>
        public static string BitArrayToString(this BitArray baData)
        {
            return Base32Encoding.ConvertBitArrayToBase32(baData);
        }
    }
}
