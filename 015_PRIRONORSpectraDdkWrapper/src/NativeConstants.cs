/*
 * Gathers Win32 wait results, handle and path-size values, and NDISUIO device-control and query
 * codes into named constants for native calls.
 */
using System;

namespace PRIRONOR.Spectra.DdkWrapper
{
    // Native constants
    internal static class NativeConstants
    {
        public const string DriverDllName = "Dll";
        public const int WAIT_OBJECT_0 = 0x00000000;
        public const int WAIT_TIMEOUT = 0x00000102;
        /// <summary>
        /// -1 is what a signed int holds when a wait returns 0xFFFFFFFF, so results read as int can
        /// be compared directly.
        /// </summary>
        public const int WAIT_FAILED = -1;
        public const int DEVDETAIL_EXTRA_BYTES = 200;
        public const int MAX_PATH = 260; // Standard Windows MAX_PATH

        // NDISUIO specific
        public const string NDISUIO_DEVICE_NAME = "UIO1:"; // Standard NDISUIO device name
        public const uint IOCTL_NDISUIO_QUERY_OID_VALUE = 0x120804;
        public const uint IOCTL_NDISUIO_QUERY_BINDING = 0x12080C;
        public const uint IOCTL_NDISUIO_REQUEST_NOTIFICATION = 0x12081C;
        public const uint IOCTL_NDISUIO_CANCEL_NOTIFICATION = 0x120820;
        public const uint OID_GEN_MEDIA_CONNECT_STATUS = 0x00010114;

        /// <summary>
        /// Declared static readonly rather than const because an IntPtr cannot be a compile-time
        /// constant.
        /// </summary>
        public static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        public const int TOOLHELP_MAX_PATH = 260;
        /// <summary>
        /// Kept as uint so that the all-bits-set value fits without overflow; as a Win32 wait
        /// timeout it means waiting without limit.
        /// </summary>
        public const uint Infinite = 0xFFFFFFFF;
    }
}
