namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Implements the SM3 (stop continuous dynamic weighing) command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SM3", Justification = "SM3 is well known command name")]
    public class SM3Action : SMActionBase
    {
        /// <summary>
        /// The descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SM3", 2);

        /// <summary>
        /// Initializes a new instance of the <see cref="SM3Action"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public SM3Action(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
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
            // Unlike SM2, handlers stay attached, so every result is reported until SM3 is
            // cancelled or conditions change.
            CommandSender responseSender = this.GetResponseSender();
            // Null once the command has been stopped but an event was already in flight.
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
        /// <param name="resultDiscardedEventArgs">
        /// The result discarded event args.
        /// </param>
        private void OnWeighingTaskApplicationFacadeResultDiscarded(object sender, ResultDiscardedEventArgs resultDiscardedEventArgs)
        {
            CommandSender responseSender = this.GetResponseSender();
            if (responseSender == null)
            {
                return;
            }

            // Discarded results are reported without stopping, keeping the stream running.
            responseSender.Invoke(WeightResponseCommandName, GetCommandArgumentForDiscardedResult(resultDiscardedEventArgs.Reason));
        }

        /// <summary>
        /// The execute dynamic weighing.
        /// </summary>
        protected override void ExecuteDynamicWeighing()
        {
            // Unlike SM2, nothing here detaches on a result, so the subscription lasts until
            // cancel.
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
            return SmActionHelper.Sm3CanBeExecuted(this.WeighingTaskApplicationFacade);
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
        protected override void CancelDynamicWeighing(bool commandIsRunning, System.Action cancelCompletedCallback)
        {
            // Both events are removed here because the handlers themselves never detach.
            if (commandIsRunning)
            {
                this.WeighingTaskApplicationFacade.ResultAdded -= this.OnWeighingTaskApplicationFacadeResultAdded;
                this.WeighingTaskApplicationFacade.ResultDiscarded -= this.OnWeighingTaskApplicationFacadeResultDiscarded;
            }

            cancelCompletedCallback.Invoke();
        }
    }
}
