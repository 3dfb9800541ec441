using System;
using PRIRONOR.VALBEMEX.Licensing.lri.Properties;

namespace PRIRONOR.VALBEMEX.Licensing.lri
{

    /// <summary>
    /// The <b>LriGenerator</b> class builds License Registration Information keys.
    /// </summary>
	/// <example>
    /// The example illustrates a typical license generation process, this with all bits provided.
    /// <code>
    /// LriGenerator licenses = new LriGenerator();  
    /// licenses.SetHardwareId (this.txtHdId.Text);
    /// licenses.SetProductEdition(0x0F);
    /// licenses.SetProductVersion(0x0F);
    /// licenses.SetProductLevel(0x07);
    /// licenses.SetProductId(0x20);
    /// this.txtLri.Text = licenses.GenerateLri();
    /// </code>
    /// </example>
    public class LriGenerator : LriDecoder
    {
        /// <summary>
        /// Generates the LRI (License Registration Information) based on the data provided.
        /// </summary>
        /// <returns>
        /// A string containing the LRI in a formatted way.
        /// </returns>
        /// <example>
        /// This example illustrates a typical license generation sequence.
        /// <code>
        /// LriGenerator licenses = new LriGenerator();  
        /// licenses.SetHardwareId (this.txtHdId.Text);
        /// licenses.SetProductEdition(0x0F);
        /// licenses.SetProductVersion(0x0F);
        /// licenses.SetProductLevel(0x07);
        /// licenses.SetProductId(0x20);
        /// this.txtLri.Text = licenses.GenerateLri();
        /// </code>
        /// </example>
        /// <remarks>
        /// The recommended method to inspect the LRI is to use the <see cref="LriDecoder"/> class.
        /// </remarks>
        public string GenerateLri()
        {
            GenerateLicensekey();
            string strReturn = Base32Encoding.ConvertBitArrayToBase32(BaLicenseKeyBinary);

            // Append the separator.
            strReturn = strReturn.Substring(0, 4) + "-" + strReturn.Substring(4, 4);
            return strReturn;
        }

        /// <summary>
        /// Defines the product edition associated with the LRI.
        /// </summary>
        /// <param name="value">An integer value (0 to 31)</param>
        /// <example>All examples from <see cref="LriGenerator"/></example>
        public void SetProductEdition(int value)
        {
            BaProductEdition = value.IntToBitArray(LicenseRegistrationInformationConstants.ProductEditionLength);
        }
		
		/// <summary>
        /// Defines the product version associated with the Lri.
        /// </summary>
        /// <param name="value">An integer value (0 to 31)</param>
        /// <example>All examples from <see cref="LriGenerator"/></example>
        public void SetProductVersion(int value)
        {
            BaProductVersion = value.IntToBitArray(LicenseRegistrationInformationConstants.ProductVersionLength);
        }

        /// <summary>
        /// Defines the product level associated with the Lri.
        /// </summary>
        /// <param name="value">An integer value (0 to 15)</param>
        /// <example>All examples from <see cref="LriGenerator"/></example>
        /// <exception cref="ArgumentOutOfRangeException">value parameter exceeds bounderies</exception>
        public void SetProductLevel(int value)
        {
            BaProductLevel = value.IntToBitArray(LicenseRegistrationInformationConstants.ProductLevelLength);
        }

        /// <summary>
        /// Defines the product Id associated with the Lri.
        /// </summary>
        /// <param name="value">An integer value (0 to 63)</param>
        /// <example>All examples from <see cref="LriGenerator"/></example>
        /// <exception cref="ArgumentOutOfRangeException">value parameter exceeds bounderies</exception>
        public void SetProductId(int value)
        {
            BaProductId = value.IntToBitArray(LicenseRegistrationInformationConstants.ProductIdLength);
        }
		
		/// <summary>
        /// Defines the destination hardware ID.
        /// </summary>
        /// <param name="value">The 20 bit hardware code encoded in base 32 (4 characters).</param>
        /// <example>All examples from <see cref="LriGenerator"/></example>
        /// <exception cref="ArgumentOutOfRangeException">Invalid hardware ID</exception>
        public void SetHardwareId(string value)
        {
            // Convert the base 32 hardware ID to its binary representation.
            try
            {
                BaHardwareId = Base32Encoding.ConvertFromBase32ToBinary(value, LicenseRegistrationInformationConstants.HardwareIdLength);
            }
            catch (ArgumentOutOfRangeException)
            {
                // Convert the general exception to a more user-friendly information (extra information on hardware ID)
                throw new ArgumentOutOfRangeException("value", Resources.InvalidHardwareId);
            }
        }

        /// <summary>
        /// Used to generate the license key.
        /// </summary>
        private void GenerateLicensekey()
        {
            BaLicenseKeyBinary[1] = BaProductEdition[0];
            BaLicenseKeyBinary[3] = BaProductEdition[1];
            BaLicenseKeyBinary[4] = BaProductEdition[2];
            BaLicenseKeyBinary[11] = BaProductEdition[3];
            BaLicenseKeyBinary[12] = BaProductEdition[4];

            BaLicenseKeyBinary[29] = BaProductVersion[0];
            BaLicenseKeyBinary[27] = BaProductVersion[1];
            BaLicenseKeyBinary[22] = BaProductVersion[2];
            BaLicenseKeyBinary[21] = BaProductVersion[3];
            BaLicenseKeyBinary[20] = BaProductVersion[4];

            BaLicenseKeyBinary[32] = BaProductLevel[0];
            BaLicenseKeyBinary[33] = BaProductLevel[1];
            BaLicenseKeyBinary[34] = BaProductLevel[2];
            BaLicenseKeyBinary[36] = BaProductLevel[3];

            BaLicenseKeyBinary[5] = BaProductId[0];
            BaLicenseKeyBinary[8] = BaProductId[1];
            BaLicenseKeyBinary[15] = BaProductId[2];
            BaLicenseKeyBinary[23] = BaProductId[3];
            BaLicenseKeyBinary[24] = BaProductId[4];
            BaLicenseKeyBinary[35] = BaProductId[5];

            BaLicenseKeyBinary[6] = BaHardwareId[0];
            BaLicenseKeyBinary[9] = BaHardwareId[1];
            BaLicenseKeyBinary[14] = BaHardwareId[2];
            BaLicenseKeyBinary[16] = BaHardwareId[3];
            BaLicenseKeyBinary[19] = BaHardwareId[4];
            BaLicenseKeyBinary[25] = BaHardwareId[5];
            BaLicenseKeyBinary[26] = BaHardwareId[6];
            BaLicenseKeyBinary[28] = BaHardwareId[7];
            BaLicenseKeyBinary[30] = BaHardwareId[8];
            BaLicenseKeyBinary[31] = BaHardwareId[9];
            BaLicenseKeyBinary[37] = BaHardwareId[10];
            BaLicenseKeyBinary[38] = BaHardwareId[11];
            BaLicenseKeyBinary[0] = BaHardwareId[12];
            BaLicenseKeyBinary[2] = BaHardwareId[13];
            BaLicenseKeyBinary[13] = BaHardwareId[14];
            BaLicenseKeyBinary[7] = BaHardwareId[15];
            BaLicenseKeyBinary[10] = BaHardwareId[16];
            BaLicenseKeyBinary[17] = BaHardwareId[17];
            BaLicenseKeyBinary[18] = BaHardwareId[18];
            BaLicenseKeyBinary[39] = BaHardwareId[19];
        }
    }
}
