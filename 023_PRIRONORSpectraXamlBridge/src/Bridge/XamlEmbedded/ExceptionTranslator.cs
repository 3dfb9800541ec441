using System;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// This class translates native Win32 API exceptions into
    /// proper .NET expceptions.
    /// </summary>
    internal static class ExceptionTranslator
    {
        /// <summary>
        /// Creates a Win32Exception from the specified Win32 error code.
        /// </summary>
        /// <param name="errorCode">A Win32 error code to handle.</param>
        /// <returns>A .NET exception object.</returns>
        public static Win32Exception FromWin32Error(int errorCode)
        {
            // Error code 0 means success and gives null, so callers must check for null before
            // throwing.
            return (errorCode != 0) ? new Win32Exception(errorCode) : null;
        }

        /// <summary>
        /// Creates a Win32Exception from the current thread's last-error code.
        /// </summary>
        /// <returns>A .NET exception object.</returns>
        public static Win32Exception FromLastWin32Error()
        {
            // Only meaningful right after a P/Invoke declared with SetLastError; any intervening
            // call can overwrite the value.
            int lastWin32Error = Marshal.GetLastWin32Error();
            return FromWin32Error(lastWin32Error);
        }

        /// <summary>
        /// Creates a Win32Exception from an HResult.
        /// </summary>
        /// <param name="result">An HResult to handle.</param>
        /// <returns>A .NET exception object.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", MessageId = "MT.Spectra.XamlBridge.Bridge.XamlEmbedded.NativeMethods.XamlBridgeGetError(System.Int32,System.Text.StringBuilder,System.Text.StringBuilder)")]
        public static Win32Exception FromHResult(int result)
        {
            // Capacities of 256 and 2048 characters are the buffer sizes the native call can fill;
            // longer text is limited by the native side.
            StringBuilder symbol = new StringBuilder(256);
            StringBuilder description = new StringBuilder(2048);

            // The return value is ignored; empty buffers are replaced with placeholders below.
            NativeMethods.XamlBridgeGetError(result, symbol, description);
            if(symbol.Length == 0)
            {
                symbol.Append("UNKNOWN");
            }
            if(description.Length == 0)
            {
                description.Append("Unknown error");
            }

            // An HResult of 0 gives null even though the native lookup has already run.
            return result != 0 ? new Win32Exception(result, string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", symbol, description)) : null;
        }

        /// <summary>
        /// Throws an InvalidOperationException if the specified result code
        /// indicates an error.
        /// </summary>
        /// <param name="result">A failure result code.</param>
        /// <param name="message">A messag that will be added to the exception.</param>
        public static void ThrowInvalidOperationFromHResult(int result, string message)
        {
            // Any nonzero value counts as failure, including positive success codes other than
            // S_OK.
            if(result != 0)
            {
                Win32Exception innerException = ExceptionTranslator.FromHResult(result);
                throw new InvalidOperationException(message, innerException);
            }
        }
    }
}
