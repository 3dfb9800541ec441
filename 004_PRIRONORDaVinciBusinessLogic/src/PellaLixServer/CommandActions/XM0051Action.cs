/*
 * Reads or sets the liquid control mode for the XM0051 command. Execute validates the arguments.
 * With none it reads the mode and replies "A" plus its integer value; with a single valid mode it
 * sets that mode and replies A. Bad arguments reply L, and a refusal by the liquid control service
 * replies I.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions;
using PRIRONOR.Spectra.PellaLix.Core;
using PRIRONOR.Spectra.PellaLix.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.PellaLixServer.CommandActions
{
    #region Using Directives

    using System;
    using System.Globalization;

    using log4net;

    using PRIRONOR.DaVinci.Devices.Engineering;
    using PRIRONOR.Spectra.BaseFramework;

    using PRIRONOR.Spectra.PellaLix.Core;
    using PRIRONOR.Spectra.PellaLix.Server;

    using CommandSender = PRIRONOR.Spectra.PellaLix.Server.CommandSender;

    #endregion // Using Directives

    public class XM0051Action : ISicsCommandAction
    {
        #region Constants and Fields

        private static readonly SicsCommandDescriptor CommandDescriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM0051");

        private readonly ILiquidControlService _liquidControlService;

        #endregion // Constants and Fields

        #region Constructor

        public XM0051Action(ILiquidControlService liquidControlService)
        {
            _liquidControlService = liquidControlService.ThrowIfNull("liquidControlService");
        }

        #endregion // Constructor

        #region Public Methods

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            LiquidControlMode? mode;
            bool isValid = ValidateAndGetModeArgument(command, out mode);

            if (!isValid)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            // A null mode after successful validation means no argument was given, so the call
            // becomes a read.
            try
            {
                if (mode != null)
                {
                    WriteSettings(responseSender, (LiquidControlMode)mode);
                }
                else
                {
                    ReadSettings(responseSender);
                }
            }
            catch (LiquidControlOperationRefusedException)
            {
                // Only refusal is translated into a reply; any other exception from the service
                // propagates out of Execute.
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
        }

        #endregion // Public Methods

        #region Non-Public Methods

        private void WriteSettings(CommandSender responseSender, LiquidControlMode mode)
        {
            // A is sent only after SetLiquidControlMode returns.
            _liquidControlService.SetLiquidControlMode(mode);

            responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        private void ReadSettings(CommandSender responseSender)
        {
            var mode = _liquidControlService.GetLiquidControlMode();

            // The mode is sent as its integer enum value, e.g. "A 1" for a mode whose value is 1.
            var response = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1}",
                "A",
                (int)mode);
            responseSender.Invoke(CommandDescriptor.CommandName, response);
        }

        /// <summary>
        /// Zero arguments means read and leaves mode null. Exactly one argument that parses as a
        /// LiquidControlMode means write. Any other count, or a value that does not parse, returns
        /// false.
        /// </summary>
        private static bool ValidateAndGetModeArgument(SicsCommand command, out LiquidControlMode? mode)
        {
            mode = null;

            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                return true;
            }

            LiquidControlMode modeArgument;
            if (arguments.Count == 1 && command.TryGetEnumArgument(0, out modeArgument))
            {
                mode = modeArgument;
                return true;
            }

            return false;
        }

        #endregion // Non-Public Methods
    }
}
