using System;
using System.Collections.Generic;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

// ReSharper disable CheckNamespace
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Requests the printer type.
    /// </summary>
    /// <remarks>
    /// Prototype: XU0005
    /// Type of command: S
    /// Description: Requests the printer.
    ///
    /// First accessory list item:
    /// A "<hardware identification>"
    ///
    /// </remarks>
    public class XU0005Action : ISicsCommandAction
    {
        /// <summary>
        /// Command description.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor XU0005Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0005");

        /// <summary>
        /// Fixed constant sent as the only value after the OK status, so every terminal answers
        /// this command with the same identification.
        /// </summary>
        public const string HardwareId = "77003021";

        /// <summary>
        /// Runs a PRIRONOR-SICS primitive command.
        /// </summary>
        /// <param name="command">PRIRONOR-SICS command.</param>
        /// <param name="responseSender">Delegate to send the response.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> givenArguments = command.ParseArgumentList();
            // The command takes no parameters. Any argument gets the illegal-command response, and
            // nothing else is sent.
            if (givenArguments.Count > 0)
            {
                responseSender(XU0005Descriptor.CommandName, Responses.Illegal);
                return;
            }

            // The response is the OK status followed by the identification as the second argument.
            // Clients read the values by position.
            string arguments =
                new SicsCommandBuilder()
                    .AddArgument(Responses.Ok)
                    .AddArgument(HardwareId)
                    .BuildArguments();

            responseSender(XU0005Descriptor.CommandName, arguments);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return XU0005Descriptor; }
        }
    }

}
