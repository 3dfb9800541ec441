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
    /// SIAction class
    /// </summary>
    public class SIAction : ISicsCommandActionWithDependencies
    {
        /// <summary>
        /// The descriptor as static value.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SI", 0);
 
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
        /// Initializes a new instance of the <see cref="SIAction"/> class.
        /// </summary>
        /// <param name="weighingService">The weighing remote access service used to create a snapshot host weight.</param>
        public SIAction(IBasicRemoteWeighingService weighingService)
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
                    System.EventHandler<Devices.Loadcell.HostWeightUpdateEventArgs> handler = null;
                    handler = (s, e) =>
                    {
                        // Updates are ignored while the stream is Active; the first update in any
                        // other state answers, and the handler removes itself first.
                        if (e.StreamState != Devices.Loadcell.StreamState.Active)
                        {
                            _weighingService.HostWeightUpdate -= handler;
                            SendResponse(responseSender, e.HostWeight, e.CustomUnit);
                        }
                    };
                    _weighingService.HostWeightUpdate += handler;
                });
        }

        /// <summary>
        /// Sends the response.
        /// </summary>
        /// <param name="responseSender">The response sender.</param>
        /// <param name="hostWeight">The host weight.</param>
        /// <param name="customUnit">Above definition of custom unit.</param>
        private void SendResponse(CommandSender responseSender, Devices.Loadcell.Generated.NetWeightSample hostWeight, Devices.Helpers.CustomUnitDefinition customUnit)
        {
            // Guards against a second delivery after the response was already sent.
            if (!_isExecuting)
            {
                return;
            } 

            _isExecuting = false;
            var result = _weighingService.OperatingState == Devices.Loadcell.Generated.OperatingState.GeneralOperationState
                             ? SicsResponseArgument.CreateForNetWeightSample(hostWeight, customUnit)
                             : SynchronousResponse.I;

            // The response is sent under the S command name, not SI.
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
