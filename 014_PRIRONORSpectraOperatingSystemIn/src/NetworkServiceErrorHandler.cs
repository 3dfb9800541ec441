namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Globalization;
    using System.IO;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;

    ///<summary> Service to handle errors.</summary>    
    internal static class NetworkServiceErrorHandler
    {
        ///<summary> Maps an operating system error code to .NET exceptions</summary>
        ///<param name="errorCode">Operating system error</param>
        ///<param name="path">Path of the network share to be accessed</param>
        ///<param name="userName">Presented username for the access</param>
        ///<returns> .NET exception</returns>
        public static Exception MapToException(uint errorCode, string path, string userName)
        {
            // Every code returns a new exception and none is thrown here; the caller decides
            // whether to throw it.
            switch (errorCode)
            {
                // Error 53 maps to the same exception as a bad share name, so both cases come out
                // as a missing file.
                case 53:
                case Win32ErrorCodes.ErrorBadNetName:
                    {
                        return new FileNotFoundException(GenerateExceptionMessage(path, userName, errorCode));
                    }
                // A denied access and a wrong password both become UnauthorizedAccessException, so
                // callers cannot tell them apart by type.
                case Win32ErrorCodes.ErrorAccessDenied:
                case Win32ErrorCodes.ErrorInvalidPassword:
                    {
                        return new UnauthorizedAccessException(GenerateExceptionMessage(path, userName, errorCode));
                    }
                // Any other code, including zero, becomes a SpectraCommunicationException that
                // carries the raw code in its message.
                default:
                    {
                        return new SpectraCommunicationException(GenerateExceptionMessage(path, userName, errorCode));
                    }
            }
        }

        // generates the standard error message
        private static string GenerateExceptionMessage(string networkSharePath, string userName, uint errorCode)
        {
            // InvariantCulture keeps the number format fixed, so error 67 always reads "Windows
            // error 67" whatever the device locale.
            return string.Format(CultureInfo.InvariantCulture, "Windows error {0} occured while accessing {1} with user {2}.", errorCode, networkSharePath, userName);
        }
    }
}
