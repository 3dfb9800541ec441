namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using BusinessLogic.QualityManagement.QualityStates;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// Defines the implementation of SICS command 'I28'.
    /// </summary>
    public class I28Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("I28", 2);

        private readonly ILevelingMonitor _levelingMonitor;

        /// <summary>
        /// Initializes a new instance of the <see cref="I28Action" /> class.
        /// </summary>
        public I28Action(ILevelingMonitor levelingMonitor)
        {
            // Fails at construction, so Execute can read the monitor without a null check.
            ParameterHelper.ThrowIfNull(levelingMonitor, nameof(levelingMonitor));
            this._levelingMonitor = levelingMonitor;
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // I28 takes no arguments; any argument gets "L".
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(this.Descriptor.CommandName, "L");
            }
            else
            {
                // Reports an error flag, so true means the balance is out of level. The value is
                // the negation of BalanceInLevel.
                var levelingError = !this._levelingMonitor.BalanceInLevel;
                responseSender.Invoke(this.Descriptor.CommandName, SicsResponseArgument.CreateForBoolValue(levelingError));
            }
        }

        /// <summary>
        /// Gets the descriptor.
        /// </summary>
        /// <value>The descriptor.</value>
        public SicsCommandDescriptor Descriptor => CommandDescriptor;
    }
}
