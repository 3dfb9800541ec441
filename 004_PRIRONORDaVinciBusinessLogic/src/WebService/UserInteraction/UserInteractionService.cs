/*
 * Implements IUserInteractionService by turning each web service call into a freshly built command
 * and handing it to the command execution facade. Barcode forwarding and key press redirection run
 * as asynchronous commands, while setting the user interaction on the UI runs synchronously. The
 * same key configurator instance is given to the key redirection and UI interaction commands, so
 * both act on the same key modes.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.UserInteraction
{
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.DaVinci.BusinessLogic.Barcode;
    using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.WebServiceContracts.UserInteraction;

    internal class UserInteractionService : IUserInteractionService
    {
        #region Constructor

        public UserInteractionService(ICommandExecutionFacade commandExecutionFacade, IBarcodeScannerService barcodeScannerService, IWorker worker, IKeyConfigurator keyConfigurator, IKeyEventHandlerService eventHandlerService)
        {
            // Each dependency passes through ParameterHelper.ThrowIfNull before being stored in
            // the fields at the end of the class.
            _commandExecutionFacade = ParameterHelper.ThrowIfNull(commandExecutionFacade, "commandExecutionFacade");
            _barcodeScannerService = ParameterHelper.ThrowIfNull(barcodeScannerService, "barcodeScannerService");
            _worker = ParameterHelper.ThrowIfNull(worker, "worker");
            _keyConfigurator = ParameterHelper.ThrowIfNull(keyConfigurator, "keyConfigurator");
            _eventHandlerService = ParameterHelper.ThrowIfNull(eventHandlerService, "eventHandlerService");
        }

        #endregion Constructor

        #region Implementation of IUserInteractionService

        public ForwardBarcodeScannerInputAsyncResponse ForwardBarcodeScannerInputAsync(ForwardBarcodeScannerInputAsyncRequest request)
        {
            // A new command is built for every call, so the state and subscriptions of one
            // request's command are never shared with another request.
            var command = new ForwardBarcodeScannerInputAsyncCommand(_barcodeScannerService, _worker);

            return _commandExecutionFacade.ExecuteAsync(command, request);
        }

        public RedirectUiKeyPressEventsAsyncResponse RedirectUiKeyPressEventsAsync(RedirectUiKeyPressEventsAsyncRequest redirectUiKeyPressEventsAsyncRequest)
        {
            // The command receives the shared key configurator and key event service; its Execute
            // and Cancel, invoked through the facade, decide when key notifications start and
            // stop.
            var command = new RedirectUiKeyPressEventsAsyncCommand(_keyConfigurator, _eventHandlerService);

            return _commandExecutionFacade.ExecuteAsync(command, redirectUiKeyPressEventsAsyncRequest);
        }

        public SetUserInteractionOnUiResponse SetUserInteractionOnUi(SetUserInteractionOnUiRequest setUserInteractionOnUiRequest)
        {
            var command = new SetUserInteractionOnUiCommand(_keyConfigurator);

            // Unlike the two calls above, this one goes through ExecuteSync, so its response comes
            // directly from the command's synchronous run.
            return _commandExecutionFacade.ExecuteSync(command, setUserInteractionOnUiRequest);
        }

        #endregion

        #region Fields

        /// <summary>
        /// Set once in the constructor and only read afterwards; they are passed on to the commands
        /// built for each request.
        /// </summary>
        private readonly ICommandExecutionFacade _commandExecutionFacade;
        private readonly IBarcodeScannerService _barcodeScannerService;
        private readonly IWorker _worker;
        private readonly IKeyConfigurator _keyConfigurator;
        private readonly IKeyEventHandlerService _eventHandlerService;

        #endregion Fields
    }
}
