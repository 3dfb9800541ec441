/*
 * Handles the M19 adjustment-weight command: with no arguments it reports the stored external
 * adjustment weight, with a value and a unit it validates and stores a new one, and any other
 * argument count gets "L". A write passes in order through a permission check, parsing, a range
 * check against the loadcell's minimum and maximum adjustment weight, and finally a save inside a
 * lock transaction scope. A missing permission or an aborted transaction answers "I", while
 * malformed or out-of-range input answers "L". The stored definition is read through the
 * adjustment configuration both for queries and for the change check before saving.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;

using log4net;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Transactions;

using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// PRIRONOR-SICS M19.
    /// </summary>
    /// 
    /// <remarks>
    /// The Adjustment Weight can be queried, set and changed using the M19 command.
    /// </remarks>
    public class M19Action : ISicsCommandAction
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("M19", 2);
        private static readonly ILog Logger = LogManager.GetLogger(typeof(M19Action));

        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ILockTransactionScopeFactory _lockTransactionScopeFactory;
        private readonly IMtSicsAdjustmentConfiguration _mtSicsConfiguration;

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <exception cref="ArgumentNullException"><paramref name="loadcellSettings"/> or <paramref name="lockTransactionScopeFactory"/> or <paramref name="mtSicsConfiguration"/> is a null reference</exception>
        public M19Action(
            ILoadcellSettings loadcellSettings,
            ILockTransactionScopeFactory lockTransactionScopeFactory,
            IMtSicsAdjustmentConfiguration mtSicsConfiguration)
        {
            _loadcellSettings = loadcellSettings.ThrowIfNull("loadcellSettings");
            _lockTransactionScopeFactory = lockTransactionScopeFactory.ThrowIfNull("lockTransactionScopeFactory");
            _mtSicsConfiguration = mtSicsConfiguration.ThrowIfNull("mtSicsConfiguration");
        }

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            var arguments = command.ParseArgumentList();

            switch (arguments.Count)
            {
                case 0:
                    RespondCurrentSettings(responseSender);
                    break;
                case 2:
                    WriteSettingsAndSendResponse(arguments.ToArray(), responseSender);
                    break;
                // One argument, or three or more, lands here.
                default:
                    responseSender(CommandDescriptor.CommandName, "L");
                    break;
            }
        }

        private void RespondCurrentSettings(CommandSender responseSender)
        {
            var adjustmentWeight = _mtSicsConfiguration.LoadExternalAdjustmentWeightDefinition();
            var weightString = adjustmentWeight.ToMtSicsWeightString();

            var response = new SicsCommandBuilder().AddArgument("A")
                                                   .AddArgument(weightString)
                                                   .BuildArguments();
            responseSender(CommandDescriptor.CommandName, response);
        }

        private void WriteSettingsAndSendResponse(string[] arguments, CommandSender responseSender)
        {
            // Permission is checked before the arguments are parsed, so a user without
            // ConfigureRoutineTests gets "I" even for malformed input.
            if (!ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureRoutineTests))
            {
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            // The first argument is the numeric value and the second the unit text; a value that
            // does not parse or a unit mapped to Unknown answers "L".
            var weightValue = NumberHelper.ParseDecimalNormalized(arguments[0]);
            var unit = WeightUnitStringMapper.GetWeightUnit(arguments[1]);

            if (!weightValue.HasValue || unit == WeightUnit.Unknown)
            {
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            // Without both limits no range check is possible, so the write is logged and rejected
            // instead of stored unchecked.
            if (_loadcellSettings.MinExternalAdjustmentWeight == null
                || _loadcellSettings.MaxExternalAdjustmentWeight == null)
            {
                Logger.Error("Adjustment weight range not available.");
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            // Both limits are converted into the unit of the request so the comparison happens in
            // one unit; for example, a minimum stored as 1 kg is compared as 1000 when the request
            // is in g, and "500 g" is rejected.
            var lowerLimit = _loadcellSettings.MinExternalAdjustmentWeight.Unit
                .ConvertTo(unit, (decimal)(double)_loadcellSettings.MinExternalAdjustmentWeight.Weight);
            var upperLimit = _loadcellSettings.MaxExternalAdjustmentWeight.Unit
                .ConvertTo(unit, (decimal)(double)_loadcellSettings.MaxExternalAdjustmentWeight.Weight);
            // && binds before ||, so each bound is tested only when its conversion produced a
            // value; a limit that could not be converted is not enforced.
            if (lowerLimit.HasValue && weightValue < lowerLimit
                || upperLimit.HasValue && weightValue > upperLimit)
            {
                Logger.ErrorFormat(
                    CultureInfo.InvariantCulture,
                    "M19 value is out of range. ({0} {1}, valid range {2} {1} .. {3} {1}.",
                    weightValue, unit, lowerLimit, upperLimit);
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            try
            {
                var externalAdjustmentWeightDefinition = _mtSicsConfiguration.LoadExternalAdjustmentWeightDefinition();
                // Saving happens only when the value or unit differs from what is stored; an
                // unchanged request still answers "A" without opening a transaction.
                if ((externalAdjustmentWeightDefinition.WeightValue != weightValue.Value)
                    || (externalAdjustmentWeightDefinition.Unit != unit))
                {
                    using (var scope = _lockTransactionScopeFactory.CreateLockTransactionScope())
                    {
                        _mtSicsConfiguration.SaveExternalAdjustmentWeightDefinition(weightValue.Value, unit);
                        // Complete marks the scope as successful before disposal; a
                        // TransactionAbortedException raised anywhere in the try block is caught
                        // below and answered with "I".
                        scope.Complete();
                    }
                }

                responseSender(CommandDescriptor.CommandName, "A");
            }
            catch (TransactionAbortedException exc)
            {
                Logger.Error("Error in M19Action", exc);
                responseSender(CommandDescriptor.CommandName, "I");
            }
        }
    }
}
