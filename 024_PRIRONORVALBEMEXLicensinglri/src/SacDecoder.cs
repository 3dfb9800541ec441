using System;
using System.Collections;

namespace PRIRONOR.VALBEMEX.Licensing.lri
{
    /// <summary>
    /// This class is used to interpret a license key. The purpose of this class is to validate the key and get the values embedded within it. 
    /// </summary>
    public class SacDecoder
    {
        #region Constants and Fields

        /// <summary>
        /// The length of the key in a bit representation.
        /// </summary>
        private const int BitArrayLength = LicenseRegistrationInformationConstants.BinarySacLength;

        /// <summary>
        /// The product edition.
        /// </summary>
        protected BitArray BaProductEdition = new BitArray(LicenseRegistrationInformationConstants.ProductEditionLength);

        /// <summary>
        /// The product version.
        /// </summary>
        protected BitArray BaProductVersion = new BitArray(LicenseRegistrationInformationConstants.ProductVersionLength);

        /// <summary>
        /// The product level.
        /// </summary>
        protected BitArray BaProductLevel = new BitArray(LicenseRegistrationInformationConstants.ProductLevelLength);

        /// <summary>
        /// The product Id.
        /// </summary>
        protected BitArray BaProductId = new BitArray(LicenseRegistrationInformationConstants.ProductIdLength);

        /// <summary>
        /// The hardware Id.
        /// </summary>
        protected BitArray BaHardwareId = new BitArray(LicenseRegistrationInformationConstants.HardwareIdLength);

        /// <summary>
        /// The generation date.
        /// </summary>
        protected BitArray BaGenerationDate = new BitArray(LicenseRegistrationInformationConstants.GeneratedDateLength);

        /// <summary>
        /// The key version.
        /// </summary>
        protected BitArray BaKeyVersion = new BitArray(LicenseRegistrationInformationConstants.KeyVersionLength);

        /// <summary>
        /// The crc.
        /// </summary>
        protected BitArray BaCrc = new BitArray(LicenseRegistrationInformationConstants.CrcLength);

        /// <summary>
        /// The validity.
        /// </summary>
        protected BitArray BaValidity = new BitArray(LicenseRegistrationInformationConstants.ValidityLength);

        /// <summary>
        /// The content of the licence key after conversion from Base32 (alphanumeric) to a bit-oriented form.
        /// </summary>
        protected readonly BitArray BaLicenseKeyBinary = new BitArray(BitArrayLength);

        #endregion Constants and Fields

        #region Constructors
        /// <summary>
        /// Prevents the calling of the default constructor.
        /// </summary>
        protected SacDecoder()
        {
            
        }
        /// <summary>
        /// Initialises a new <see cref="SacDecoder"/> class. 
        /// </summary>
        /// <param name="strSacKey">Contains the SecurityAccessCode generated and transmitted by a smart server.</param>
        public SacDecoder(string strSacKey)
        {
            try
            {
                IsValid = false;

                // Remove separator.
                var strLicense = strSacKey;
                strLicense = strLicense.Replace("-", "");
                strLicense = strLicense.Replace("\r", "");

                // Generate a bit array out of the key.
                BaLicenseKeyBinary = Base32Encoding.ConvertFromBase32ToBinary(strLicense, BitArrayLength);
                InterpretSacKey();
                if (BaLicenseKeyBinary.Length == BitArrayLength)
                {
                    IsValid = (int) CalculateCrc() == BaCrc.BitArrayToInt();
                }
            }
            catch
            {
                IsValid = false;
            }
        }
        #endregion Constructors

        #region Support Routines

