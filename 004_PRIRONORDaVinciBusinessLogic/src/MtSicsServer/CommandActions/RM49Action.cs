namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.Service;
    using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Action for the <see cref="CommandDescriptor"/> command.
    /// </summary>
    public class RM49Action : CancelableSicsCommandActionBase
    {
        /// <summary>
        /// Definition of the descriptor for the implemented command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("RM49", 3);

        /// <summary>
        /// Holds the service mode controller.
        /// </summary>
        private readonly IServiceModeController _serviceModeController;

        /// <summary>
        /// Holds the dosing module service.
        /// </summary>
        private readonly IDosingModuleService _dosingModuleService;

        /// <summary>
        /// Initializes a new instance of the <see cref="RM49Action"/> class.
        /// </summary>
        /// <param name="serviceModeController">Service mode controller.</param>
        /// <param name="dosingModuleService">Dosing module service.</param>
        public RM49Action(IServiceModeController serviceModeController, IDosingModuleService dosingModuleService)
            : base(CommandDescriptor)
        {
            _serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
            _dosingModuleService = ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">Received command.</param>
        /// <param name="responseSender">Response sender.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            var arguments = command.ParseArgumentList();

            // "RM49 0" leaves tareholder positioning; "I" means it was not active.
            if (arguments.Count == 1 && arguments[0].Equals("0"))
            {
                if (_serviceModeController.IsTareholderPositioningActive)
                {
                    _serviceModeController.IsTareholderPositioningActive = false;
                    responseSender.Invoke(Descriptor.CommandName, "A");
                    return;
                }

                responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }

            // The third argument is compared without regard to case.
            if (arguments.Count == 3 && arguments[0].Equals("1") && arguments[1].Equals("1") && arguments[2].ToLower(CultureInfo.InvariantCulture).Equals("tareholder positioning screen"))
            {
                // The command support only dosing module, otherwise that we should response that we are in a state that we can not process the command.
                // According to the command documentation response with 'I'.
                if (_dosingModuleService.ModuleType == DosingModuleType.TameModule)
                {
                    _serviceModeController.IsTareholderPositioningActive = true;

                    // Reads the flag back after setting it, so "A" is sent only if the controller
                    // accepted the change.
                    string responseString = _serviceModeController.IsTareholderPositioningActive ? "A" : "I";
                    responseSender.Invoke(Descriptor.CommandName, responseString);
                    return;
                }

                responseSender.Invoke(Descriptor.CommandName, "I");
                return;
            }

            responseSender.Invoke(Descriptor.CommandName, "L");
        }

        /// <summary>
        /// Request the cancelation of the command action.
        /// </summary>
        /// <param name="cancelCompletedCallback">Callback that is invoked when cancel process is completed or no process has to be cancelled.</param>
        public override void RequestCancel(System.Action cancelCompletedCallback)
        {
            // Cancelling deactivates positioning only for the dosing module type that supports it,
            // and always calls the callback.
            EnsureNotDisposed();

            if (_dosingModuleService.ModuleType == DosingModuleType.TameModule)
            {
                _serviceModeController.IsTareholderPositioningActive = false;
            }

            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }
    }
}
