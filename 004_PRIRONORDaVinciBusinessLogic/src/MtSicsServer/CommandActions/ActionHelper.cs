/*
 * Provides the shared reply builders for label commands: applying a label name and value change,
 * formatting label listings as SICS reply lines, and sending parameter and general errors.
 * Listings follow a multi-line convention in which every line but the last starts with B and the
 * final line starts with A. Names pass through Translate, while values are sent as they are. All
 * members are static and write only through the given CommandSender.
 */
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    internal class ActionHelper
    {
        /// <summary>
        /// Edits the method only when isIdNameDifferent returns true: StartEdit yields an editable
        /// method, idNameSetter is applied to it, and SaveChanges stores it. The value setter runs
        /// in either case, and then A is sent.
        /// </summary>
        public static void SetLabelAndValue(CommandSender responseSender, string commandName, IWeighingMethodService weighingMethodService, IWeighingMethod method, Func<bool> isIdNameDifferent, Action<IWeighingMethod> idNameSetter, Action idValueSetter)
        {
            if (isIdNameDifferent())
            {
                IWeighingMethod newMethod = weighingMethodService.StartEdit(method);
                idNameSetter(newMethod);
                weighingMethodService.SaveChanges(newMethod);
            }
            idValueSetter();
            responseSender.Invoke(commandName, "A");
        }

        public static void ListLabelsAndValues(CommandSender responseSender, string commandName, int count, string idName1, string idValue1, string idName2, string idValue2, string idName3, string idValue3)
        {
            // A count outside 1 to 3 returns without sending any line.
            if (count < 1 || count > 3)
            {
                return;
            }
            // With one label, the first line is also the last, so it carries A instead of B.
            if (count == 1)
            {
                string result = new SicsCommandBuilder().AddArgument("A").
                    AddArgument("1").AddQuotedArgument(idName1.Translate() ?? string.Empty).
                    AddQuotedArgument(idValue1 ?? string.Empty).
                    BuildArguments();
                responseSender.Invoke(commandName, result);
                return;
            }
            // For counts 2 and 3, the first line is marked B to show that more lines follow; count
            // 3 sends B 1, B 2 and then A 3.
            string response = new SicsCommandBuilder().AddArgument("B").
                    AddArgument("1").AddQuotedArgument(idName1.Translate() ?? string.Empty).
                    AddQuotedArgument(idValue1 ?? string.Empty).
                    BuildArguments();
            responseSender.Invoke(commandName, response);
            if (count == 2)
            {
                // With count 2, the second label closes the listing with A.
                string result = new SicsCommandBuilder().AddArgument("A").
                    AddArgument("2").AddQuotedArgument(idName2.Translate() ?? string.Empty).
                    AddQuotedArgument(idValue2 ?? string.Empty).
                    BuildArguments();
                responseSender.Invoke(commandName, result);
                return;
            }
            response = new SicsCommandBuilder().AddArgument("B").
                    AddArgument("2").AddQuotedArgument(idName2.Translate() ?? string.Empty).
                    AddQuotedArgument(idValue2 ?? string.Empty).
                    BuildArguments();
            responseSender.Invoke(commandName, response);
            // Count 3: the third label closes the listing with A.
            string result3 = new SicsCommandBuilder().AddArgument("A").
                    AddArgument("3").AddQuotedArgument(idName3.Translate() ?? string.Empty).
                    AddQuotedArgument(idValue3 ?? string.Empty).
                    BuildArguments();
            responseSender.Invoke(commandName, result3);                
        }

        public static void ListLabelsAndValues(CommandSender responseSender, string commandName, int count, string idName1, string idValue1, string idName2, string idValue2, string idName3, string idValue3, ushort index)
        {
            // An index above the label count is reported as an internal error rather than an
            // invalid parameter; for example, index 3 with count 2 ends here, while index 0 passes
            // this check and reaches the default case.
            if (index > count)
            {
                SendResponseError(responseSender, commandName, SicsCommandErrorException.MessageOperationFailed("Internal error."));
                return;
            }
            switch (index)
            {
                // A single-label reply is complete in one line, so it starts with A.
                case 1:
                    string result = new SicsCommandBuilder().AddArgument("A").
                        AddArgument("1").AddQuotedArgument(idName1.Translate() ?? string.Empty).
                        AddQuotedArgument(idValue1 ?? string.Empty).
                        BuildArguments();
                    responseSender.Invoke(commandName, result);
                    return;
                case 2:
                    string result2 = new SicsCommandBuilder().AddArgument("A").
                        AddArgument("2").AddQuotedArgument(idName2.Translate() ?? string.Empty).
                        AddQuotedArgument(idValue2 ?? string.Empty).
                        BuildArguments();
                    responseSender.Invoke(commandName, result2);
                    return;
                case 3:
                    string result3 = new SicsCommandBuilder().AddArgument("A").
                        AddArgument("3").AddQuotedArgument(idName3.Translate() ?? string.Empty).
                        AddQuotedArgument(idValue3 ?? string.Empty).
                        BuildArguments();
                    responseSender.Invoke(commandName, result3);
                    return;
                default:                   
                    SendResponseInvalidParameter(responseSender, commandName, "IDNumber");
                    return;
            }
        }

        /// <summary>
        /// Overload without extra detail; it passes a null format to the full version.
        /// </summary>
        public static void SendResponseInvalidParameter(CommandSender responseSender, string commandName, string parameterName)
        {
            SendResponseInvalidParameter(responseSender, commandName, parameterName, null);
        }

        public static void SendResponseInvalidParameter(CommandSender responseSender, string commandName, string parameterName, string additionalMessageFormat, params object[] args)
        {
            // The reply carries ErrorCode.InvalidParameterValue and a message built from the
            // parameter name plus the optional formatted detail.
            responseSender.Invoke(commandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidParameterValue, SicsCommandErrorException.MessageInvalidParameterValue(parameterName, additionalMessageFormat, args)));
        }

        public static void SendResponseError(CommandSender responseSender, string commandName, string message)
        {
            // General errors are sent as E followed by the message in double quotes, formatted
            // with the invariant culture; for example, Mandatory input. becomes E "Mandatory
            // input.".
            responseSender.Invoke(commandName, string.Format(CultureInfo.InvariantCulture, @"E ""{0}""", message));
        }
    }
}