        /// <summary>
        /// Calculates the CRC.
        /// </summary>
        /// <returns>The CRC</returns>
        protected ulong CalculateCrc()
        {
            int i;
            ulong n = 0x180F; // Fixed length poly = 0x180F (X^12+X^11+X^3+X^2+X+1) -->  compute a 12 bit CRC here
            ulong bitMask = 0x800; // 100000000000
            ulong windowMask = 0xFFF; // 111111111111
            ulong rawdata = 0;
            ulong data = 0xDA6;
            for (i = 0; i < 62; i++)
            {
                ulong bit = data & bitMask; // Step 3: check if bit MSB of data = 1
                data = (ulong) (data << 1); // Step 4: Shift left 1 bit
                if (BaLicenseKeyBinary[i])
                {
                    bit ^= bitMask;
                } // Step 2: fetch next bit
                if (bit > 0)
                {
                    data = data ^ n;
                } // Perform XOR with n here if bit = 1
            } // Step 5: Repeat steps 2,3,4 until all bit fetched

            data = data ^ rawdata; // Step 6: Perform XOR with rawdata here
            data = data & windowMask;
            return data;
        }
        /// <summary>
        /// Extracts all the value from the SAC.
        /// </summary>
        private void InterpretSacKey()
        {
            // Product edition data (5 bits in range 0->31)
            // aggregates all editions of a product.
            BaProductEdition[0] = BaLicenseKeyBinary[1];
            BaProductEdition[1] = BaLicenseKeyBinary[3];
            BaProductEdition[2] = BaLicenseKeyBinary[4];
            BaProductEdition[3] = BaLicenseKeyBinary[11];
            BaProductEdition[4] = BaLicenseKeyBinary[12];

            // Product version (5 bits in range 0->31)
            // Differentiate a series of products. Can be used a way version numbers.
            BaProductVersion[0] = BaLicenseKeyBinary[29];
            BaProductVersion[1] = BaLicenseKeyBinary[27];
            BaProductVersion[2] = BaLicenseKeyBinary[22];
            BaProductVersion[3] = BaLicenseKeyBinary[48];
            BaProductVersion[4] = BaLicenseKeyBinary[20];

            // Product level (4 bits in range 0->15)
            // Increments when different product version provides new features that needs to be licensed separately.
            BaProductLevel[0] = BaLicenseKeyBinary[32];
            BaProductLevel[1] = BaLicenseKeyBinary[56];
            BaProductLevel[2] = BaLicenseKeyBinary[34];
            BaProductLevel[3] = BaLicenseKeyBinary[36];

            // Product ID (6 bits in range 0->63)
            // Differentiates every different products.
            BaProductId[0] = BaLicenseKeyBinary[5];
            BaProductId[1] = BaLicenseKeyBinary[8];
            BaProductId[2] = BaLicenseKeyBinary[15];
            BaProductId[3] = BaLicenseKeyBinary[23];
            BaProductId[4] = BaLicenseKeyBinary[24];
            BaProductId[5] = BaLicenseKeyBinary[35];

            // Hardware ID (20 bits in range 0->1048575)
            // The string of data use to identify the system on which the product is licensed.
            BaHardwareId[0] = BaLicenseKeyBinary[40];
            BaHardwareId[1] = BaLicenseKeyBinary[9];
            BaHardwareId[2] = BaLicenseKeyBinary[14];
            BaHardwareId[3] = BaLicenseKeyBinary[16];
            BaHardwareId[4] = BaLicenseKeyBinary[49];
            BaHardwareId[5] = BaLicenseKeyBinary[25];
            BaHardwareId[6] = BaLicenseKeyBinary[55];
            BaHardwareId[7] = BaLicenseKeyBinary[28];
            BaHardwareId[8] = BaLicenseKeyBinary[30];
            BaHardwareId[9] = BaLicenseKeyBinary[52];
            BaHardwareId[10] = BaLicenseKeyBinary[37];
            BaHardwareId[11] = BaLicenseKeyBinary[57];
            BaHardwareId[12] = BaLicenseKeyBinary[0];
            BaHardwareId[13] = BaLicenseKeyBinary[2];
            BaHardwareId[14] = BaLicenseKeyBinary[46];
            BaHardwareId[15] = BaLicenseKeyBinary[7];
            BaHardwareId[16] = BaLicenseKeyBinary[10];
            BaHardwareId[17] = BaLicenseKeyBinary[42];
            BaHardwareId[18] = BaLicenseKeyBinary[18];
            BaHardwareId[19] = BaLicenseKeyBinary[39];

            // Generation date (11 bits current from Jan-2016)
            // Count the day once the key was generated
            BaGenerationDate[0] = BaLicenseKeyBinary[60];
            BaGenerationDate[1] = BaLicenseKeyBinary[6];
            BaGenerationDate[2] = BaLicenseKeyBinary[17];
            BaGenerationDate[3] = BaLicenseKeyBinary[33];
            BaGenerationDate[4] = BaLicenseKeyBinary[58];
            BaGenerationDate[5] = BaLicenseKeyBinary[31];
            BaGenerationDate[6] = BaLicenseKeyBinary[44];
            BaGenerationDate[7] = BaLicenseKeyBinary[45];
            BaGenerationDate[8] = BaLicenseKeyBinary[54];
            BaGenerationDate[9] = BaLicenseKeyBinary[62];
            BaGenerationDate[10] = BaLicenseKeyBinary[19];

            // Key Version (3 bits from 0 to 7)
            // Differentiate different key generation process
            BaKeyVersion[0] = BaLicenseKeyBinary[41];
            BaKeyVersion[1] = BaLicenseKeyBinary[47];
            BaKeyVersion[2] = BaLicenseKeyBinary[26];

            // CRC (12 bits)
            BaCrc[0] = BaLicenseKeyBinary[73];
            BaCrc[1] = BaLicenseKeyBinary[70];
            BaCrc[2] = BaLicenseKeyBinary[72];
            BaCrc[3] = BaLicenseKeyBinary[65];
            BaCrc[4] = BaLicenseKeyBinary[67];
            BaCrc[5] = BaLicenseKeyBinary[71];
            BaCrc[6] = BaLicenseKeyBinary[68];
            BaCrc[7] = BaLicenseKeyBinary[74];
            BaCrc[8] = BaLicenseKeyBinary[64];
            BaCrc[9] = BaLicenseKeyBinary[66];
            BaCrc[10] = BaLicenseKeyBinary[69];
            BaCrc[11] = BaLicenseKeyBinary[63];

            // Validity (9 bits - number of Days from the generation date)
            BaValidity[0] = BaLicenseKeyBinary[13];
            BaValidity[1] = BaLicenseKeyBinary[38];
            BaValidity[2] = BaLicenseKeyBinary[21];
            BaValidity[3] = BaLicenseKeyBinary[53];
            BaValidity[4] = BaLicenseKeyBinary[59];
            BaValidity[5] = BaLicenseKeyBinary[43];
            BaValidity[6] = BaLicenseKeyBinary[51];
            BaValidity[7] = BaLicenseKeyBinary[61];
            BaValidity[8] = BaLicenseKeyBinary[50];
        }

