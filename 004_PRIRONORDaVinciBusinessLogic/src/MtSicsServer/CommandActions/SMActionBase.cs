namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.GeneralWeighing;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// The sm action base.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ST", Justification = "SM is well known command name")]
    public abstract class SMActionBase : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        /// <summary>
        /// The weight response command name.
        /// </summary>
        protected const string WeightResponseCommandName = "SM";

        /// <summary>
        /// The _lock.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// The _dependent commands.
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// The _response sender.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Initializes a new instance of the <see cref="SMActionBase"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        protected SMActionBase(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, SicsCommandDescriptor descriptor)
            : base(descriptor)
        {
            this.WeighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            this._dependentCommands = new CancelableCommandList(this.Descriptor);
        }

        /// <summary>
        /// Gets or sets the weighing task application facade.
        /// </summary>
        protected IWeighingTaskApplicationFacade WeighingTaskApplicationFacade { get; private set; }

        /// <summary>
        /// Gets or sets the weighing method.
        /// </summary>
        protected IGeneralWeighingMethod WeighingMethod { get; private set; }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="command">
        /// The command.
        /// </param>
        /// <param name="responseSender">
        /// The response sender.
        /// </param>
        public sealed override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Throws when already disposed, before any reply is sent.
            this.EnsureNotDisposed();

            // No SM command takes arguments; any argument gives "L".
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(this.Descriptor.CommandName, "L");
            }
            else
            {
                if (!this.CanExecuteDynamicWeighing())
                {
                    responseSender.Invoke(this.Descriptor.CommandName, "I");
                }
                else
                {
                    // Dependent commands are cancelled first so they cannot hold resources or
                    // reply after this command starts.
                    this._dependentCommands.RequestCancelAndContinueWith(
                        () => this.StartDynamicWeighingAndRespond(responseSender));
                }
            }
        }

        /// <summary>
        /// The register dependent commands.
        /// </summary>
        /// <param name="dependentCommandActions">
        /// The dependent command actions.
        /// </param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            this._dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <summary>
        /// The request cancel.
        /// </summary>
        /// <param name="cancelCompletedCallback">
        /// The cancel completed callback.
        /// </param>
        public sealed override void RequestCancel(Action cancelCompletedCallback)
        {
            // Taking the sender first marks the command stopped, so result callbacks arriving
            // later see null and do not reply.
            CommandSender responseSender = this.StopDynamicWeighing();
            // A non-null sender means a command was running; the subclass then cancels its work
            // and the completion sends "I".
            this.CancelDynamicWeighing(responseSender != null, () => this.CancelDynamicWeighingCompleted(responseSender, cancelCompletedCallback));
        }

        /// <summary>
        /// The get response sender.
        /// </summary>
        /// <returns>
        /// The <see cref="CommandSender"/>.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        protected CommandSender GetResponseSender()
        {
            lock (this._lock)
            {
                // Read under the lock because result events and cancels arrive on other threads.
                return this._responseSender;
            }
        }

        /// <summary>
        /// The cancel dynamic weighing.
        /// </summary>
        /// <param name="commandIsRunning">
        /// The command is running.
        /// </param>
        /// <param name="cancelCompletedCallback">
        /// The cancel completed callback.
        /// </param>
        protected abstract void CancelDynamicWeighing(bool commandIsRunning, Action cancelCompletedCallback);

        /// <summary>
        /// The execute dynamic weighing.
        /// </summary>
        protected abstract void ExecuteDynamicWeighing();

        /// <summary>
        /// The can execute dynamic weighing.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        protected abstract bool CanExecuteDynamicWeighing();

        /// <summary>
        /// The stop dynamic weighing.
        /// </summary>
        /// <returns>
        /// The <see cref="CommandSender"/>.
        /// </returns>
        protected CommandSender StopDynamicWeighing()
        {
            // Facade change handlers are removed before the sender is cleared so a change event
            // cannot start a second cancel.
            this.UnregisterEventHandlers();

            lock (this._lock)
            {
                // Swap-and-clear under the lock guarantees only one caller receives the sender and
                // sends the final reply.
                CommandSender responseSender = this._responseSender;
                this._responseSender = null;
                return responseSender;
            }
        }

        /// <summary>
        /// The get command argument for discarded result.
        /// </summary>
        /// <param name="reason">
        /// The reason.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        protected static string GetCommandArgumentForDiscardedResult(ResultDiscardedReason reason)
        {
            switch (reason)
            {
                case ResultDiscardedReason.LevelNotOk:
                case ResultDiscardedReason.Cancel:
                case ResultDiscardedReason.Timeout:
                case ResultDiscardedReason.Failed:
                    return "I";
                case ResultDiscardedReason.Overload:
                    return "+";
                case ResultDiscardedReason.Underload:
                    return "-";
                default:
                    throw new ArgumentOutOfRangeException("reason");
            }
        }

        /// <summary>
        /// The start dynamic weighing and respond.
        /// </summary>
        /// <param name="responseSender">
        /// The response sender.
        /// </param>
        private void StartDynamicWeighingAndRespond(CommandSender responseSender)
        {
            lock (this._lock)
            {
                // A second start while one is active is ignored without reply; the active command
                // keeps its sender.
                if (this._responseSender != null)
                {
                    return;
                }

                this._responseSender = responseSender;
            }

            // "A" is sent before registration so it precedes any result reply.
            responseSender.Invoke(this.Descriptor.CommandName, "A");

            // Registration must come before ExecuteDynamicWeighing because it sets WeighingMethod,
            // which SM1 reads; it throws when the current method is not a general weighing method.
            this.RegisterEventHandlers();
            this.ExecuteDynamicWeighing();
        }

        /// <summary>
        /// The cancel dynamic weighing completed.
        /// </summary>
        /// <param name="commandSender">
        /// The command sender.
        /// </param>
        /// <param name="cancelCompletedCallback">
        /// The cancel completed callback.
        /// </param>
        private void CancelDynamicWeighingCompleted(CommandSender commandSender, Action cancelCompletedCallback)
        {
            // Null sender means nothing was running, so no "I" is sent.
            if (commandSender != null)
            {
                string argument = new SicsCommandBuilder()
                    .AddArgument("I")
                    .BuildArguments();
                commandSender.Invoke(this.Descriptor.CommandName, argument);
            }

            // Null when cancel was triggered by a condition change rather than by another command.
            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback.Invoke();
            }
        }

        /// <summary>
        /// The verify conditions and cancel if necessary.
        /// </summary>
        private void VerifyConditionsAndCancelIfNecessary()
        {
            if (!this.CanExecuteDynamicWeighing())
            {
                // Stops the running command with an "I" reply when activation, task or task
                // properties no longer allow it.
                this.RequestCancel(null);
            }
        }

        /// <summary>
        /// The on weighing task application facade property changed.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="eventArgs">
        /// The event args.
        /// </param>
        private void OnWeighingTaskApplicationFacadePropertyChanged(object sender, EventArgs eventArgs)
        {
            this.VerifyConditionsAndCancelIfNecessary();
        }

        /// <summary>
        /// The register event handlers.
        /// </summary>
        private void RegisterEventHandlers()
        {
            this.WeighingTaskApplicationFacade.ActivationChanged += this.OnWeighingTaskApplicationFacadePropertyChanged;
            this.WeighingTaskApplicationFacade.CurrentTaskChanged += this.OnWeighingTaskApplicationFacadePropertyChanged;
            this.WeighingTaskApplicationFacade.CurrentTasksPropertyChanged += this.OnWeighingTaskApplicationFacadePropertyChanged;

            // Captured once at start so the running command uses a fixed method; cleared on stop.
            this.WeighingMethod = this.WeighingTaskApplicationFacade.CurrentTask.Method as IGeneralWeighingMethod;
            if (this.WeighingMethod == null)
            {
                this.StopDynamicWeighing();
                throw SicsCommandErrorException.Create(ErroCode.OperationFailed, SicsCommandErrorException.MessageOperationFailed("SM0"));
            }
        }

        /// <summary>
        /// The unregister event handlers.
        /// </summary>
        private void UnregisterEventHandlers()
        {
            this.WeighingTaskApplicationFacade.CurrentTasksPropertyChanged -= this.OnWeighingTaskApplicationFacadePropertyChanged;
            this.WeighingTaskApplicationFacade.CurrentTaskChanged -= this.OnWeighingTaskApplicationFacadePropertyChanged;
            this.WeighingTaskApplicationFacade.ActivationChanged -= this.OnWeighingTaskApplicationFacadePropertyChanged;

            this.WeighingMethod = null;
        }

        /// <summary>
        /// The erro code.
        /// </summary>
        private enum ErroCode
        {
            /// <summary>
            /// The operation failed.
            /// </summary>
            OperationFailed = 4
        }
    }
}
