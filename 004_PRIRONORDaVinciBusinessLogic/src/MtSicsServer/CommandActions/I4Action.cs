/*
 * Answers the I4 request with the accepted code and the terminal serial number in double quotes,
 * or with the parameter-not-accepted code when the request carries any argument. The accepted
 * reply is built in a public static method, so code outside Execute can send the same answer
 * through any CommandSender.
 */
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the SICS command I4 (device serial number).
    /// </summary>
    public class I4Action : ISicsCommandAction
    {
        #region Fields

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I4Descriptor = new SicsCommandDescriptor("I4", 0);

        #endregion

        /// <summary>
        /// Sends A, a space and the serial number wrapped in double quotes; for example, serial
        /// number 1234 gives A "1234".
        /// </summary>
        public static void SendAcceptResponse(CommandSender responseSender)
        {
            responseSender(I4Descriptor.CommandName, PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.SicsResponseArgument.Accepted + " \"" + TypeDataSettings.TerminalSerialNumber + "\"");
        }

        #region ISicsCommandAction implementation

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Arguments are not allowed, so any parsed argument leads to the L reply below.
            if (command.ParseArgumentList().Count == 0)
            {
                SendAcceptResponse(responseSender);
            }
            else
            {
                responseSender(I4Descriptor.CommandName, PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.SicsResponseArgument.ParameterNotAccepted);
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return I4Descriptor;
            }
        }

        #endregion

        #region Constructors

        public I4Action()
        {
        }

        #endregion
    }
}
