namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Implements the SM2 (start continuous dynamic weighing) command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SM2", Justification = "SM2 is well known command name")]
    public class SM2Action : SMActionBase
    {
        /// <summary>
        /// The descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SM2", 2);

        /// <summary>
        /// Initializes a new instance of the <see cref="SM2Action"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public SM2Action(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
            : base(weighingTaskApplicationFacade, CommandDescriptor)
        {
        }

        /// <summary>
        /// The on weighing task application facade result added.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="resultAddedEventArgs">
        /// The result added event args.
        /// </param>
        private void OnWeighingTaskApplicationFacadeResultAdded(object sender, ResultAddedEventArgs resultAddedEventArgs)
        {
            // Unhooked first so a second result raised during the reply cannot answer again; SM2
            // answers exactly one result.
            this.DetachEventHandlers();

            CommandSender responseSender = this.StopDynamicWeighing();
            // Null when a cancel has already taken the sender and replied "I".
            if (responseSender == null)
            {
                return;
            }

            string responseArgument = SicsResponseArgument.CreateDynamicResultArgumentForWeighingResult(resultAddedEventArgs.WeighingResult);
            responseSender.Invoke(WeightResponseCommandName, responseArgument);
        }

        /// <summary>
        /// The on weighing task application facade result discarded.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void OnWeighingTaskApplicationFacadeResultDiscarded(object sender, ResultDiscardedEventArgs e)
        {
            // Same single-shot rule as for an added result: the handlers are removed before
            // replying.
            this.DetachEventHandlers();

            CommandSender responseSender = this.StopDynamicWeighing();
            if (responseSender == null)
            {
                return;
            }
            
            // Unknown reasons throw ArgumentOutOfRangeException from the shared mapping.
            responseSender.Invoke(WeightResponseCommandName, GetCommandArgumentForDiscardedResult(e.Reason));
        }

        /// <summary>
        /// The execute dynamic weighing.
        /// </summary>
        protected override void ExecuteDynamicWeighing()
        {
            // Subscribed after the base stored the sender, so an event raised immediately still
            // finds it.
            this.WeighingTaskApplicationFacade.ResultAdded += this.OnWeighingTaskApplicationFacadeResultAdded;
            this.WeighingTaskApplicationFacade.ResultDiscarded += this.OnWeighingTaskApplicationFacadeResultDiscarded;
        }

        /// <summary>
        /// The can execute dynamic weighing.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        protected override bool CanExecuteDynamicWeighing()
        {
            return SmActionHelper.Sm2CanBeExecuted(this.WeighingTaskApplicationFacade);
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
        protected override void CancelDynamicWeighing(bool commandIsRunning, Action cancelCompletedCallback)
        {
            // Handlers are only attached while a command runs; unsubscribing twice is harmless but
            // skipped.
            if (commandIsRunning)
            {
                this.DetachEventHandlers();
            }

            // Completion is synchronous since no device request is outstanding.
            cancelCompletedCallback.Invoke();
        }

        private void DetachEventHandlers()
        {
            this.WeighingTaskApplicationFacade.ResultAdded -= this.OnWeighingTaskApplicationFacadeResultAdded;
            this.WeighingTaskApplicationFacade.ResultDiscarded -= this.OnWeighingTaskApplicationFacadeResultDiscarded;
        }
    }
}
