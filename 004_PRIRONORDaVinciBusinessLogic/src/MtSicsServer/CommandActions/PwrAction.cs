/*
 * Handles the PWR command, switching the balance into or out of standby. A single boolean argument
 * requests a state: true leaves standby and false enters it. If the standby state must change, the
 * registered dependent commands are asked to cancel first, then the standby service is triggered
 * and CallbackStandbyChanged replies "A" or "I" through the sender saved in _responseSender.
 * _isExecuting drops a second request while one is still waiting for that cancellation. Any other
 * input gives "EL" in standby and "L" otherwise.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;

    using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.Base.Ioc;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Action for the <see cref="PwrDescriptor"/> command.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pwr")]
    public class PwrAction : ISicsCommandActionWithDependencies
    {
        /// <summary>
        /// Defines the descriptor for the implemented command.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pwr")]
        public static readonly SicsCommandDescriptor PwrDescriptor = new SicsCommandDescriptor("PWR", (short)2);

        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// Holds the sender of the pending request for CallbackStandbyChanged; each new accepted
        /// request overwrites it.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// True from the moment a change is accepted until its continuation runs; requests arriving
        /// in between get no response at all.
        /// </summary>
        private bool _isExecuting;

        public PwrAction()
        {
            _dependentCommands = new CancelableCommandList(Descriptor);
        }

        /// <summary>
        /// Register dependent commands for cancel before executing .
        /// </summary>
        /// <param name="dependentCommandActions">Dependent command actions.</param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            _dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">Receved command.</param>
        /// <param name="responseSender">Response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var standbyService = ServiceLocator.Default.GetInstance<IStandbyService>();

            bool standby;
            if (command.ParseArgumentList().Count == 1 && command.TryGetBoolArgument(0, out standby))
            {
                // Service mode blocks standby switching with "EL"; this is checked before the
                // current and requested states are compared.
                if (ServiceLocator.Default.GetInstance<IServiceModeController>().IsServiceActive)
                {
                    responseSender("EL", String.Empty);
                    return;
                }

                var activateStandby = !standby;
                // Only a real state change is started; for example, PWR 1 while the balance is
                // already on falls through to the replies below.
                if (standbyService.IsStandbyActive != activateStandby)
                {
                    if (_isExecuting)
                    {
                        return;
                    }

                    _isExecuting = true;
                    // Dependent commands are cancelled before standby changes. The sender is
                    // stored, and _isExecuting is cleared, only inside the continuation; the
                    // finally block clears the flag even if triggering throws.
                    _dependentCommands.RequestCancelAndContinueWith(() =>
                        {
                            try
                            {
                                _responseSender = responseSender;
                                standbyService.TriggerStandbyWithFeedback(activateStandby, CallbackStandbyChanged);
                            }
                            finally
                            {
                                _isExecuting = false;
                            }
                        });
                    return;
                }
            }

            // Reached for a bad argument or for a request that matches the current state: in
            // standby the reply is "EL", otherwise "L".
            if (standbyService.IsStandbyActive)
            {
                responseSender("EL", String.Empty);
                return;
            }

            responseSender(PwrDescriptor.CommandName, "L");
        }

        /// <summary>
        /// A null sender means no request is pending, so the feedback is ignored. When the state
        /// did not change, the sender is cleared before "I" is sent. When it did change, the sender
        /// is left set and "A" is sent.
        /// </summary>
        private void CallbackStandbyChanged(bool changed)
        {
            var responseSender = _responseSender;

            if (responseSender == null)
            {
                return;
            }

            if (!changed)
            {
                _responseSender = null;
                responseSender(PwrDescriptor.CommandName, "I");
                return;
            }

            responseSender(PwrDescriptor.CommandName, "A");
        }

        /// <summary>
        /// Gets the descriptor for the implemented command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return PwrDescriptor;
            }
        }
    }
}
