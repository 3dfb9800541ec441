using PRIRONOR.DaVinci.Base;

using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// SICS Command Action for the command XA1004 (Read/Set serial number). 
    /// </summary>
    public class XA1004Action : ISicsCommandAction
    {
        /// <summary>
        /// The command descriptor for XA1004.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public readonly static SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XA1004");

        private readonly ServiceAuditTrailParameter<string> _serialNumber;

        /// <summary>
        /// Initializes a new instance of the XA1004Action class.
        /// </summary>
        public XA1004Action()
        {
            // The getter and setter go through TypeDataSettings.TerminalSerialNumber. The audit
            // trail parameter records the change under the given action and parameter keys, and
            // the identity function passes the value through unchanged for display.
            _serialNumber = new ServiceAuditTrailParameter<string>("{ServiceAuditTrailActionSerialNumberChanged}",
                                                        "{ServiceAuditTrailParameterSerialNumber}",
                                                        () => TypeDataSettings.TerminalSerialNumber,
                                                        x => TypeDataSettings.TerminalSerialNumber = x,
                                                        x => x);
        }


        #region ISicsCommandAction Members

        /// <summary>
        /// Executes the action by sending responses to the sender.
        /// </summary>
        /// <param name="command">Specifies the command to be executed.</param>
        /// <param name="responseSender">Specifies the response sender.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Zero arguments means a query and one argument means a set. Anything more answers "L"
            // and changes nothing.
            var argCount = command.ParseArgumentList().Count;

            if (argCount > 1)
            {
                /* More than one argument is not allowed */
                responseSender(CommandDescriptor.CommandName, "L");
            }
            else if (argCount == 0)
            {
                /* Query Serial Number */
                responseSender(CommandDescriptor.CommandName, SicsResponseArgument.CreateForStrings(_serialNumber.Value));
            }
            else
            {
                string serialNumber;
                // The serial number is read as a string argument limited to 12. If reading fails,
                // the command answers "L" and the stored value stays unchanged.
                if (!command.TryGetString(0, 12, out serialNumber))
                {
                    responseSender(CommandDescriptor.CommandName, "L");
                    return;
                }

                /* Set Serial Number */
                using (new ServiceAuditTrailUserScope())
                {
                    _serialNumber.Value = serialNumber;
                    responseSender(CommandDescriptor.CommandName, "A");
                }
            }
        }

        /// <summary>
        /// Gets the SicsCommandDescriptor describing the command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }
 
        #endregion
    }
}