        #endregion Support Routines

        #region Properties
        /// <summary>
        /// Gets the encoded product edition information as an integer.
        /// </summary>
        public int ProductEdition
        {
            get { return BaProductEdition.BitArrayToInt(); }
        }

        /// <summary>
        /// Gets the encoded product version information as an integer.
        /// </summary>
        public int ProductVersion
        {
            get { return BaProductVersion.BitArrayToInt(); }
        }

        /// <summary>
        /// Gets the encoded product level as an integer.
        /// </summary>
        public int ProductLevel
        {
            get { return BaProductLevel.BitArrayToInt(); }
        }

        /// <summary>
        /// Gets the encoded product Id information as an integer.
        /// </summary>
        public int ProductId
        {
            get { return BaProductId.BitArrayToInt(); }
        }

        /// <summary>
        /// Gets the encoded hardware Id information as a string.
        /// </summary>
        public string HardwareId
        {
            get { return BaHardwareId.BitArrayToString(); }
        }

        /// <summary>
        /// Gets the date the key was generated on.
        /// </summary>
        public DateTime GeneratedDate
        {
            get
            {
                var nDays = BaGenerationDate.BitArrayToInt(); // In days
                return new DateTime(2016, 01, 01, 00, 00, 00).AddDays(nDays);
            }
        }

        /// <summary>
        /// Gets the version of the key currently supported by the product.
        /// </summary>
        public int KeyVersion
        {
            get { return BaKeyVersion.BitArrayToInt(); }
        }

        /// <summary>
        /// Gets the date after which the key cannot be used. The value is <see cref="DateTime.MaxValue"/> when the key does not expire.
        /// </summary>
        public DateTime ValidUntil
        {
            get
            {
                var nDays = BaValidity.BitArrayToInt(); // In days
                if (nDays == 0)
                {
                    return DateTime.MaxValue;
                }
                return GeneratedDate.AddDays(nDays);
            }
        }

        /// <summary>
        /// Gets a value indicating whether the key is valid.
        /// </summary>
        public bool IsValid { get; private set; }

        #endregion Properties
    }
}
