namespace PRIRONOR.VALBEMEX.Licensing.lri
{
    /// <summary>
    /// This class contains the constant used to build and interpret licence information.
    /// </summary>
    internal static class LicenseRegistrationInformationConstants
    {
        // Length for the binary content of a license key.
        internal const int CrcCalculationLength = 62; //10+30+4+16+2
        internal const int ProductEditionLength = 5;
        internal const int ProductVersionLength = 5;
        internal const int ProductLevelLength = 4;
        internal const int ProductIdLength = 6;
        internal const int HardwareIdLength = 20;
        internal const int GeneratedDateLength = 11;
        internal const int KeyVersionLength = 3;
        internal const int CrcLength = 12;
        internal const int ValidityLength = 9;
        internal const int BinaryLriLength = ProductEditionLength + ProductVersionLength + ProductLevelLength + ProductIdLength + HardwareIdLength;
        internal const int BinarySacLength = BinaryLriLength + GeneratedDateLength + KeyVersionLength + CrcLength + ValidityLength;
    }
}
