using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

// ReSharper disable once CheckNamespace
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Read the enabled services.
    /// </summary>
    /// <remarks>
    /// Prototype: XU1009
    /// Type of command: S
    /// Description: Gets the enabled services.
    ///
    /// Response to the given prototype:
    /// XU1009 A <<value>>
    ///
    /// <<value>> is a 8 bit mask where the bits have the following definition:
    /// - bit 0 (LSB): LabX service
    /// - bit 1: PRIRONOR-SICS service
    /// - bit 2: Web service
    ///
    /// E.g. "XU1009 A 5" in case if LabX and Web service are enabled
    /// 
    /// </remarks>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "SIU", Justification = "XU is well known command name")]
    public class XU1009Action : ISicsCommandAction
    {
        /// <summary>
        /// Command description.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable.")]
        public static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU1009");

        /// <summary>
        /// Gets the command descriptor.
        /// </summary>
        /// <value>The command descriptor.</value>
        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Execute command.
        /// </summary>
        /// <param name="command">Command to execute.</param>
        /// <param name="responseSender">Response sender delegate.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // This is a query only, so any argument is rejected before the settings are read.
            if (command.ParseArgumentList().Count > 0)
            {
                responseSender(Descriptor.CommandName, Responses.Illegal);
                return;
            }

            // The mask is rebuilt from the current settings on every request. Nothing is cached.
            int enabledServices = CalculateEnabledServices();

            // Invariant culture keeps the mask as plain digits whatever the terminal locale is,
            // e.g. "5".
            string response =
                new SicsCommandBuilder()
                    .AddArgument(Responses.Ok)
                    .AddArgument(enabledServices.ToString(CultureInfo.InvariantCulture))
                .BuildArguments();

            responseSender(Descriptor.CommandName, response);
        }

        /// <summary>
        /// A service counts as enabled whenever its mode is anything other than Off. Example: LabX
        /// and web service on gives 1 | 4 = 5, all three give 7, and none gives 0.
        /// </summary>
        private static int CalculateEnabledServices()
        {
            ServiceActivated serviceActivated = ServiceActivated.None;

            if (SystemSettings.Communication.LabXMode != LabXMode.Inactive)
            {
                serviceActivated |= ServiceActivated.LabX;
            }

            if (SystemSettings.Communication.MtSicsMode != MtSicsMode.Inactive)
            {
                serviceActivated |= ServiceActivated.MtSics;
            }

            if (SystemSettings.Communication.WebServiceMode != WebServiceMode.Inactive)
            {
                serviceActivated |= ServiceActivated.WebService;
            }

            return (int) serviceActivated;
        }

        /// <summary>
        /// These values are the bits on the wire, so renumbering them changes what clients decode.
        /// Each must stay a distinct power of two so that OR-ing combines them without overlap.
        /// </summary>
        [Flags]
        private enum ServiceActivated
        {
            None = 0,
            LabX = 1,
            MtSics = 2,
            WebService = 4
        }
    }
}
