/*
 * Maps each XM0057Error value to a fixed English text describing an RFID tag reader problem, and
 * throws NotSupportedException for any other value.
 */
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal static class XM0057ErrorConverter
    {
        public static string ToDescription(this XM0057Error xm0057Error)
        {
            switch (xm0057Error)
            {
                case XM0057Error.NoTagAttached:
                    return "No RFID tag attached";

                case XM0057Error.ReaderBusy:
                    return "RFID reader is busy";

                case XM0057Error.ErrorReadingTag:
                    return "Error reading RFID tag";

                default:
                    // The message is formatted with the invariant culture, so it reads the same
                    // whatever the machine's locale.
                    var errorMessage = String.Format(CultureInfo.InvariantCulture,
                                                     "XM0057 error {0} is not supported.", xm0057Error);
                    throw new NotSupportedException(errorMessage);
            }
        }
    }
}
