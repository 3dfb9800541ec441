/*
 * Handles the A37 SICS command, which reads or writes the identification labels of the loaded
 * weighing task and their values. Execute runs under the service lock and first checks that a task
 * is loaded. It then picks a path by argument count: none lists all labels, one lists a single
 * label by index, and three set one label name and value after a permission check and validation.
 * Listing and setting are passed to ActionHelper, which builds the SICS reply lines. Label names
 * live on the task's weighing method, while values live on the task itself. Exceptions raised
 * while handling the command become command-specific error replies.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.SicsIds;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implementation of SICS command "A37". This command lists or sets the names
    /// and values of the loaded weighing task's associated labels.
    /// </summary> 
    public class A37Action : SicsCommandActionBase
    {   
        /// <summary>
        /// Single static descriptor shared by all instances; the Descriptor property returns it,
        /// and its CommandName is used for most replies.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        private static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("A37", (short) 3);

        /// <summary>
        /// Weighing method service
        /// </summary>
        private readonly IWeighingMethodService _weighingMethodService;

        /// <summary>
        /// Weighing task application facade
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// Permission service
        /// </summary>
        private readonly IPermissionService _permissionService;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="weighingMethodService">Service to handle weighing methods.</param>
        /// <param name="weighingTaskApplicationFacade">Provides high-level functions dealing with the weighing task.</param>
        /// <param name="permissionService">Service to handle user permissions..</param>
        public A37Action(IWeighingMethodService weighingMethodService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IPermissionService permissionService)
        {
            // Each dependency passes through ParameterHelper.ThrowIfNull before it is stored, so
            // the methods below use these fields without their own null checks.
            _weighingMethodService = ParameterHelper.ThrowIfNull(weighingMethodService, "weighingMethodService");
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
        }

        /// <summary>
        /// Returns the descriptor of this sics command.
        /// </summary>
        public override SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// Executes the command with the given arguments.
        /// </summary>
        /// <param name="command">Command with parameters.</param>
        /// <param name="responseSender">Response sender.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The two catch clauses below turn failures into replies: a SicsCommandErrorException
            // passes its own message through, while any other exception is wrapped as an
            // operation-failed message.
            try
            {
                // The lock scope covers the whole command, including the null check of CurrentTask
                // and every later read and write of it; the using block releases it on each return
                // and on exceptions.
                using (var lockScope = new LockScope(ServiceLock.Instance))
                {
                    if (_weighingTaskApplicationFacade.CurrentTask == null)
                    {
                        // With no weighing task loaded, the reply is the bare status I, and no
                        // arguments are parsed.
                        responseSender.Invoke(command.CommandName, "I");
                        return;
                    }
                
                    IList<string> arguments = command.ParseArgumentList();
                    // Only 0, 1 or 3 arguments are accepted; for example, A37 2 "Lot" with two
                    // arguments is rejected here, as is any call with four or more.
                    if (arguments.Count > 3 || arguments.Count == 2)
                    {
                        responseSender.Invoke(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(ErrorCode.InvalidNumberOfParameters,
                            "Invalid number of parameters specified."));
                        return;
                    }
                
                    if (arguments.Count == 0)
                    {
                        // No arguments: report the labels of the current method, as many as its
                        // TaskIdCount.
                        ListLabelsAndValues(responseSender);
                    }
                    else if (arguments.Count == 1)
                    {
                        ushort index;
                        // The index must be readable as an unsigned 16-bit number; whether it lies
                        // within the label count is checked later by the helper.
                        if (!command.TryGetUInt16Argument(0, out index))
                        {
                            ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                            return;
                        }
                        ListLabelsAndValues(responseSender, index);
                    }
                    else
                    {
                        // we have at least 3 parameters
                        if (_permissionService.IsPermitted(Operation.ConfigureMethods))
                        {
                            // Write path, reached only with the ConfigureMethods permission; the
                            // index is parsed the same way as for a read.
                            ushort index;
                            if (!command.TryGetUInt16Argument(0, out index))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                                return;
                            }
                            string label;
                            // The second argument is the label name, and a parse failure names the
                            // parameter as "Label" in the reply.
                            if (!command.TryGetString(1, null, out label))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "\"Label\"");
                                return;
                            }
                            // An empty or absent label is refused with a plain error before the
                            // identifier-name validation runs.
                            if (string.IsNullOrEmpty(label))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, "Mandatory input.");
                                return;
                            }  
                            // A non-empty result from the validator is the rejection reason and is
                            // sent back unchanged as the error text.
                            string errorMessage = ValidationHelper.ValidateIdentifierName(label);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, errorMessage);
                                return;
                            }

                            string value;
                            if (!command.TryGetString(2, null, out value))
                            {
                                ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "\"Value\"");
                                return;
                            }
                            // Unlike the label, an empty value is not refused here; it goes
                            // straight to ValidateIdentifierValue and is rejected only if that
                            // returns a message.
                            errorMessage = ValidationHelper.ValidateIdentifierValue(value);
                            if (!string.IsNullOrEmpty(errorMessage))
                            {
                                ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, errorMessage);
                                return;
                            }


                            // All three arguments are valid at this point; the index range 1 to 3
                            // is checked inside SetLabelAndValue.
                            SetLabelAndValue(responseSender, index, label, value);
                        }
                        else
                        {
                            // Without the permission, nothing is parsed or changed.
                            ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, "Insufficient user permissions.");
                        }
                    }
                }
            }
            catch (SicsCommandErrorException commandException)
            {
                responseSender.Invoke(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(commandException.Message));
            }
            catch (Exception exception)
            {
                responseSender.Invoke(Descriptor.CommandName, SicsResponseArgument.CreateCommandSpecificError(SicsCommandErrorException.MessageOperationFailed(exception.Message)));
            }
        }

        /// <summary>
        /// Sets the name of the chosen label on the weighing method and its value on the current
        /// task, then replies A. Names belong to the method, so they change through the method
        /// service's edit cycle, while values are written directly on the task.
        /// </summary>
        private void SetLabelAndValue(CommandSender responseSender, ushort index, string label, string value)
        { 
            // Only an IInternalWeighingMethod exposes settable TaskIdName properties; if the
            // current method is not one, the reply is the internal-error message at the end.
            IInternalWeighingMethod method = _weighingTaskApplicationFacade.CurrentTask.Method as IInternalWeighingMethod;
            if (method != null)
            {
                switch (index)
                {
                    case 1:
                        // The comparison lambda reads the name from the original method, so an
                        // unchanged name skips StartEdit and SaveChanges and only the value is
                        // written.
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, method, () => method.TaskIdName1 != label, m => m.TaskIdName1 = label, () => _weighingTaskApplicationFacade.CurrentTask.TaskIdValue1 = value);
                        return;
                    case 2:
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, method, () => method.TaskIdName2 != label, m => m.TaskIdName2 = label, () => _weighingTaskApplicationFacade.CurrentTask.TaskIdValue2 = value);
                        return;
                    case 3:
                        ActionHelper.SetLabelAndValue(responseSender, Descriptor.CommandName, _weighingMethodService, method, () => method.TaskIdName3 != label, m => m.TaskIdName3 = label, () => _weighingTaskApplicationFacade.CurrentTask.TaskIdValue3 = value);
                        return;
                    // Indexes other than 1, 2 and 3, including 0, get an invalid IDNumber reply
                    // and change nothing.
                    default:
                        ActionHelper.SendResponseInvalidParameter(responseSender, Descriptor.CommandName, "IDNumber");
                        return;
                }
            }

            ActionHelper.SendResponseError(responseSender, Descriptor.CommandName, SicsCommandErrorException.MessageOperationFailed("Internal error."));
        }

        /// <summary>
        /// Null names or values are replaced by empty strings before the helper quotes them; the
        /// method's TaskIdCount decides how many lines are sent.
        /// </summary>
        private void ListLabelsAndValues(CommandSender responseSender)
        { 
            ActionHelper.ListLabelsAndValues(responseSender, Descriptor.CommandName, (int)_weighingTaskApplicationFacade.CurrentTask.Method.TaskIdCount, 
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName1 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue1 ?? string.Empty,
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName2 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue2 ?? string.Empty,
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName3 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue3 ?? string.Empty);
        }

        private void ListLabelsAndValues(CommandSender responseSender, ushort index)
        {
            // Same data as the full listing, plus the requested index, so the helper can check the
            // index against TaskIdCount.
            ActionHelper.ListLabelsAndValues(responseSender, Descriptor.CommandName, (int)_weighingTaskApplicationFacade.CurrentTask.Method.TaskIdCount, 
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName1 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue1 ?? string.Empty, 
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName2 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue2 ?? string.Empty, 
                _weighingTaskApplicationFacade.CurrentTask.Method.TaskIdName3 ?? string.Empty, _weighingTaskApplicationFacade.CurrentTask.TaskIdValue3 ?? string.Empty, index);
        }
    }
}
