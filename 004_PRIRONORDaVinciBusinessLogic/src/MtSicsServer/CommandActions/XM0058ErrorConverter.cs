/*
 * Builds the XM0058 error responses: CreateErrorResponseArguments pairs an XM0058Error with its
 * English text from ToDescription and hands both to
 * SicsResponseArgument.CreateCommandSpecificError. Both methods are extension methods, so callers
 * can write error.CreateErrorResponseArguments().
 */
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal static class XM0058ErrorConverter
    {
        public static string CreateErrorResponseArguments(this XM0058Error error)
        {
            var errorDescription = error.ToDescription();
            return SicsResponseArgument.CreateCommandSpecificError(error, errorDescription);
        }

        public static string ToDescription(this XM0058Error error)
        {
            switch (error)
            {
                case XM0058Error.DosingLiftInitializationError:
                    return "Dosing lift initialization error";

                case XM0058Error.MotorTemperatureOrCurrentFault:
                    return "Motor temperature or current fault";

                case XM0058Error.PositionNotReached:
                    return "Position not reached";

                case XM0058Error.DosingLiftBlocked:
                    return "Dosing lift blocked";

                case XM0058Error.DosingLiftOverload:
                    return "Dosing lift overload";

                case XM0058Error.NoVialDetected:
                    return "No vial detected";

                // A value with no listed description throws NotSupportedException, so
                // CreateErrorResponseArguments throws for it as well instead of returning a
                // response.
                default:
                    var errorMessage = String.Format(CultureInfo.InvariantCulture,
                                                     "XM0058 error {0} is not supported.", error);
                    throw new NotSupportedException(errorMessage);
            }
        }
    }
}
