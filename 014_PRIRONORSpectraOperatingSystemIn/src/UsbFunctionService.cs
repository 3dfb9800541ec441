namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Text;
    using PRIRONOR.Spectra.DdkWrapper;

    /// <summary>Provides USB Client Functionality.</summary>
    internal class UsbFunctionService : IUsbFunctionService
    {
        /// <summary>Text string is terminated with a zero character.</summary>
        private readonly byte[] zeroTerminator = Encoding.ASCII.GetBytes("\0");

        #region Constructors

        /// <summary>Initializes a new instance of the UsbFunctionService class.</summary>
        public UsbFunctionService()
        {
        }

        #endregion

        #region IUsbFunctionService Members

        /// <summary>Gets a value indicating whether keyboard is connected.</summary>
        /// <value>True if keyboard is connected. False if is is not.</value>
        public bool IsKeyboardConnected
        {
            get
            {
                // The native result is ignored, so a failed query reports the keyboard as not
                // connected.
                bool keyboardConnected = false;
                NativeMethods.OssUsbFnKeyboardIsConnected(ref keyboardConnected);
                return keyboardConnected;
            }
        }

        // <summary>
        // Writes ASCII text to the USB host using the keyboard end-point on USB.
        // Sends the text as keystrokes and ends the text with the ASCII null (0x00) character.
        // The maximum size allowed for the string plus its ASCII null (0x00) terminator is 250 bytes.
        // Text strings longer than 250 bytes are just not sent.
        // </summary>
        // <param name="text">The text to send.</param>
        // <returns>True if text has been sent, false if not (wrong USB state or string too long).</returns>
        public bool WriteText(string text)
        {
            //replace escapes first
            string mod = text.Replace("\\r", "\r");
            // Escape sequences typed as text, such as backslash-n, become real control characters
            // before encoding.
            mod = mod.Replace("\\n", "\n");
            mod = mod.Replace("\\t", "\t");

            //form a zero terminated byte array
            byte[] asciiData = Encoding.ASCII.GetBytes(mod);
            // The terminator is counted in the limit, so at most 249 text bytes can be sent.
            asciiData = asciiData.Concat(zeroTerminator).ToArray();

            // Null text throws on the first Replace; an empty string sends only the terminator.
            bool success = false; 

            // Limit the data to be sent by the buffer size pre-defined in Oss.
            const int maxDataSize = 250; // Maximum buffer capacity for text to send including ASCII null (0x00) terminator.
            // A string that is too long is dropped whole rather than cut short, and the call
            // returns false.
            if (asciiData.Length <= maxDataSize)
            {
                success = NativeMethods.OssUsbFnWriteString(asciiData, asciiData.Length);
            }

            return success;
        }

        #endregion

        #region IDisposable Members

        [SuppressMessage("Microsoft.Usage", "CA1816:CallGCSuppressFinalizeCorrectly")]
        public void Dispose()
        {
        }

        #endregion
    }
}
