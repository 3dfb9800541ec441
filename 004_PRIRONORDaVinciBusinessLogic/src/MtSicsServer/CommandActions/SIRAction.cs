namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;
    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// SIR class
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SIR", Justification = "SIR is well known command name")]
    public class SIRAction : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        /// <summary>
        ///   <see cref="SicsCommandDescriptor" /> that describes this SICS command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SIR", 0);

        /// <summary>
        /// The weighing service.
        /// </summary>
        private readonly IBasicRemoteWeighingService _weighingService;

        /// <summary>
        /// a list of dependent commands
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// send response interface
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Initializes a new instance of the <see cref="SIRAction"/> class.
        /// </summary>
        /// <param name="weighingService">The weighing service args.</param>
        public SIRAction(IBasicRemoteWeighingService weighingService)
            : base(CommandDescriptor)
        {
            ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _weighingService = weighingService;
            _dependentCommands = new CancelableCommandList(Descriptor);
        }

        /// <summary>
        /// The handling of the SICS command is canceled and returned back with <see cref="CommandSender"/>
        /// </summary>
        /// <param name="cancelCompletedCallback">Callback to invoke after handling has stopped</param>
        public override void RequestCancel(System.Action cancelCompletedCallback)
        {
            // Unsubscribing only when a sender is stored avoids removing a handler that was never
            // added.
            if (_responseSender != null)
            {
                _weighingService.HostWeightUpdate -= WeighingRemoteAccessServiceHostWeightUpdate;
                _responseSender = null;
            }

            // Cancel completes synchronously; a null callback is allowed.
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
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(Descriptor.CommandName, SynchronousResponse.L);
                return;
            }

            IDaVinciApplication application;
            if (Base.Ioc.ServiceLocator.Default.TryGetInstance(out application) && application.OperationState == OperationState.BridgeError)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, SynchronousResponse.I);
                return;
            }

            // A non-null sender marks the stream as running, so a repeated SIR is ignored until it
            // is cancelled.
            if (_responseSender != null)
            {
                return;
            }

            _responseSender = responseSender;
            // The subscription waits until dependents are cancelled, so two streams never send at
            // once.
            _dependentCommands.RequestCancelAndContinueWith(() => _weighingService.HostWeightUpdate += WeighingRemoteAccessServiceHostWeightUpdate);
        }

        /// <summary>
        /// Weighings the remote access service host weight update.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The event data.</param>
        private void WeighingRemoteAccessServiceHostWeightUpdate(object sender, Devices.Loadcell.HostWeightUpdateEventArgs e)
        {
            // Updates arriving after a cancel or outside the Running state are dropped.
            if (_responseSender == null || e.StreamState != Devices.Loadcell.StreamState.Running)
            {
                return;
            }

            string snapShotWeight = _weighingService.OperatingState == Devices.Loadcell.Generated.OperatingState.GeneralOperationState
                                        ? SicsResponseArgument.CreateForNetWeightSample(e.HostWeight, e.CustomUnit)
                                        : SynchronousResponse.I;

            _responseSender.Invoke(SAction.CommandDescriptor.CommandName, snapShotWeight); 
        }

        /// <summary>
        /// Registers dependent commands
        /// </summary>
        /// <param name="dependentCommandActions">dependent commands</param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            _dependentCommands.AddMultiple(dependentCommandActions);
        }
    }
}
