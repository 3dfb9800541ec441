/*
 * Handles the "@" command. Any running cancelable commands are asked to cancel first. Then the
 * device is taken out of standby and its display text is cleared. A command with arguments is
 * answered with "L", and a second "@" that arrives while one is pending is dropped without a
 * response. The reply is the I4 accept response, except when standby was active.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class AtSignAction : IAtSignAction
    {
        #region private
        /// <summary>
        /// The descriptor is static so the constructor can pass it through Descriptor before any
        /// instance state is used.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor =
          new SicsCommandDescriptor("@", 0);

        private readonly IMtSicsServerBase _mtSicsServerBase;
        private readonly IStandbyService _standbyService;
        private readonly CancelableCommandList _cancelableCommands;
        /// <summary>
        /// This flag is set before the cancel request and reset in a finally block. A failing
        /// continuation therefore does not block later "@" commands.
        /// </summary>
        private bool _isExecuting;

        #endregion 

        public AtSignAction(IMtSicsServerBase mtSicsServerBase, IStandbyService standbyService, params ICancelableSicsCommandAction[] cancelableCommands)
        {
            mtSicsServerBase.ThrowIfNull("mtSicsServerBase");
            standbyService.ThrowIfNull("standbyService");
            _mtSicsServerBase = mtSicsServerBase;
            _standbyService = standbyService;
            // The list is tied to this command's descriptor. It covers every cancelable action
            // given to the constructor, and may cover none.
            _cancelableCommands = new CancelableCommandList(Descriptor, cancelableCommands);
        }


        [SuppressMessage("Microsoft.Usage", "CA2208:InstantiateArgumentExceptionsCorrectly", Justification = "Is a special method", MessageId = "additionalCancelAction")]
        public void Execute(SicsCommand command, CommandSender responseSender, Action additionalCancelAction)
        {
            additionalCancelAction.ThrowIfNull("additionalCancelAction");

            // A command with any arguments is answered with the "L" response under this command's
            // name and does nothing else.
            if(command.ParseArgumentList().Any())
            {
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            // A repeated "@" while the previous one is still waiting for cancellation is ignored,
            // and no response is sent.
            if (_isExecuting)
            {
                return;
            }

            _isExecuting = true;

            // The device switch-on only runs after the cancelable commands have handled the cancel
            // request. The extra cancel action runs first, then command categories are locked,
            // then the device is switched on.
            _cancelableCommands.RequestCancelAndContinueWith(() =>
            {
                try
                {
                    additionalCancelAction();
                    _mtSicsServerBase.LockCommandCategories();
                    SwitchDeviceOn(responseSender);
                }
                finally
                {
                    _isExecuting = false;
                }
            });
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The two-argument form passes an empty action, so the cancel path is the same with no
            // extra step.
            Execute(command, responseSender, () => { });
        }

        private void SwitchDeviceOn(CommandSender responseSender)
        {
            var sendResponseAfterExecution = true;

            // When standby was active, leaving it replaces the accept response, so the caller gets
            // no I4 reply.
            if (_standbyService.IsStandbyActive)
            {
                sendResponseAfterExecution = false;
                _standbyService.TriggerStandby(false);
            }

            var displayService = ServiceLocator.Default.GetInstance<IDisplay>();
            // The display text is cleared in both cases, and the display is looked up from the
            // service locator on each call.
            displayService.DisplayText = String.Empty;

            if (sendResponseAfterExecution)
            {
                // The accept response is sent only when the device was not in standby.
                I4Action.SendAcceptResponse(responseSender);
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
