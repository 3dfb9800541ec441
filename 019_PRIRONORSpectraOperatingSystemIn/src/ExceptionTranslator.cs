/*
 * Turns nonzero native result codes into a Win32Exception whose message shows the code both in
 * decimal and as eight hex digits, while zero returns without effect; the last-error overload
 * reads the code from interop and passes it to the int overload.
 */
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    internal static class ExceptionTranslator
    {
        internal static void ThrowFrom(MMRESULT errorCode)
        {
            if (errorCode != 0)
            {
                string message = "Win32Exception, ErrorCode " + errorCode + " (0x" + ((uint)errorCode).ToString("X8", CultureInfo.InvariantCulture) + ")";
                throw new Win32Exception((int)errorCode, message);
            }
        }

        public static void ThrowFromLastWin32Error()
        {
            // Must run directly after the native call that failed, since any later interop call
            // can overwrite the stored last-error value before it is read here.
            int errorCode = Marshal.GetLastWin32Error();
            ThrowFrom(errorCode);
        }

        public static void ThrowFrom(int errorCode)
        {
            if (errorCode != 0x00)
            {
                string message = "Win32Exception, ErrorCode " + errorCode + " (0x" + errorCode.ToString("X8", CultureInfo.InvariantCulture) + ")";
                throw new Win32Exception(errorCode, message);
            }
        }
    }
}
