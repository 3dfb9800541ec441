namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Implements SM4 command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SIR", Justification = "SM4 is well known command name")]
    public class SM4Action : ISicsCommandAction
    {
        /// <summary>
        /// The descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SM4", 2);

        /// <summary>
        /// The weighing task application facade.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// Initializes a new instance of the <see cref="SM4Action"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public SM4Action(
           IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
        {
            this._weighingTaskApplicationFacade = weighingTaskApplicationFacade;
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        /// <summary>
        /// The execute.
        /// </summary>
        /// <param name="command">
        /// The command.
        /// </param>
        /// <param name="responseSender">
        /// The response sender.
        /// </param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Zero arguments queries the interval, one checks it, more is a syntax error.
            IList<string> arguments = command.ParseArgumentList();
            switch (arguments.Count)
            {
                case 0:
                    this.RespondCurrentTimeInterval(responseSender);
                    break;

                case 1:
                    this.CheckCurrentTimeIntervalAndRespond(arguments[0], responseSender);
                    break;

                default:
                    responseSender.Invoke(Descriptor.CommandName, "L");
                    break;
            }
        }

        /// <summary>
        /// The respond current time interval.
        /// </summary>
        /// <param name="responseSender">
        /// The response sender.
        /// </param>
        private void RespondCurrentTimeInterval(CommandSender responseSender)
        {
            // The method can be a type without capture configuration; then the cast yields null
            // and the reply is "I".
            ICaptureModeConfigurationProvider method = this._weighingTaskApplicationFacade.CurrentTask.Method as ICaptureModeConfigurationProvider;
            if (MethodCaptureDurationIsNotAvailable(method))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
            else
            {
                // Null duration is reported as 0, e.g. "A 0".
                int captureDuration = method.CaptureModeConfiguration.CaptureDuration ?? 0;
                string answer = new SicsCommandBuilder()
                    .AddArgument("A")
                    .AddArgument(captureDuration.ToString(CultureInfo.InvariantCulture))
                    .BuildArguments();
                responseSender.Invoke(Descriptor.CommandName, answer);
            }
        }

        /// <summary>
        /// The check current time interval and respond.
        /// </summary>
        /// <param name="timeInterval">
        /// The time interval.
        /// </param>
        /// <param name="responseSender">
        /// The response sender.
        /// </param>
        private void CheckCurrentTimeIntervalAndRespond(string timeInterval, CommandSender responseSender)
        {
            var method = this._weighingTaskApplicationFacade.CurrentTask.Method as ICaptureModeConfigurationProvider;
            if (MethodCaptureDurationIsNotAvailable(method))
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
            else
            {
                // A non-numeric argument gives null and is answered "L" rather than "I".
                int? queriedTimeInterval = PRIRONOR.DaVinci.Base.Helpers.NumberHelper.ParseInt(timeInterval);
                if (!queriedTimeInterval.HasValue)
                {
                    responseSender.Invoke(CommandDescriptor.CommandName, "L");
                }
                else
                {
                    // SM4 cannot set the interval: a differing value, e.g. 5 against a configured
                    // 3, is rejected with "L".
                    string resultCode = queriedTimeInterval == method.CaptureModeConfiguration.CaptureDuration
                                            ? "A"
                                            : "L";
                    responseSender.Invoke(Descriptor.CommandName, resultCode);
                }
            }
        }

        /// <summary>
        /// The method capture duration is not available.
        /// </summary>
        /// <param name="captureModeConfigurationProvider">
        /// The capture mode configuration provider.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/>.
        /// </returns>
        private static bool MethodCaptureDurationIsNotAvailable(ICaptureModeConfigurationProvider captureModeConfigurationProvider)
        {
            // Only time-interval capture has a meaningful duration.
            return captureModeConfigurationProvider == null
                   || captureModeConfigurationProvider.CaptureModeConfiguration == null
                   || captureModeConfigurationProvider.CaptureModeConfiguration.CaptureMode != WeighingCaptureMode.TimeInterval;
        }
    }
}
