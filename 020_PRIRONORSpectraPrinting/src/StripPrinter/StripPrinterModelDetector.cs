using System;
using System.Linq;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    /// <summary>
    /// Asks a printer on an open serial port for its type (SICS I2) and maps the type text to the
    /// printer model. No reply, an error reply or an unknown type gives <see cref="StripPrinterModel.Unknown"/>.
    /// </summary>
    public static class StripPrinterModelDetector
    {
        /// <param name="port">The open serial port of the printer.</param>
        /// <param name="timeout">Time to wait for the reply in milliseconds.</param>
        public static StripPrinterModel DetectModel(ISerialPort port, int timeout)
        {
            using (var poller = new SerialSicsPoller { SerialPort = port })
            {
                var reply = poller.Poll(new SicsCommand("I2", string.Empty), timeout);
                if (reply == null || !string.Equals(reply.CommandName, "I2", StringComparison.Ordinal))
                {
                    return StripPrinterModel.Unknown;
                }

                var arguments = reply.ParseArgumentList();
                if (arguments.Count < 2 || arguments[0] != "A")
                {
                    return StripPrinterModel.Unknown;
                }

                return ModelOfType(string.Join(" ", arguments.Skip(1)));
            }
        }

        /// <summary>
        /// Maps a type text such as "P-58RUE" or "CLP 631" to the model it names.
        /// </summary>
        internal static StripPrinterModel ModelOfType(string typeText)
        {
            var type = new string(typeText.ToUpperInvariant().Where(char.IsLetterOrDigit).ToArray());
            foreach (StripPrinterModel model in Enum.GetValues(typeof(StripPrinterModel)))
            {
                if (model != StripPrinterModel.Unknown && type.Contains(model.ToString().ToUpperInvariant()))
                {
                    return model;
                }
            }

            return StripPrinterModel.Unknown;
        }
    }
}
