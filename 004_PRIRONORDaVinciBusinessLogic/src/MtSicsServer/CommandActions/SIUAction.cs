namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Application;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// SIU class
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SIU", Justification = "SIU is well known command name")]
    public class SIUAction : ISicsCommandActionWithDependencies
    {
        /// <summary>
        ///   <see cref="SicsCommandDescriptor" /> that describes this SICS command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SIU", 2);

        /// <summary>
        /// The weighing remote access service.
        /// </summary>
        private readonly IBasicRemoteWeighingService _weighingService;

        /// <summary>
        /// a list of dependent commands
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// Indicator whether command is already running
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Initializes a new instance of the <see cref="SIUAction"/> class.
        /// </summary>
        /// <param name="weighingService">The weighing remote access service used to create a snapshot host weight.</param>
        public SIUAction(IBasicRemoteWeighingService weighingService)
        {
            ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _weighingService = weighingService;
            _dependentCommands = new CancelableCommandList(Descriptor);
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
        /// Executes the specified Sics command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The responseSender.</param>
        [SuppressMessage("Microsoft.Mobility", "CA1601:DoNotUseTimersThatPreventPowerStateChanges")]
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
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

            if (_isExecuting)
            {
                return;
            }
                
            _isExecuting = true;
            _dependentCommands.RequestCancelAndContinueWith(
                () =>
                {
                    System.EventHandler<Devices.Loadcell.MainWeightUpdateEventArgs> handler = null;
                    handler = (s, e) =>
                    {
                        // One-shot handler: it answers on the first update that is not Active, in
                        // display units, and detaches before replying.
                        if (e.StreamState != Devices.Loadcell.StreamState.Active)
                        {
                            _weighingService.MainWeightUpdate -= handler;
                            SendResponse(responseSender, e.DisplayWeight, e.CustomUnit);
                        }
                    };
                    _weighingService.MainWeightUpdate += handler;
                });
        }

        /// <summary>
        /// Sends the response.
        /// </summary>
        /// <param name="responseSender">The response sender.</param>
        /// <param name="displayWeight">Weight for main display</param>
        /// <param name="customUnitDefinition">User defined unit definition</param>
        private void SendResponse(CommandSender responseSender, PRIRONOR.DaVinci.Devices.Loadcell.Generated.FullWeightSample displayWeight, Devices.Helpers.CustomUnitDefinition customUnitDefinition)
        {
            // Prevents a duplicate reply if an update is delivered after the handler already
            // answered.
            if (!_isExecuting)
            {
                return;
            } 

            _isExecuting = false;
            var result = _weighingService.OperatingState == PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingState.GeneralOperationState
                             ? SicsResponseArgument.CreateForFullWeightSample(displayWeight, customUnitDefinition)
                             : SynchronousResponse.I;

            responseSender(SAction.CommandDescriptor.CommandName, result);
        }

        /// <summary>
        /// Gets the descriptor of the Sics command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
