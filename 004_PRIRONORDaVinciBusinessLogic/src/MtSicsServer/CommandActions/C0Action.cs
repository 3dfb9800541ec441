/*
 * Handles the C0 command, which reads or writes the scale's adjustment setup as a mode (0 to 3)
 * and a weight type (0 internal, 1 external). Execute checks the bridge state and argument count,
 * then either builds a read reply from the adjustment service's current configuration or validates
 * the requested pair and turns it into a new or changed configuration. Mode and weight type are
 * derived from the configuration each time, so the same mapping drives both the read reply and the
 * "already set" check. Replies are "A" on success, "L" for bad or rejected arguments and "I" when
 * the scale cannot act.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using log4net;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public class C0Action : ISicsCommandAction
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(C0Action));

        /// <summary>
        /// One descriptor is shared by every instance and registers the action under "C0" with a
        /// standard response.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("C0", SicsCommandType.ActionWithStandardResponse);

        private readonly IAdjustmentService _adjustmentService;
        private readonly IMtSicsAdjustmentConfiguration _mtSicsConfiguration;
        private readonly ILoadcellSettings _loadcellSettings;

        public C0Action(IAdjustmentService adjustmentService, IMtSicsAdjustmentConfiguration mtSicsConfiguration, ILoadcellSettings loadcellSettings)
        {
            _adjustmentService = ParameterHelper.ThrowIfNull(adjustmentService, "adjustmentService");
            _mtSicsConfiguration = ParameterHelper.ThrowIfNull(mtSicsConfiguration, "mtSicsConfiguration");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return CommandDescriptor; }
        }

        /// <summary>
        /// Checks run in a fixed order: bridge error, argument count, read, value validation,
        /// no-change, busy adjustment, then write. Only the last step changes the configuration, so
        /// every earlier reply leaves it untouched.
        /// </summary>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            if (HasBridgeError)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            var args = command.ParseArgumentList();

            if (!ValidateArgumentsCount(args.Count))
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            var configuration = _adjustmentService.AdjustmentConfiguration;
            // Zero arguments is a read: an external configuration replies like A 0 1 "weight",
            // while demo or none replies A 3 0 "".
            if (args.Count == 0)
            {
                responseSender(Descriptor.CommandName, CreateReadResponse(configuration));
                return;
            }

            // A null parse result is rejected by ValidationEventArgs before .Value is used below.
            // args[1] exists because the count was checked to be 2.
            var mode = NumberHelper.ParseInt(args[0]);
            var weightType = NumberHelper.ParseInt(args[1]);

            if (!ValidationEventArgs(mode, weightType))
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            if (mode == 2)
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            // Compares against the current mapping. For example, an external configuration maps to
            // 0 1, so "C0 0 1" answers "A" without saving. An internal configuration that is due
            // maps to mode 2, so "C0 1 0" still goes on to write.
            if (GetMode(configuration) == mode && GetWeightType(configuration) == weightType)
            {
                responseSender(Descriptor.CommandName, "A");
                return;
            }

            if (_adjustmentService.IsExecuting)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // An InvalidOperationException thrown while building the configuration, for example by
            // CreateOrUpdateAdjustmentConfiguration, becomes an "I" reply.
            try
            {
                responseSender(Descriptor.CommandName, ExecuteAndCreateWriteResponse(mode.Value, weightType.Value));
            }
            catch (InvalidOperationException)
            {
                responseSender(Descriptor.CommandName, "I");
            }
        }

        private static bool ValidateArgumentsCount(int argumentsCount)
        {
            // Allow 0 args (parameter access) or exactly two (parameter value assignment)
            return (argumentsCount == 0) || (argumentsCount == 2);
        }

        private string CreateReadResponse(BaseAdjustmentConfiguration configuration)
        {
            return StringHelper.Format("{0} {1} {2} \"{3}\"", "A", GetMode(configuration), GetWeightType(configuration), GetTestWeight(configuration));
        }

        /// <summary>
        /// Demo and none both read as 3 and external as 0. Internal reads as 0, 1 or 2 depending on
        /// its triggers. Any other type throws InvalidOperationException.
        /// </summary>
        private static int GetMode(BaseAdjustmentConfiguration configuration)
        {
            switch (configuration.AdjustmentType)
            {
                case AdjustmentType.Demo:
                    return 3;
                case AdjustmentType.Internal:
                    return MapInternalAdjustmentTypeToMode(configuration);
                case AdjustmentType.External:
                    return 0; // Always off
                case AdjustmentType.None:
                    return 3;
                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// An internal type whose object is not an InternalAdjustmentConfiguration is logged and
        /// throws. With at least one trigger on, the mode is 2 when the trigger handler reports an
        /// adjustment due, and 1 otherwise or when no handler is registered.
        /// </summary>
        private static int MapInternalAdjustmentTypeToMode(BaseAdjustmentConfiguration configuration)
        {
            var internalAdjustmentConfiguration = configuration as InternalAdjustmentConfiguration;
            if (internalAdjustmentConfiguration == null)
            {
                Logger.Error("Internal adjustment configuration expected.");
                throw new InvalidOperationException();
            }

            if (AllTriggersAreDisabled(internalAdjustmentConfiguration))
            {
                return 0; // All off
            }

            return IsInternalAdjustmentDue ? 2 : 1; // CalibrationDue or AllOn
        }

        /// <summary>
        /// True only when temperature change, leveling and start time are all off.
        /// </summary>
        private static bool AllTriggersAreDisabled(InternalAdjustmentConfiguration internalAdjustmentConfiguration)
        {
            return !internalAdjustmentConfiguration.StartAfterTemperatureChange &&
                   !internalAdjustmentConfiguration.StartAfterLeveling &&
                   !internalAdjustmentConfiguration.HasStartTime;
        }

        /// <summary>
        /// Only external configurations report weight type 1; demo and none report 0, like
        /// internal.
        /// </summary>
        private static int GetWeightType(BaseAdjustmentConfiguration configuration)
        {
            return configuration.AdjustmentType == AdjustmentType.External ? 1 : 0;
        }

        /// <summary>
        /// Only external configurations have a test weight, loaded from the MT-SICS configuration
        /// and formatted as an MT-SICS weight string; all others give an empty string, shown as ""
        /// in the reply.
        /// </summary>
        private string GetTestWeight(BaseAdjustmentConfiguration adjustmentConfiguration)
        {
            if (adjustmentConfiguration.AdjustmentType == AdjustmentType.External)
            {
                var adjustmentWeight = _mtSicsConfiguration.LoadExternalAdjustmentWeightDefinition();
                return adjustmentWeight.ToMtSicsWeightString();
            }

            return string.Empty;
        }

        /// <summary>
        /// Permission and GWP approved mode are checked only here, after validation and the
        /// no-change check. A request matching the current setup therefore answers "A" even without
        /// the privilege.
        /// </summary>
        private string ExecuteAndCreateWriteResponse(int modeArg, int weightTypeArg)
        {
            if (CannotConfigureAdjustment)
            {
                Logger.Error("The adjustment cannot be configured: user has no privileges or GWP is enable.");
                return "I";
            }

            UpdateAdjustmentConfiguration(modeArg, weightTypeArg);

            return "A";
        }

        /// <summary>
        /// False when no IDaVinciApplication is registered, so a missing application does not block
        /// C0.
        /// </summary>
        private static bool HasBridgeError
        {
            get
            {
                IDaVinciApplication daVinciApplication;
                return ServiceLocator.Default.TryGetInstance(out daVinciApplication) && daVinciApplication.OperationState == OperationState.BridgeError;
            }
        }

        private static bool IsInternalAdjustmentDue
        {
            get
            {
                IAdjustmentTriggerHandler adjustmentTriggerHandler;
                return ServiceLocator.Default.TryGetInstance(out adjustmentTriggerHandler) && adjustmentTriggerHandler.IsInternalAdjustmentDue;
            }
        }

        /// <summary>
        /// Rules run in order, and the first failure logs and returns false. Rejected cases are:
        /// unparsed values, values out of range, mode 2, mode 1 with external weight, a weight type
        /// the loadcell does not allow, and on legal-for-trade scales 0 0 and mode 3. For example,
        /// "C0 3 1" passes on a non-LFT scale because mode 3 skips the loadcell checks.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private bool ValidationEventArgs(int? modeArg, int? weightTypeArg)
        {
            if (modeArg == null || weightTypeArg == null)
            {
                Logger.Error("The C0 parameter could not be parsed as numericals.");
                return false;
            }

            if (modeArg < 0 || modeArg > 3 || weightTypeArg < 0 || weightTypeArg > 1)
            {
                Logger.ErrorFormat(CultureInfo.InvariantCulture, "Check the C0 parameter range. (Mode= {0}, WeightType={1})", modeArg, weightTypeArg);
                return false;
            }

            if (modeArg == 2)
            {
                Logger.Error("The C0 parameter \"Mode\" cannot be set to 2, since this value is read-only.");
                return false;
            }

            if (modeArg == 1 && weightTypeArg == 1)
            {
                Logger.Error("C0 has an invalid parameter combination: It is not possible to have automatic calibration with external weights.");
                return false;
            }

            if (modeArg != 3)
            {
                if (weightTypeArg == 0 && !_loadcellSettings.IsInternalAdjustmentAllowed)
                {
                    Logger.Error("The C0 parameter \"WeightType\" cannot be set to 0, since internal adjustment is not allowed.");
                    return false;
                }
                if (weightTypeArg == 1 && !_loadcellSettings.IsExternalAdjustmentAllowed)
                {
                    Logger.Error("The C0 parameter \"WeightType\" cannot be set to 1, since external adjustment is not allowed.");
                    return false;
                }
            }

            if (IsLft &&  modeArg == 0 && weightTypeArg == 0)
            {
                Logger.Error("C0 has an invalid parameter combination: When LFT It is not possible to have manual calibration with internal weights.");
                return false;
            }

            if (IsLft && modeArg == 3)
            {
                Logger.Error("When LFT the C0 parameter \"Mode\" cannot be set to 3, since no adjustment is not allowed.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Read through the service locator, not from _loadcellSettings. False when no
        /// ILoadcellSettings is registered.
        /// </summary>
        private static bool IsLft
        {
            get
            {
                ILoadcellSettings loadcellSettings;
                return ServiceLocator.Default.TryGetInstance(out loadcellSettings) && loadcellSettings.IsLegalForTrade;
            }
        }

        /// <summary>
        /// True when the user lacks ConfigureSystem permission, or when a quality state service is
        /// registered and GWP approved mode is on. IPermissionService is fetched with GetInstance,
        /// not TryGetInstance.
        /// </summary>
        private static bool CannotConfigureAdjustment
        {
            get
            {
                IQualityStateService qualityStateService;
                return !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ConfigureSystem) ||
                    (ServiceLocator.Default.TryGetInstance(out qualityStateService) && qualityStateService.GwpApprovedModeEnabled);
            }
        }

        /// <summary>
        /// A new configuration is handed to the service through its setter, while a reused one is
        /// saved only when HasChanged is set.
        /// </summary>
        private void UpdateAdjustmentConfiguration(int modeArg, int weightTypeArg)
        {
            var configurationToUpdate = CreateOrUpdateAdjustmentConfiguration(_adjustmentService.AdjustmentConfiguration, modeArg, weightTypeArg);

            if (configurationToUpdate.IsNew)
            {
                _adjustmentService.AdjustmentConfiguration = configurationToUpdate;
            }
            else if (configurationToUpdate.HasChanged)
            {
                configurationToUpdate.Save();
            }
        }

        /// <summary>
        /// Mode 3 yields a fresh demo configuration whatever the weight type. Mode 1 keeps the
        /// current internal configuration or starts an empty one, then applies
        /// ApplyLastAdjustmentTriggers. Mode 0 with weight 0 does the same but clears both triggers
        /// and all three start times, which GetMode then reads as 0. Mode 0 with weight 1 gives an
        /// external configuration, and any other mode throws.
        /// </summary>
        private BaseAdjustmentConfiguration CreateOrUpdateAdjustmentConfiguration(BaseAdjustmentConfiguration configuration, int modeArg, int weightTypeArg)
        {
            if (modeArg == 3)
            {
                return _adjustmentService.CreateEmptyAdjustmentConfiguration(AdjustmentType.Demo);
            }

            if (modeArg == 1)
            {
                var internalAdjustmentConfiguration = GetInternalAdjustmentConfiguration(configuration);
                internalAdjustmentConfiguration.ApplyLastAdjustmentTriggers();
                return internalAdjustmentConfiguration;
            }

            if (modeArg == 0)
            {
                if (weightTypeArg == 0)
                {
                    var internalAdjustmentConfiguration = GetInternalAdjustmentConfiguration(configuration);
                    internalAdjustmentConfiguration.StartAfterLeveling = false;
                    internalAdjustmentConfiguration.StartAfterTemperatureChange = false;
                    internalAdjustmentConfiguration.StartTime1 = null;
                    internalAdjustmentConfiguration.StartTime2 = null;
                    internalAdjustmentConfiguration.StartTime3 = null;
                    return internalAdjustmentConfiguration;
                }

                return GetExternalAdjustmentConfiguration(configuration);
            }

            Logger.Error("No valid adjustment configuration could be created.");
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Reuses the current object when it is already external, otherwise asks the service for an
        /// empty external one.
        /// </summary>
        private BaseAdjustmentConfiguration GetExternalAdjustmentConfiguration(BaseAdjustmentConfiguration configuration)
        {
            return configuration.AdjustmentType == AdjustmentType.External ? configuration : _adjustmentService.CreateEmptyAdjustmentConfiguration(AdjustmentType.External);
        }

        /// <summary>
        /// Same reuse rule for internal. The result is cast to InternalAdjustmentConfiguration so
        /// its trigger properties can be set.
        /// </summary>
        private InternalAdjustmentConfiguration GetInternalAdjustmentConfiguration(BaseAdjustmentConfiguration configuration)
        {
            return (InternalAdjustmentConfiguration)(configuration.AdjustmentType == AdjustmentType.Internal ? configuration : _adjustmentService.CreateEmptyAdjustmentConfiguration(AdjustmentType.Internal));
        }
    }
}
