using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;


namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to query or set the last service date.
    /// </summary>
    public class XM1001Action : ISicsCommandAction
    {
        /// <summary>
        /// The XM1001 command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1001");

        /// <summary>
        /// The audit trail parameter which is tracked in this action.
        /// </summary>
        private readonly ServiceAuditTrailParameter<DateTime?> _lastServiceDate;


        /// <summary>
        /// Initializes a new instance of the <see cref="XM1001Action"/> class.
        /// </summary>
        public XM1001Action()
        {
            // Reads and writes go through the audit trail parameter, so a change is logged with
            // its old and new value. An unset date is formatted as an empty string in the log.
            _lastServiceDate = new ServiceAuditTrailParameter<DateTime?>(
                "{ServiceAuditTrailActionLastServiceDateChanged}",
                "{ServiceAuditTrailParameterLastServiceDate}",
                () => TypeDataSettings.Service.LastServiceDate,
                x => { TypeDataSettings.Service.LastServiceDate = x; },
                x => x.HasValue ? x.Value.ToDateString() : string.Empty);
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Zero arguments is a query and three arguments is a set. The three arguments are read
            // by TryGetDate as one date. Any other count is rejected.
            int argumentCount = command.ParseArgumentList().Count;
            switch (argumentCount)
            {
                case 0:
                    // Query the last service date.
                    responseSender(CommandDescriptor.CommandName, SicsResponseArgument.CreateForDate(_lastServiceDate.Value.Value));
                    break;
                case 3:
                    // Set the last service date.
                    DateTime lastServiceDate;
                    if (!command.TryGetDate(out lastServiceDate))
                    {
                        responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                        break;
                    }

                    // The user scope wraps the assignment so the audit entry made by the setter is
                    // attributed within it. The Ack is sent only after the value is stored.
                    using (new ServiceAuditTrailUserScope())
                    {
                        _lastServiceDate.Value = lastServiceDate;
                        responseSender(CommandDescriptor.CommandName, SicsStatus.Ack);
                    }

                    break;

                default:
                    responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                    break;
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
