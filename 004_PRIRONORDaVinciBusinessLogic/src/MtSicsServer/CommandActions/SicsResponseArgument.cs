/*
 * Builds the text that follows the command name in SICS replies: single-letter status codes,
 * weight arguments, and quoted string or error arguments. The net and full weight-sample
 * formatters check for a null sample and for over- or underload before formatting. Weight
 * arguments are written as a stability marker, the value right-aligned in ten characters, and a
 * unit text from WeightUnitStringMapper that uses the custom unit definition when one is given.
 * The string and error builders quote their text and escape embedded double quotes, and error
 * messages are cut to at most 128 characters. All formatting except CreateForDate passes the
 * invariant culture, so the output does not depend on the device locale.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public static class SicsResponseArgument
    {
        /// <summary>
        /// Status codes placed first in a reply; the error codes E, ES, ET and EL share the E
        /// prefix.
        /// </summary>
        public const string Accepted = "A";
        public const string IntermediateResponse = "B";
        public const string CommandNotExecuted = "I";
        public const string ParameterNotAccepted = "L";
        public const string Overload = "+";
        public const string Underload = "-";
        public const string CommandSpecificError = "E";
        public const string SyntaxError = "ES";
        public const string TransmissionError = "ET";
        public const string LogicalError = "EL";
        public const string DynamicWeight = "*";

        // Names some actions use for the codes above.
        public const string Ignored = CommandNotExecuted;
        /// <summary>
        /// Busy and Ignored both produce I, so a client cannot tell them apart in the reply.
        /// </summary>
        public const string Busy = CommandNotExecuted;
        public const string Processed = Accepted;
        public const string InvalidCommand = ParameterNotAccepted;

        public static string CreateForTareValue(string status, TareWeight tareValue)
        {
            if (tareValue != null)
            {
                // status is checked only when a tare exists, so a null status with a null tare
                // still returns I.
                ParameterHelper.ThrowIfNull(status, "status");
                return String.Format(CultureInfo.InvariantCulture, "{0} {1} {2}", status, tareValue.Value.PadLeft(10), WeightUnitStringMapper.GetAsciiStringValue(tareValue.Unit));
            }
            else
                return CommandNotExecuted;
        }


    #region Weighing data argument

        /// <summary>
        /// Delegates with no custom unit definition, so the plain unit mapping is used.
        /// </summary>
        public static string CreateForNetWeightSample(NetWeightSample weight)
        {
            return CreateForNetWeightSample(weight, null);
        }

        public static string CreateForNetWeightSample(NetWeightSample weight, CustomUnitDefinition customUnitDefinition)
        {
            if (weight == null)
            {
                return CommandNotExecuted;
            }

            // Over-range and over-error both map to the bare overload code +, with no value or
            // unit.
            if (weight.NetValue.Status == WeightStatus.OverRange || weight.NetValue.Status == WeightStatus.OverError)
            {
                return "+"; // Overload;
            }

            if (weight.NetValue.Status == WeightStatus.UnderRange || weight.NetValue.Status == WeightStatus.UnderError)
            {
                return "-"; // Underload;
            }

            if (weight.NetValue.Status == WeightStatus.Overcap || weight.NetValue.Status == WeightStatus.Undercap)
            {
                string unit;
                if (customUnitDefinition == null)
                {
                    unit = WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit);
                }
                else
                {
                    unit = WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit, customUnitDefinition);
                }
                return string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2}", weight.Properties.Stable ? "S" : "D", weight.NetValue.Value, unit);
            }

            return CommandNotExecuted;
        }

        /// <summary>
        /// This overload and the next one both assume ResultState.Valid.
        /// </summary>
        public static string CreateForFullWeightSample(FullWeightSample weight)
        {
            return CreateForFullWeightSample(weight, null, ResultState.Valid);
        }

        public static string CreateForFullWeightSample(FullWeightSample weight, CustomUnitDefinition customUnitDefinition)
        {
            return CreateForFullWeightSample(weight, customUnitDefinition, ResultState.Valid);
        }

        /// <summary>
        /// Checks run in this order: null sample, overload, underload, then result state. An
        /// overloaded sample therefore still answers + even while invalidation is in progress.
        /// </summary>
        public static string CreateForFullWeightSample(FullWeightSample weight, CustomUnitDefinition customUnitDefinition, ResultState state)
        {
            if (weight == null)
            {
                return CommandNotExecuted;
            }

            if (weight.NetValue.Status == WeightStatus.OverRange || weight.NetValue.Status == WeightStatus.OverError)
            {
                return "+"; // Overload;
            }

            if (weight.NetValue.Status == WeightStatus.UnderRange || weight.NetValue.Status == WeightStatus.UnderError)
            {
                return "-"; // Underload;
            }

            if (state == ResultState.InvalidationInProgress)
            {
                return CommandNotExecuted;
            }
            else if (weight.NetValue.Status != WeightStatus.Overcap && weight.NetValue.Status != WeightStatus.Undercap)
            {
                return CommandNotExecuted;
            }

            string unit;
            if (customUnitDefinition == null)
            {
                unit = WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit);
            }
            else
            {
                unit = WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit, customUnitDefinition);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2}", weight.Properties.Stable ? "S" : "D", weight.NetValue.Value, unit);
        }

        public static string CreateForWeighingResult(IWeighingResult weighingResult)
        {
            return CreateForWeighingResult(weighingResult, null);
        }

        /// <summary>
        /// Unlike the sample formatters, this method makes no status check; only the stable flag
        /// chooses S or D.
        /// </summary>
        public static string CreateForWeighingResult(IWeighingResult weighingResult, CustomUnitDefinition customUnitDefinition)
        {
            if (weighingResult == null)
            {
                return CommandNotExecuted;
            }

            string unit;
            if (customUnitDefinition == null)
            {
                unit = WeightUnitStringMapper.GetAsciiStringValue(weighingResult.WeightUnit);
            }
            else
            {
                unit = WeightUnitStringMapper.GetAsciiStringValue(weighingResult.WeightUnit, customUnitDefinition);
            }

            // The ?. operators pass nulls to WeightHelper when NetWeight is missing, so the value
            // text for that case depends on GetFormattedWeight.
            string netWeight = WeightHelper.GetFormattedWeight(weighingResult.NetWeight?.Value, weighingResult.NetWeight?.Precision);

            return string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2}", weighingResult.StableWeight ? "S" : "D", netWeight, unit);
        }

        public static string CreateDynamicResultArgumentForFullWeightSample(FullWeightSample weight)
        {
            if (weight == null)
            {
                return CommandNotExecuted;
            }

            // The * marker replaces S or D, and NetValue.Status is not checked here. Over- or
            // underloaded samples therefore still print a value, and the unit ignores any custom
            // unit definition.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2}", "*", weight.NetValue.Value, WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit));
        }

        public static string CreateDynamicResultArgumentForWeighingResult(IWeighingResult weighingResult)
        {
            if (weighingResult == null)
            {
                return CommandNotExecuted;
            }

            string netWeight = WeightHelper.GetFormattedWeight(weighingResult.NetWeight?.Value, weighingResult.NetWeight?.Precision);
            // Same layout as CreateForWeighingResult, with the DynamicWeight marker and no custom
            // unit option.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2}", DynamicWeight, netWeight, WeightUnitStringMapper.GetAsciiStringValue(weighingResult.WeightUnit));
        }

    #endregion 

    #region Extended response argument

        public static string CreateForBoolValue(bool value)
        {
            // For example, true gives A 1 and false gives A 0, the same texts TryGetBoolArgument
            // accepts.
            return string.Format(CultureInfo.InvariantCulture, "{0} {1}", Accepted, value ? "1" : "0");
        }

        public static string CreateForDate(DateTime date)
        {
            // Day and month are zero-padded to two digits; for example, day 5 and month 3 give A
            // 05 03 followed by the year.
            return StringHelper.Format("A {0:00} {1:00} {2}", date.Day, date.Month, date.Year);
        }

        public static string CreateForString(string text)
        {
            if (text == null)
            {
                text = string.Empty;
            }

            // A null text becomes an empty quoted string, and embedded quotes become
            // backslash-quote; for example, a"b is written as "a\"b".
            return string.Format(CultureInfo.InvariantCulture, "\"{0}\"", text.Replace("\"", "\\\""));
        }

        /// <summary>
        /// The result is A followed by each text quoted and separated by spaces; with no texts the
        /// result is just A.
        /// </summary>
        public static string CreateForStrings(params string[] texts)
        {
            StringBuilder response = new StringBuilder();
            response.Append(Accepted);
            foreach (string text in texts)
            {
                response.AppendFormat(CultureInfo.InvariantCulture, " {0}", CreateForString(text));
            }
            return response.ToString();
        }

        public static string CreateCommandSpecificError(string errorMessage, params object[] args)
        {
            ParameterHelper.ThrowIfNull(errorMessage, "errorMessage");

            // Formatting runs only when arguments are given, so a message with literal braces and
            // no args is sent as written.
            if (((args != null) && (args.Length > 0)))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, errorMessage, args);
            }

            // A message longer than 128 characters keeps its first 125 characters and gets ...
            // appended, so a 200-character message becomes exactly 128 characters.
            if (errorMessage.Length > 128)
            {
                errorMessage = errorMessage.Substring(0, 125) + "...";
            }

            return string.Format(CultureInfo.InvariantCulture, "{0} \"{1}\"", CommandSpecificError, errorMessage.Replace("\"", "\\\""));
        }

        public static string CreateCommandSpecificError(Enum errorCode, string errorMessage, params object[] args)
        {
            // The enum value is converted to a byte; Convert.ToByte throws OverflowException for
            // values outside 0 to 255.
            return CreateCommandSpecificError(Convert.ToByte(errorCode, CultureInfo.InvariantCulture), errorMessage, args);
        }

        /// <summary>
        /// Creates a command-specific error. Formatting of <paramref name="errorMessage"/> is done by calling <see cref="string.Format(IFormatProvider, string, object[])"/> on it.
        /// </summary>
        public static string CreateCommandSpecificError(byte errorCode, string errorMessage, params object[] args)
        {
            ParameterHelper.ThrowIfNull(errorMessage, "errorMessage");

            // The same formatting and truncation rules as the code-less overload apply before the
            // code is added.
            if (((args != null) && (args.Length > 0)))
            {
                errorMessage = string.Format(CultureInfo.InvariantCulture, errorMessage, args);
            }

            if (errorMessage.Length > 128)
            {
                errorMessage = errorMessage.Substring(0, 125) + "...";
            }

            StringBuilder response = new StringBuilder();
            response.Append(CommandSpecificError);
            // The code is written as a decimal number between E and the quoted message; for
            // example, code 3 with text Busy gives E 3 "Busy".
            response.AppendFormat(CultureInfo.InvariantCulture, " {0}", errorCode);
            response.AppendFormat(CultureInfo.InvariantCulture, " \"{0}\"", errorMessage.Replace("\"", "\\\""));
            return response.ToString();
        }

    #endregion
    }
}
