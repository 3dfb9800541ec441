/*
 * Extension methods that read one argument of a SICS command and convert it to a typed value,
 * reporting success through a bool and the result through an out parameter instead of through
 * exceptions. Each reader parses the full argument list again on every call, turns a
 * SicsCommandArgumentsException into false, rejects an index outside the list, and sets the out
 * value to a default before trying, so callers see zero, false, null or DateTime.MinValue on
 * failure. The numeric readers hand the argument text to the matching NumberHelper parser and
 * succeed only when it returns a non-null value. TryGetDate combines three integer arguments,
 * while TryGetDateArgument parses a single text argument.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public static partial class SicsCommandExtensions
    {
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "bool", Justification = "Method is for data type 'bool'")]
        public static bool TryGetBoolArgument(this SicsCommand command, int index, out bool value)
        {
            // Checked before anything else, so a null command never reaches the parse below and is
            // not reported as an ordinary false.
            ParameterHelper.ThrowIfNull(command, "command");

            // Set first so that every false return below leaves a defined value of false.
            value = false;

            IList<string> arguments;
            // Malformed argument text makes the parser throw SicsCommandArgumentsException; here
            // that becomes an ordinary false result.
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            // A negative index or one past the end falls through to false; for example, index 2 on
            // a two-argument command fails.
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // Only the exact texts 0 and 1 are accepted. 0 succeeds with value still false,
                // and any other text such as true, 2 or 01 fails.
                if (argString == "0") { return true; }
                if (argString == "1")
                {
                    value = true;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "UInt16", Justification = "Method is for data type 'UInt16'")]
        public static bool TryGetUInt16Argument(this SicsCommand command, int index, out UInt16 value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // Reset first so that every false return leaves value at 0.
            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            UInt16? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // A null result from NumberHelper is treated as failure, leaving value at 0.
                argValue = NumberHelper.ParseUShort(argString);
                if (argValue != null)
                {
                    value = (UInt16)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "Int16", Justification = "Method is for data type 'Int16'")]
        public static bool TryGetInt16Argument(this SicsCommand command, int index, out Int16 value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // Reset to 0, as in the other numeric readers, so failure never leaves stale data in
            // the caller's variable.
            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            Int16? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The text is converted by NumberHelper.ParseShort; a null result means failure.
                argValue = NumberHelper.ParseShort(argString);
                if (argValue != null)
                {
                    value = (Int16)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Method is for data type 'int'")]
        public static bool TryGetIntArgument(this SicsCommand command, int index, out int value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // Reset to 0 so callers that ignore the return value still get a defined number.
            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            int? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The int reader is also used three times by TryGetDate, once each for day, month
                // and year.
                argValue = NumberHelper.ParseInt(argString);
                if (argValue != null)
                {
                    value = (int)argValue;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Tries to get the value for an argument of type Byte.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "UInt32", Justification = "Method is for data type 'UInt32'")]
        public static bool TryGetByteArgument(this SicsCommand command, int index, out byte value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            byte? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The text is converted by NumberHelper.ParseByte, and only a non-null result is
                // copied into value.
                argValue = NumberHelper.ParseByte(argString);
                if (argValue != null)
                {
                    value = (byte)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "UInt32", Justification = "Method is for data type 'UInt32'")]
        public static bool TryGetUInt32Argument(this SicsCommand command, int index, out UInt32 value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            UInt32? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The argument must convert through NumberHelper.ParseUInt; a null result returns
                // false with value 0.
                argValue = NumberHelper.ParseUInt(argString);
                if (argValue != null)
                {
                    value = (UInt32)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "long", Justification = "Method is for data type 'long'")]
        public static bool TryGetLongArgument(this SicsCommand command, int index, out long value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            long? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The conversion goes through NumberHelper.ParseLong, and a null result gives
                // false.
                argValue = NumberHelper.ParseLong(argString);
                if (argValue != null)
                {
                    value = (long)argValue;
                    return true;
                }
            }

            return false;
        }

        public static bool TryGetUInt64Argument(this SicsCommand command, int index, out ulong value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            ulong? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The text is converted with NumberHelper.ParseULong; the cast below runs only
                // after the null check.
                argValue = NumberHelper.ParseULong(argString);
                if (argValue != null)
                {
                    value = (ulong)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "float", Justification = "Method is for data type 'float'")]
        public static bool TryGetFloatArgument(this SicsCommand command, int index, out float value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            float? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The conversion goes through NumberHelper.ParseFloat; a null result keeps value
                // at 0 and returns false.
                argValue = NumberHelper.ParseFloat(argString);
                if (argValue != null)
                {
                    value = (float)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Method is for data type 'double'")]
        public static bool TryGetDoubleArgument(this SicsCommand command, int index, out double value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = 0;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            double? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The text is converted with NumberHelper.ParseDouble, and success requires a
                // non-null result.
                argValue = NumberHelper.ParseDouble(argString);
                if (argValue != null)
                {
                    value = (double)argValue;
                    return true;
                }
            }

            return false;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "double", Justification = "Method is for data type 'decimal'")]
        public static bool TryGetDecimalArgument(this SicsCommand command, int index, out decimal value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // Starts at decimal zero so that every failure path below leaves value at 0.
            value = 0.0M;

            IList<string> arguments;
            try
            {
                arguments = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            decimal? argValue;
            if ((index >= 0) && (index < arguments.Count))
            {
                argString = arguments[index];
                // The decimal reader uses NumberHelper.ParseDecimalNormalized rather than a plain
                // parse like the other readers.
                argValue = NumberHelper.ParseDecimalNormalized(argString);
                if (argValue != null)
                {
                    value = (decimal)argValue;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Public lower bound of the dates TryGetDate accepts; the upper bound below is private.
        /// </summary>
        public static readonly DateTime RainbowMinDate = new DateTime(1970, 1, 1);
        private static readonly DateTime RainbowMaxDate = new DateTime(2099, 12, 31);

        /// <summary>
        /// Reads a date sent as exactly three integer arguments in day, month, year order, which is
        /// the same order CreateForDate writes.
        /// </summary>
        public static bool TryGetDate(this SicsCommand command, out DateTime value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = DateTime.MinValue;

            IList<string> argList;
            try
            {
                argList = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            int day;
            int month;
            int year;
            // Exactly three arguments are required; a command with two or four arguments fails
            // even if its first three are numbers.
            if (argList.Count == 3)
            {
                // Each TryGetIntArgument call parses the argument list again; the first argument
                // that is not an integer stops the chain with false.
                if (command.TryGetIntArgument(0, out day))
                {
                    if (command.TryGetIntArgument(1, out month))
                    {
                        if (command.TryGetIntArgument(2, out year))
                        {
                            try
                            {
                                // Impossible combinations, such as day 31 in month 2 or month 13,
                                // make the DateTime constructor throw ArgumentOutOfRangeException,
                                // which the catch below turns into false.
                                value = new DateTime(year, month, day);
                                // A valid date outside RainbowMinDate to RainbowMaxDate (both
                                // bounds included) returns false, but value has already been set
                                // to that date, so callers must check the result before using
                                // value.
                                return value >= RainbowMinDate && value <= RainbowMaxDate;
                            }
                            catch (ArgumentOutOfRangeException) { }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads one argument as year, month and day joined by hyphens, parsed with the invariant
        /// culture; a text that does not match the pattern fails with value left at
        /// DateTime.MinValue.
        /// </summary>
        public static bool TryGetDateArgument(this SicsCommand command, int index, out DateTime value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            value = DateTime.MinValue;

            IList<string> argList;
            try
            {
                argList = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            string argString;
            if ((index >= 0) && (index < argList.Count))
            {
                argString = argList[index];

                try
                {
                    // Unlike TryGetDate, this reader applies no RainbowMinDate or RainbowMaxDate
                    // range check to the parsed date.
                    value = DateTime.ParseExact(argString, "yyyy-M-d", CultureInfo.InvariantCulture);
                    return true;
                }
                catch (FormatException) { }
            }

            return false;
        }

        /// <summary>
        /// Returns the raw argument text. A null maxLength means no limit, and a length equal to
        /// maxLength is still accepted; for example, with maxLength 20, a 21-character argument
        /// fails.
        /// </summary>
        public static bool TryGetString(this SicsCommand command, int index, int? maxLength, out string value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // value stays null on every failure path, including a parse error and an index out of
            // range.
            value = null;

            IList<string> argList;
            try
            {
                argList = command.ParseArgumentList();
            }
            catch (SicsCommandArgumentsException)
            {
                return false;
            }

            if ((index < 0) || (index >= argList.Count))
            {
                return false;
            }

            string argString = argList[index];
            if ((maxLength != null) && (argString.Length > maxLength.Value))
            {
                return false;
            }

            value = argString;
            return true;
        }

        /// <summary>
        /// Reads the argument as a protocol language enum and maps it to the terminal's Language.
        /// An enum value with no terminal counterpart fails and leaves the default Language.
        /// </summary>
        public static bool TryGetTerminalLanguage(this SicsCommand command, int index, out Language value)
        {
            ParameterHelper.ThrowIfNull(command, "command");

            // default(Language) is the enum's zero value, and it is left in place on either kind
            // of failure.
            value = default(Language);

            MtSicsLanguage mtSicsEnum;
            // The argument is read first as an MtSicsLanguage through the generic enum reader, and
            // only a successful read is mapped to a terminal language.
            if (command.TryGetEnumArgument(index, out mtSicsEnum))
            {
                Language? terminalLang = mtSicsEnum.ConvertToLanguage();
                if (terminalLang != null)
                {
                    value = (Language)terminalLang;
                    return true;
                }
            }

            return false;
        }

    }
}
