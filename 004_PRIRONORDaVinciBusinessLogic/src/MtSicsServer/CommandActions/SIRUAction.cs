namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// SIRU class
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SIRU", Justification = "SIRU is well known command name")]
    public class SIRUAction : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        /// <summary>
        ///   <see cref="SicsCommandDescriptor" /> that describes this SICS command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SIRU", 2);

        /// <summary>
        /// a list of dependent commands
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// The weighing remote access service.
        /// </summary>
        private readonly IBasicRemoteWeighingService _weighingRemoteAccessService;

        /// <summary>
        /// The response sender.
        /// </summary>
        private CommandSender _responseSender;
        /// <summary>
        /// Set on start and cleared only by RequestCancel; it blocks repeated SIRU calls while
        /// streaming.
        /// </summary>
        private bool _isRunning;

        /// <summary>
        /// Initializes a new instance of the <see cref="SIRUAction"/> class.
        /// </summary>
        /// <param name="weighingService">The weighing remote access service used to create a snapshot host weight.</param>
        public SIRUAction(IBasicRemoteWeighingService weighingService) 
            : base(CommandDescriptor)
        {
            _weighingRemoteAccessService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _dependentCommands = new CancelableCommandList(Descriptor);
        }

        /// <summary>
        /// The handling of the SICS command is canceled and returned back with <see cref="CommandSender"/>
        /// </summary>
        /// <param name="cancelCompletedCallback">Callback to invoke after handling has stopped</param>
        public override void RequestCancel(System.Action cancelCompletedCallback)
        {
            // Unsubscribing when no handler is attached has no effect, so cancel is safe to call
            // when idle.
            _isRunning = false;
            _weighingRemoteAccessService.MainWeightUpdate -= WeighingRemoteAccessServiceMainWeightUpdate;
            _responseSender = null;

            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }

        /// <summary>
        /// Handles the SICS command.
        /// </summary>
        /// <param name="command">The SICS command to handle.</param>
        /// <param name="responseSender">Callback for sending responses.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(Descriptor.CommandName, SynchronousResponse.L);
                return;
            }

            if (_isRunning)
            {
                return;
            }

            _isRunning = true;
            _responseSender = responseSender;
            _dependentCommands.RequestCancelAndContinueWith(() =>
                 _weighingRemoteAccessService.MainWeightUpdate += WeighingRemoteAccessServiceMainWeightUpdate);
        }

        /// <summary>
        /// Registers dependent commands
        /// </summary>
        /// <param name="dependentCommandActions">dependent commands</param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            _dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <summary>
        /// Weighings the remote access service main weight update.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="MainWeightUpdateEventArgs"/> instance containing the event data.</param>
        private void WeighingRemoteAccessServiceMainWeightUpdate(object sender, MainWeightUpdateEventArgs e)
        {
            // Only Running updates are sent; the null check drops events that race with a cancel.
            if (_responseSender == null || e.StreamState != StreamState.Running)
            {
                return;
            }

            // Display weight is used, so values come in display units rather than host units.
            var result = _weighingRemoteAccessService.OperatingState == PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingState.GeneralOperationState
                             ? SicsResponseArgument.CreateForFullWeightSample(e.DisplayWeight, e.CustomUnit)
                             : SynchronousResponse.I;

            _responseSender.Invoke(SAction.CommandDescriptor.CommandName, result); 
        }
    }
}
