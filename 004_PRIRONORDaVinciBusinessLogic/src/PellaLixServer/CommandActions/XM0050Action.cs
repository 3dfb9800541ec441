using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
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
    using PRIRONOR.DaVinci.Devices.MtRpc.Engineering;
    using PRIRONOR.Spectra.BaseFramework;

    using PRIRONOR.Spectra.PellaLix.Core;
    using PRIRONOR.Spectra.PellaLix.Server;

    using CommandSender = PRIRONOR.Spectra.PellaLix.Server.CommandSender;
    using LiquidControlSettings = PRIRONOR.DaVinci.Devices.Engineering.LiquidControlSettings;
    using LiquidControlOperationRefusedException = PRIRONOR.DaVinci.Devices.Engineering.LiquidControlOperationRefusedException;

    #endregion // Using Directives

    public class XM0050Action : ISicsCommandAction
    {
        #region Constants and Fields

        private static readonly SicsCommandDescriptor CommandDescriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XM0050");

        private readonly ILiquidControlService _liquidControlService;

        #endregion // Constants and Fields

        #region Constructor

        public XM0050Action(ILiquidControlService liquidControlService)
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

        /// <summary>
        /// Null settings after successful validation mean no arguments were given, so the call
        /// becomes a read.
        /// </summary>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            LiquidControlSettings settings;
            var isValid = ValidateAndGetArguments(command, out settings);
            if (!isValid)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
                return;
            }

            try
            {
                if (settings != null)
                {
                    WriteSettings(responseSender, settings);
                }
                else
                {
                    ReadSettings(responseSender);
                }
            }
            catch (LiquidControlOperationRefusedException)
            {
                responseSender.Invoke(CommandDescriptor.CommandName, "I");
            }
            catch (LiquidControlInvalidParamException)
            {
                // Values that pass the checks here can still be rejected by the service, and that
                // rejection gets the same L reply as malformed arguments.
                responseSender.Invoke(CommandDescriptor.CommandName, "L");
            }
        }

        #endregion // Public Methods

        #region Non-Public Methods

        private void WriteSettings(CommandSender responseSender, LiquidControlSettings settings)
        {
            // A is sent only after the set call returns. If the call throws, Execute's catch
            // replies instead.
            _liquidControlService.SetLiquidControlSettings(settings);

            responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        private void ReadSettings(CommandSender responseSender)
        {
            var settings = _liquidControlService.GetLiquidControlSettings();

            // The reply order matches the write argument order, e.g. "A 1.5 50 0.2 10". Invariant
            // culture keeps decimal points as dots.
            var response = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1} {2} {3} {4}",
                "A",
                settings.InitialLength,
                settings.DutyCycle,
                settings.DropDuration,
                settings.DropFrequency);
            responseSender.Invoke(CommandDescriptor.CommandName, response);
        }

        /// <summary>
        /// Zero arguments is valid and leaves settings null, meaning a read. Otherwise exactly four
        /// arguments are needed, typed decimal, uint, decimal, uint in that order. The count is
        /// tested first and || short-circuits, so nothing is parsed when the count is wrong.
        /// </summary>
        private static bool ValidateAndGetArguments(SicsCommand command, out LiquidControlSettings settings)
        {
            settings = null;

            var arguments = command.ParseArgumentList();
            if (arguments.Count == 0)
            {
                return true;
            }

            decimal initialLength;
            uint dutyCycle;
            decimal dropDuration;
            uint dropFrequency;

            if (arguments.Count != 4 ||
                !command.TryGetDecimalArgument(0, out initialLength) ||
                !command.TryGetUInt32Argument(1, out dutyCycle) ||
                !command.TryGetDecimalArgument(2, out dropDuration) ||
                !command.TryGetUInt32Argument(3, out dropFrequency))
            {
                return false;
            }

            // Duty cycle is limited to 0 through 100 inclusive: 100 passes and 101 returns false.
            // The other three values get no range check here.
            if (dutyCycle > 100)
            {
                return false;
            }

            // Settings are built only after every check has passed, so non-null settings always
            // mean a write.
            settings = new LiquidControlSettings(initialLength, dutyCycle, dropDuration, dropFrequency);

            return true;
        }

        #endregion // Non-Public Methods
    }
}
