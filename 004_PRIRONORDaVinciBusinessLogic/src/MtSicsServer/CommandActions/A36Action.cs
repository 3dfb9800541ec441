/*
 * Handles the A36 SICS command, which lists or sets the three identification labels of the current
 * weighing method together with the matching values on the current result item. Execute holds the
 * shared service lock for the whole command and branches on the argument count: none lists every
 * ID, one lists a single ID, three set a label and value, and any other count is rejected. Setting
 * also needs the permission to configure methods. The label and value pass through the identifier
 * validators before SetLabelAndValue hands the update to ActionHelper. Exceptions from any step
 * are caught and turned into command-specific error replies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
// ReSharper disable StyleCop.SA1118

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// This is an implementation of the <see cref="SicsCommandActionBase"/> for the A36 command.
    /// <para>
    /// The A36 command is used to get/set the Identification Numbers and corresponding values of the weighing task.
    /// It handles the current settings of three Identification Numbers (in DaVinci these settings are shown in the method information).
    /// </para>
    /// Syntax Table
    /// <list type="bullet">
    ///     <item>
    ///         <description>A36</description>
    ///     </item>
    ///     <item>
    ///         <description>A36 [Input]</description>
    ///     </item>
    ///     <item>
    ///         <description>A36 [Input] “Label” “Value”</description>
    ///     </item>
    /// </list>
    /// Usage
    /// <list type="table">
    ///     <listheader>
    ///         <term>Syntax</term>
    ///         <description>Description</description>
    ///     </listheader>
    ///     <item>
    ///         <term>Display the balance's settings of all IDs</term>
    ///         <description>Query IDNumber, Label and Value of each ID Number.</description>
    ///     </item>
    ///     <item>
    ///         <term>Display the balance's settings of specified ID</term>
    ///         <description>Query the Label and Value of the specified ID.</description>
    ///     </item>
    ///     <item>
    ///         <term>Set the label value of specified ID</term>
    ///         <description>Set the Label and Value of the specified ID.
    ///         Requires the permission to configure methods.</description>
    ///     </item>
    /// </list>
    /// </summary>
    public class A36Action : SicsCommandActionBase
    {
        #region Class Member Fields

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        private static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("A36", 3);

        /// <summary>
        /// The facade supplies the current task, method and item, while the method service is
        /// passed on to ActionHelper.SetLabelAndValue.
        /// </summary>
        private readonly IWeighingMethodService _weighingMethodService;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IPermissionService _permissionService;

        #endregion

        #region Constructors

        /// <summary>
        /// Each dependency is passed through ThrowIfNull with its parameter name, and the returned
        /// reference is stored.
        /// </summary>
        public A36Action(IWeighingMethodService weighingMethodService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IPermissionService permissionService)
        {
            _weighingMethodService = weighingMethodService.ThrowIfNull("weighingMethodService");
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
            _permissionService = permissionService.ThrowIfNull("permissionService");
        }

        #endregion

        #region ISicsCommandAction Members

        /// <summary>
        /// Gets a reference to the descriptor instance for the command, which this action is 'able' to execute.
        /// </summary>
        public override SicsCommandDescriptor Descriptor => CommandDescriptor;

        /// <summary>
        /// Performs the execution steps as specified by this type of command ...
        /// </summary>
        /// <param name="command">
        /// Reference to the <see cref="SicsCommand"/>-instance, which is eligible for execution ...
        /// </param>
        /// <param name="responseSender">
        /// Reference to the sender-method, to invoke when sending a response ...
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            try
            {
                // The lock covers reading the current task and every update, so other code taking
                // the same lock cannot swap the task, method or item in the middle of a command.
                using (new LockScope(ServiceLock.Instance))
                {
                    // Without a current task and method there is nothing to list or set, so the
                    // reply is "I".
                    if ((_weighingTaskApplicationFacade.CurrentTask != null) && (_weighingTaskApplicationFacade.CurrentTask.Method != null))
                    {
                        var argumentList = command.ParseArgumentList();
                        // Only zero, one or three arguments are accepted. For example, A36 1
                        // "Batch" gives a label without a value and ends here.
                        if ((argumentList.Count > 3) || (argumentList.Count == 2))
                        {
                            responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidNumberOfParameters, "Invalid number of parameters specified."));
                            return;
                        }

                        if (argumentList.Count == 0)
                        {
                            ListLabelsAndValues(responseSender);
                        }
                        else if (argumentList.Count == 1)
                        {
                            // The ID number must parse as an unsigned 16-bit integer. Its range is
                            // not checked here and is left to ActionHelper.ListLabelsAndValues.
                            if (!command.TryGetUInt16Argument(0, out ushort index))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                                return;
                            }

                            ListLabelsAndValues(responseSender, index);
                        }
                        else if (_permissionService.IsPermitted(Operation.ConfigureMethods))
                        {
                            // The three-argument set path is reached only when the user may
                            // configure methods. The checks then run in order: ID number, label
                            // parse, non-empty label, label rules, value parse, value rules. The
                            // first failure sends its own error reply and stops.
                            if (!command.TryGetUInt16Argument(0, out ushort index))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                                return;
                            }

                            if (!command.TryGetString(1, null, out string label))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "\"Label\"");
                                return;
                            }

                            // An empty label is rejected before the name validator runs, which
                            // gives the specific "Mandatory input." message.
                            if (string.IsNullOrEmpty(label))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, "Mandatory input.");
                                return;
                            }
                            var resultString = ValidationHelper.ValidateIdentifierName(label);
                            if (!string.IsNullOrEmpty(resultString))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, resultString);
                                return;
                            }

                            if (!command.TryGetString(2, null, out string value))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "\"Value\"");
                                return;
                            }

                            // Unlike the label, the value has no separate emptiness check, so
                            // whether an empty value is accepted depends only on
                            // ValidateIdentifierValue.
                            resultString = ValidationHelper.ValidateIdentifierValue(value);
                            if (!string.IsNullOrEmpty(resultString))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, resultString);
                                return;
                            }

                            // The range of the index, 1 to 3, is checked inside SetLabelAndValue,
                            // after all text validation has passed.
                            SetLabelAndValue(responseSender, index, label, value);
                        }
                        else
                        {
                            ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, "Insufficient user permissions.");
                        }
                    }
                    else
                    {
                        responseSender(command.CommandName, "I"); // Command not possible
                    }
                }
            }
            catch (SicsCommandErrorException errorException)
            {
                // Errors raised as SicsCommandErrorException are reported with their own message.
                // Any other exception is wrapped as an operation-failed message, so exceptions
                // from the command body do not escape Execute.
                responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(errorException.Message));
            }
            catch (Exception exception)
            {
                responseSender(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(SicsCommandErrorException.MessageOperationFailed(exception.Message)));
            }
        }

        #endregion

        #region Private Helper Methods

        /// <summary>
        /// Maps ID numbers 1 to 3 to the matching method name and item value properties, and any
        /// other number, such as 0 or 4, is answered as an invalid IDNumber. Method and item are
        /// read again from the facade. If the item is not an IWeighingResultItem, the reply is an
        /// internal-error failure.
        /// </summary>
        private void SetLabelAndValue(CommandSender responseSender, ushort index, string label, string value)
        {
            var currentTask = _weighingTaskApplicationFacade.CurrentTask;
            var currentMethod = currentTask.Method;
            var currentItem = currentTask.CurrentItem as IWeighingResultItem;
            if ((currentMethod != null) && (currentItem != null))
            {
                switch (index)
                {
                    case 1:  // label1
                        // Three lambdas go to ActionHelper: one reports whether the method's
                        // stored name differs from the new label, one writes the label onto a
                        // method instance, and one writes the value onto the current item. They
                        // capture label and value, and cases 2 and 3 follow the same pattern with
                        // their own properties.
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, currentMethod, () => currentMethod.ResultIdName1 != label, m => m.ResultIdName1 = label, () => currentItem.ResultIdValue1 = value);
                        break;
                    case 2:  // label2
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, currentMethod, () => currentMethod.ResultIdName2 != label, m => m.ResultIdName2 = label, () => currentItem.ResultIdValue2 = value);
                        break;
                    case 3:  // label3
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, currentMethod, () => currentMethod.ResultIdName3 != label, m => m.ResultIdName3 = label, () => currentItem.ResultIdValue3 = value);
                        break;
                    default:
                        ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                        break;
                }
            }
            else
            {
                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, SicsCommandErrorException.MessageOperationFailed("Internal error."));
            }
        }

        /// <summary>
        /// Lists every ID by passing the method's ResultIdCount and all three name and value pairs,
        /// with nulls replaced by empty strings so ActionHelper receives no null text. The method
        /// is not null-checked here because Execute already checked it under the same lock.
        /// </summary>
        private void ListLabelsAndValues(CommandSender responseSender)
        {
            var currentItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem as IWeighingResultItem;
            if (currentItem != null)
            {
                ActionHelper.ListLabelsAndValues(responseSender, Descriptor.CommandName, (int)_weighingTaskApplicationFacade.CurrentTask.Method.ResultIdCount,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName1 ?? string.Empty, currentItem.ResultIdValue1 ?? string.Empty,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName2 ?? string.Empty, currentItem.ResultIdValue2 ?? string.Empty,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName3 ?? string.Empty, currentItem.ResultIdValue3 ?? string.Empty);
            }
            else
            {
                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, SicsCommandErrorException.MessageOperationFailed("Internal error."));
            }
        }

        /// <summary>
        /// Works like the overload above but also passes the requested index, so ActionHelper
        /// answers for a single ID. The index is passed through unchecked.
        /// </summary>
        private void ListLabelsAndValues(CommandSender responseSender, ushort index)
        {
            var currentItem = _weighingTaskApplicationFacade.CurrentTask.CurrentItem as IWeighingResultItem;
            if (currentItem != null)
            {
                ActionHelper.ListLabelsAndValues(responseSender, Descriptor.CommandName, (int)_weighingTaskApplicationFacade.CurrentTask.Method.ResultIdCount,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName1 ?? string.Empty, currentItem.ResultIdValue1 ?? string.Empty,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName2 ?? string.Empty, currentItem.ResultIdValue2 ?? string.Empty,
                    _weighingTaskApplicationFacade.CurrentTask.Method.ResultIdName3 ?? string.Empty, currentItem.ResultIdValue3 ?? string.Empty, index);
            }
            else
            {
                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, SicsCommandErrorException.MessageOperationFailed("Internal error."));
            }
        }
        #endregion
    }
    // ReSharper restore StyleCop.SA1118
}
