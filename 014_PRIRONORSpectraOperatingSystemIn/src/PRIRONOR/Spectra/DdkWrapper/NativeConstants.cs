/*
 * Collects the values handed to or compared against native calls: wait results, path lengths, a
 * device name, control codes and an invalid-handle sentinel, shared as constants across the
 * wrapper.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.DdkWrapper
{
    [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1310:FieldNamesMustNotContainUnderscore", Justification = "Reviewed. Suppression is OK here.")]
    internal static partial class NativeConstants
    {
        public const String DriverDllName = "Dll";
        public const int WAIT_OBJECT_0 = 0;
        public const int WAIT_TIMEOUT = 258;
        /// <summary>
        /// Negative because an unsigned all-ones wait result reads as -1 once held in a signed int.
        /// </summary>
        public const int WAIT_FAILED = -1;
        public const int DEVDETAIL_EXTRA_BYTES = 200;
        public const int MAX_PATH = 260;
        public const String NDISUIO_DEVICE_NAME = "UIO1:";
        public const UInt32 IOCTL_NDISUIO_QUERY_OID_VALUE = 0x120804;
        public const UInt32 IOCTL_NDISUIO_QUERY_BINDING = 0x12080C;
        public const UInt32 IOCTL_NDISUIO_REQUEST_NOTIFICATION = 0x12081C;
        public const UInt32 IOCTL_NDISUIO_CANCEL_NOTIFICATION = 0x120820;
        public const UInt32 OID_GEN_MEDIA_CONNECT_STATUS = 0x00010114;
        public const int TOOLHELP_MAX_PATH = 260;
        public const UInt32 Infinite = UInt32.MaxValue;
        /// <summary>
        /// Readonly rather than const, since IntPtr values cannot be compile-time constants.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = (IntPtr)(-1);
    }
}
