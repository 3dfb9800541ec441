using System;
using System.Diagnostics.CodeAnalysis;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;


namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// An action to query or set the next service date.
    /// </summary>
    public class XM1002Action : ISicsCommandAction
    {
        /// <summary>
        /// The XM1002 command descriptor.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM1002");

        /// <summary>
        /// Resolved once in the constructor. The setter closure below uses it on every change of
        /// the next service date.
        /// </summary>
        private readonly IServiceHistoryService _serviceHistoryService;

        /// <summary>
        /// The audit trail parameter which is tracked in this action.
        /// </summary>
        private readonly ServiceAuditTrailParameter<DateTime?> _nextServiceDate;


        /// <summary>
        /// Initializes a new instance of the <see cref="XM1002Action"/> class.
        /// </summary>
        public XM1002Action()
        {
            _serviceHistoryService = ServiceLocator.Default.GetInstance<IServiceHistoryService>();

            // Setting the date also calls CreateNewEntry on the service history after the setting
            // is stored, so each change adds a history entry as well as an audit record.
            _nextServiceDate = new ServiceAuditTrailParameter<DateTime?>(
                "{ServiceAuditTrailActionNextServiceDateChanged}",
                "{ServiceAuditTrailParameterNextServiceDate}",
                () => TypeDataSettings.Service.NextServiceDate,
                x => { 
                    TypeDataSettings.Service.NextServiceDate = x;
                    _serviceHistoryService.CreateNewEntry();
                },
                x => x.HasValue ? x.Value.ToDateString() : string.Empty);
        }

        /// <summary>
        /// Executes the command action.
        /// </summary>
        /// <param name="command">The received SICS command.</param>
        /// <param name="responseSender">The response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Zero arguments queries the date and three arguments set it through TryGetDate. Any
            // other count is answered with an argument error.
            int argumentCount = command.ParseArgumentList().Count;
            switch (argumentCount)
            {
                case 0:
                    // Query the next service date.
                    responseSender(CommandDescriptor.CommandName, SicsResponseArgument.CreateForDate(_nextServiceDate.Value.Value));
                    break;
                case 3:
                    // Set the next service date.
                    DateTime nextServiceDate;
                    if (!command.TryGetDate(out nextServiceDate))
                    {
                        responseSender(CommandDescriptor.CommandName, SicsStatus.ErrorInvalidCommandArguments);
                        break;
                    }

                    // The assignment runs inside the user scope so both the audit record and the
                    // history entry are made within it. The Ack follows the write.
                    using (new ServiceAuditTrailUserScope())
                    {
                        _nextServiceDate.Value = nextServiceDate;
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
