using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;


namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to query or set the service technician.
    /// </summary>
    public class XM1003Action : ISicsCommandAction
    {
        /// <summary>
        /// The <see cref="SicsCommandDescriptor"/> of this <see cref="ISicsCommandAction"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1003");

        /// <summary>
        /// The maximum number of characters for the service technician.
        /// </summary>
        public const int MaxNameLength = 23;

        /// <summary>
        /// The audit trail parameter which is tracked in this action.
        /// </summary>
        private readonly ServiceAuditTrailParameter<string> _serviceTechnicianName;


        /// <summary>
        /// Initializes a new instance of the <see cref="XM1003Action"/> class.
        /// </summary>
        public XM1003Action()
        {
            // The name is logged as is, so the audit trail records the raw old and new strings.
            _serviceTechnicianName = new ServiceAuditTrailParameter<string>(
                "{ServiceAuditTrailActionServiceTechnicianNameChanged}",
                "{ServiceAuditTrailParameterServiceTechnicianName}",
                () => TypeDataSettings.Service.ServiceTechnicianName,
                x => { TypeDataSettings.Service.ServiceTechnicianName = x; },
                x => x);
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            int argumentCount = command.ParseArgumentList().Count;
            // Only a query with no arguments or a set with exactly one argument is accepted.
            if (argumentCount != 0 && argumentCount != 1)
            {
                responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }

            if (argumentCount == 0)
            {
                // Query the service technician name.
                responseSender(CommandDescriptor.CommandName, SicsResponseArgument.CreateForStrings(_serviceTechnicianName.Value));
                return;
            }

            // Set the service technician name.
            string serviceTechnicianName;
            // A name longer than MaxNameLength (23) characters, or one that cannot be read as a
            // string, is rejected before anything is stored or audited.
            if (!command.TryGetString(0, MaxNameLength, out serviceTechnicianName))
            {
                responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                return;
            }
            
            // The write happens inside the user scope so the audit entry is tied to it. The Ack is
            // sent only after the name is stored.
            using (new ServiceAuditTrailUserScope())
            {
                _serviceTechnicianName.Value = serviceTechnicianName;
                responseSender(CommandDescriptor.CommandName, SicsStatus.Ack);
            }
        }

        /// <summary>
        /// Gets the command descriptor this action is bound to.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
    }
}
