/*
 * Names a fixed set of native error codes and formats any code for logs as decimal, name and hex.
 * The static constructor fills a table keyed by the unsigned code before ToString can first run,
 * and codes missing from the table read "Unknown Error".
 */
using System.Collections.Generic;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal static class NativeErrorCode
    {
        #region Static members

        public const int Success = 0x00000000;
        public const int AccessDenied = 0x00000005;
        public const int InvalidHandle = 0x00000006;
        public const int NotEnoughMemory = 0x00000008;
        public const int OutOfMemory = 0x0000000E;
        public const int NoMoreFiles = 0x00000012;
        public const int GenFailure = 0x0000001F;
        public const int NotSupported = 0x00000032;
        public const int InvalidParameter = 0x00000057;
        public const int OpenFailed = 0x0000006E;
        public const int InsufficientBuffer = 0x0000007A;
        public const int AlreadyExists = 0x000000B7;
        public const int PipeNotConnected = 0x000000E9;
        public const int WaitTimeout = 0x00000102;
        public const int NoMoreItems = 0x00000103;
        public const int OperationInProgress = 0x00000149;
        public const int ServiceNotActive = 0x0000041E;
        public const int NotAuthenticated = 0x000004DC;
        public const int Timeout = 0x000005B4;
        public const int NotFound = 0x00000490;
        public const int NoMatch = 0x00000491;
        public const int BadProfile = 0x000004B6;
        public const int RemoteSessionLimitExceeded = 0x000004C4;
        public const int InternalError = 0x00000547;
        public const int NoUserSessionKey = 0x0000055A;
        public const int DeviceInUse = 0x00000964;
        public const int InvalidState = 0x000013AF;
        /// <summary>
        /// The sum, 2150899714, is above int.MaxValue, so this constant is uint. An int error with
        /// the same bits is negative and reaches it through the unchecked cast in ToString.
        /// </summary>
        public const uint NdisDot11PowerStateInvalid = 2150899712 + 2;

        #endregion

        /// <summary>
        /// Keyed by uint so the int constants, which are non-negative and convert implicitly, share
        /// one table with the uint constant.
        /// </summary>
        private static Dictionary<uint, string> nativeErrorCodeText;

        public static string ToString(int errorCode)
        {
            string output = "Unknown Error";
            // The unchecked cast keeps the bits: for example -2144067582 becomes 2150899714, which
            // matches the NDIS entry.
            uint error = unchecked((uint)errorCode);
            if (nativeErrorCodeText.ContainsKey(error))
                output = nativeErrorCodeText[error];

            // Both {0} and {0:X} use errorCode: 5 gives "5: AccessDenied (0x5)", and a negative
            // int prints as eight hex digits of its two's-complement bits.
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} (0x{0:X})", errorCode, output);
        }

        /// <summary>
        /// Runs once, before the first use of the table. Dictionary.Add throws on a duplicate key,
        /// so adding a constant that equals an existing one makes type initialization fail.
        /// </summary>
        static NativeErrorCode()
        {
            var dict = new Dictionary<uint, string>();
            dict.Add(Success, "Success");
            dict.Add(AccessDenied, "AccessDenied");
            dict.Add(InvalidHandle, "InvalidHandle");
            dict.Add(NotEnoughMemory, "NotEnoughMemory");
            dict.Add(OutOfMemory, "OutOfMemory");
            dict.Add(NoMoreFiles, "NoMoreFiles");
            dict.Add(GenFailure, "GenFailure");
            dict.Add(NotSupported, "NotSupported");
            dict.Add(InvalidParameter, "InvalidParameter");
            dict.Add(OpenFailed, "OpenFailed");
            dict.Add(InsufficientBuffer, "InsufficientBuffer");
            dict.Add(AlreadyExists, "AlreadyExists");
            dict.Add(PipeNotConnected, "PipeNotConnected");
            dict.Add(WaitTimeout, "WaitTimeout");
            dict.Add(NoMoreItems, "NoMoreItems");
            dict.Add(OperationInProgress, "OperationInProgress");
            dict.Add(ServiceNotActive, "ServiceNotActive");
            dict.Add(NotAuthenticated, "NotAuthenticated");
            dict.Add(Timeout, "Timeout");
            dict.Add(NotFound, "NotFound");
            dict.Add(NoMatch, "NoMatch");
            dict.Add(BadProfile, "BadProfile");
            dict.Add(RemoteSessionLimitExceeded, "RemoteSessionLimitExceeded");
            dict.Add(InternalError, "InternalError");
            dict.Add(NoUserSessionKey, "NoUserSessionKey");
            dict.Add(DeviceInUse, "DeviceInUse");
            dict.Add(InvalidState, "InvalidState");
            dict.Add(NdisDot11PowerStateInvalid, "NdisDot11PowerStateInvalid");
            nativeErrorCodeText = dict;
        }
    }
}
