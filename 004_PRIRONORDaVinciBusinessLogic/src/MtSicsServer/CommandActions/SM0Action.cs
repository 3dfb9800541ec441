namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using PRIRONOR.DaVinci.BusinessLogic.Methods;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Implements SM0 command.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SM3", Justification = "SM0 is well known command name")]
    public class SM0Action : ISicsCommandActionWithDependencies
    {
        /// <summary>
        /// The descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SM0", 2);

        /// <summary>
        /// The weighing task application facade.
        /// </summary>
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        /// <summary>
        /// The _dependent commands.
        /// </summary>
        private readonly CancelableCommandList _dependentCommands = new CancelableCommandList(CommandDescriptor);

        /// <summary>
        /// Initializes a new instance of the <see cref="SM0Action"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">
        /// The weighing task application facade.
        /// </param>
        public SM0Action(IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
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
            // Any argument is a syntax error ("L"); SM0 takes none.
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(this.Descriptor.CommandName, "L");
            }
            else
            {
                // Refused with "I" unless the facade is activated and the current method is a
                // general weighing in time-interval capture mode.
                if (!SmActionHelper.Sm0CanBeExecuted(this._weighingTaskApplicationFacade))
                {
                    responseSender.Invoke(this.Descriptor.CommandName, "I");
                }
                else
                {
                    // The "A" reply is sent only after every registered dependent command has been
                    // asked to cancel and has reported completion, so a running SM1/SM2/SM3 sends
                    // its own "I" before SM0 acknowledges.
                    this._dependentCommands.RequestCancelAndContinueWith(
                        () => responseSender.Invoke(this.Descriptor.CommandName, "A"));
                }
            }
        }

        /// <summary>
        /// Commands registered here are the ones SM0 cancels; an action not registered keeps
        /// running after SM0.
        /// </summary>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            this._dependentCommands.AddMultiple(dependentCommandActions);
        }
    }
}
