using System;
using System.Collections;

namespace PRIRONOR.VALBEMEX.Licensing.lri
{
    /// <summary>
    /// This class is used to interpret a license key. The purpose of this class is to validate the key and get the values embedded within it. 
    /// </summary>
    public class LriDecoder
    {
        #region Constants and Fields

        /// <summary>
        /// The length of the key in a bit representation.
        /// </summary>
        private const int BitArrayLength = LicenseRegistrationInformationConstants.BinaryLriLength;

        /// <summary>
        /// Armed when a valid key is encountered
        /// </summary>
        private bool _validKey;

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
        /// The content of the licence key after conversion from Base32 (alphanumeric) to a bit-oriented form.
        /// </summary>
        protected BitArray BaLicenseKeyBinary = new BitArray(BitArrayLength);


        #endregion Constants and Fields

        #region Operations
        /// <summary>
        /// Validate a license key.
        /// </summary>
        /// <param name="strLicenseKey">This parameter is the string value of the license.</param>
        /// <remarks>
        /// <para>
        /// The LriDecoder class is provided so a product capable of reading a license key can do so.
        /// </para>
        /// </remarks>
        public void SetKey(string strLicenseKey)
        {
            try
            {
                // Remove separator.
                _validKey = false;
                var strLicense = strLicenseKey;
                strLicense = strLicense.Replace("-", "");
                strLicense = strLicense.Replace("\r", "");

                // Generate a bit array out of the key.
                BaLicenseKeyBinary = Base32Encoding.ConvertFromBase32ToBinary(strLicense, BitArrayLength);
                InterpretLicenseKey();
                _validKey = BaLicenseKeyBinary.Length == BitArrayLength;
            }
            catch
            {
                _validKey = false;
            }
        }

        #endregion Operations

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
        /// Gets a value indicating whether the key is valid.
        /// </summary>
        public bool IsValid
        {
            get { return _validKey; }
        }

        #endregion Properties

        /// <summary>
        /// Extracts all the value from the LRI.
        /// </summary>
        private void InterpretLicenseKey()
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
            BaProductVersion[3] = BaLicenseKeyBinary[21];
            BaProductVersion[4] = BaLicenseKeyBinary[20];

            // Product level (4 bits in range 0->15)
            // Increments when different product version provides new features that needs to be licensed separately.
            BaProductLevel[0] = BaLicenseKeyBinary[32];
            BaProductLevel[1] = BaLicenseKeyBinary[33];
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
            BaHardwareId[0] = BaLicenseKeyBinary[6];
            BaHardwareId[1] = BaLicenseKeyBinary[9];
            BaHardwareId[2] = BaLicenseKeyBinary[14];
            BaHardwareId[3] = BaLicenseKeyBinary[16];
            BaHardwareId[4] = BaLicenseKeyBinary[19];
            BaHardwareId[5] = BaLicenseKeyBinary[25];
            BaHardwareId[6] = BaLicenseKeyBinary[26];
            BaHardwareId[7] = BaLicenseKeyBinary[28];
            BaHardwareId[8] = BaLicenseKeyBinary[30];
            BaHardwareId[9] = BaLicenseKeyBinary[31];
            BaHardwareId[10] = BaLicenseKeyBinary[37];
            BaHardwareId[11] = BaLicenseKeyBinary[38];
            BaHardwareId[12] = BaLicenseKeyBinary[0];
            BaHardwareId[13] = BaLicenseKeyBinary[2];
            BaHardwareId[14] = BaLicenseKeyBinary[13];
            BaHardwareId[15] = BaLicenseKeyBinary[7];
            BaHardwareId[16] = BaLicenseKeyBinary[10];
            BaHardwareId[17] = BaLicenseKeyBinary[17];
            BaHardwareId[18] = BaLicenseKeyBinary[18];
            BaHardwareId[19] = BaLicenseKeyBinary[39];
        }
    }
}
