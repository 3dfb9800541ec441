/*
 * Handles the SICS TAC command, which clears the tare through the tare strategy. Any argument
 * gives L, and a strategy reporting that tare is not possible gives I. Otherwise the tare is
 * cleared and A is sent as soon as ClearTare returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>TAC</c>.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TAC", Justification = "TAC is the known command name")]
    public class TACAction : ISicsCommandAction
    {
        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is Immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("TAC", 1);

        private readonly ITareStrategy _tareStrategy;

        /// <summary>
        /// Initializes a new instance of the <see cref="TACAction"/> class.
        /// </summary>
        /// <param name="tareStrategy">Start strategies for tare.</param>
        public TACAction(ITareStrategy tareStrategy)
        {
            _tareStrategy = ParameterHelper.ThrowIfNull(tareStrategy, "tareStrategy");
        }

        /// <inheritdoc />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // IsTarePossible guards clearing as well as setting the tare.
            if (!_tareStrategy.IsTarePossible)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
                return;
            }

            _tareStrategy.ClearTare();
            responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        /// <inheritdoc />
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
