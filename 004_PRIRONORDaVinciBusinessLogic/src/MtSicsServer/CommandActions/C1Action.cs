/*
 * Handles the C1 command, which starts the configured user adjustment and, for external
 * adjustments, reports the test weight to the client. Execute runs a chain of guards; each
 * rejection answers "L" or "I" and returns early. Only after all guards pass does it store the
 * caller's sender in the shared ResponseSender property and hand off to the base class. The
 * HandleAdjustmentStartResult and HandleAdjustmentState overrides then reply through that stored
 * sender. HandleAdjustmentState is the only one that sends weight strings, and it does so only
 * while an ExternalAdjustment is in execution, since every weight helper throws otherwise.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Configuration;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Monitoring;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using AdjustmentType = PRIRONOR.DaVinci.Base.AdjustmentType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>Represents the C1 SICS command used to trigger external verification adjustment.</summary>
    public class C1Action : C1C3ActionBase
    {
        private readonly IServiceModeController _serviceModeController;
        /// <summary>
        /// One logger is shared by all C1Action instances; it records why a request was refused.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(C1Action));

        /// <summary>Gets the common command descriptor for this command.</summary>
        /// <value>The static <see cref="SicsCommandDescriptor"/> instance for this command.</value>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("C1", 2);

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Action" /> class.
        /// </summary>
        /// <param name="adjustmentLauncher">The adjustment launcher.</param>
        /// <param name="adjustmentService">The adjustment service.</param>
        /// <param name="mtSicsConfiguration">The PRIRONOR-SICS configuration.</param>
        /// <param name="daVinciApplication">The DaVinci application.</param>
        /// <param name="serviceModeController">Service mode controller.</param>
        /// <param name="worker">a worker instance for the awaiting of the device state.</param>
        public C1Action(IAdjustmentLauncher adjustmentLauncher,
                        IAdjustmentService adjustmentService,
                        IMtSicsAdjustmentConfiguration mtSicsConfiguration,
                        IDaVinciApplication daVinciApplication,
                        IServiceModeController serviceModeController,
                        IWorker worker)
            : base(adjustmentLauncher, adjustmentService, mtSicsConfiguration, daVinciApplication, worker, CommandDescriptor)
        {
            // Unlike the other dependencies, this one is kept here rather than passed to the base,
            // because only Execute's service-activity guard uses it.
            _serviceModeController = ParameterHelper.ThrowIfNull(serviceModeController, "serviceModeController");
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The PRIRONOR-SICS command.</param>
        /// <param name="responseSender">The command sender used for response invocation.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // C1 takes no arguments, so any argument at all is answered with "L". This check comes
            // first, so a malformed command gets "L" even when the device is busy or in service.
            if (command.ParseArgumentList().Any())
            {
                responseSender(Descriptor.CommandName, "L");
                return;
            }

            if (_serviceModeController.IsServiceActive)
            {
                Log.Warn("C1: Execution of the configured user adjustment is not allowed while service activity is ongoing.");
                responseSender(Descriptor.CommandName, "I");
                return;
            }
            
            // Nothing can be started when no adjustment type is configured, or when the
            // application reports a bridge error.
            if (AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.None ||
                DaVinciApplication.OperationState == OperationState.BridgeError)
            {
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // The permission check applies only to external adjustments. Internal ones go on
            // without it.
            if (AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External && !ServiceLocator.Default.GetInstance<IPermissionService>().IsPermitted(Operation.ExecuteExternalAdjustments))
            {
                Log.Error("C1: No permission to execute external adjustment.");
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // An external adjustment needs a stored weight definition with a nonzero value.
            // LoadTestWeightDefinition returns null for zero, and without a weight the later state
            // handling would throw.
            if (AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External 
                && LoadTestWeightDefinition() == null)
            {
                Log.Error("C1: External weight not defined by command M19.");
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // A non-null ResponseSender means a C1 started by this instance still owns the reply
            // channel, so a second request is refused instead of overwriting it.
            if (ResponseSender != null)
            {
                Log.Error("C1: Another adjustment is already running.");
                responseSender(Descriptor.CommandName, "I");
                return;
            }

            // The sender must be stored before base.Execute, because the start-result and state
            // handlers reply only through ResponseSender.
            ResponseSender = responseSender;
            base.Execute(command, responseSender);
        }

        /// <summary>
        /// Handles the state of the adjustment. Adds processing for the external adjustment states.
        /// </summary>
        /// <param name="adjustmentState">The state of the adjustment.</param>
        protected override void HandleAdjustmentState(AdjustmentState adjustmentState)
        {
            // Internal adjustments send nothing beyond the start reply, so every state is ignored
            // for them.
            if (AdjustmentInExecution.AdjustmentType != AdjustmentType.External)
            {
                return;
            }

            switch (adjustmentState)
            {
                case AdjustmentState.ChecksStarted:
                    // SetTestWeight has to run before BuildWeightParameterString, which throws
                    // while the adjustment has no TestWeight or unit.
                    SetTestWeight();

                    // At this state the reply carries a zero value, formatted in the test weight's
                    // unit.
                    ResponseSender(CommandDescriptor.CommandName, BuildWeightParameterString(0.0m));
                    break;
                case AdjustmentState.ChangeWeightPosition:

                    ResponseSender(CommandDescriptor.CommandName, BuildWeightParameterString(0.0m));
                    break;
                case AdjustmentState.ExecutionStarted:
                    // The load cell is updated first, then the reply reports the test weight's
                    // actual value. For example, a 200 g definition produces a reply built from
                    // 200 and g.
                    UpdateLoadcellWithCurrentTestWeight();

                    ResponseSender(CommandDescriptor.CommandName, BuildWeightParameterString(GetWeightValue()));
                    break;
            }
        }

        /// <summary>
        /// Handles the adjustment start result.
        /// </summary>
        /// <param name="adjustmentStartResult">The <see cref="AdjustmentStartResult"/> indicating the state of the adjustment start.</param>
        protected override void HandleAdjustmentStartResult(AdjustmentStartResult adjustmentStartResult)
        {
            // The sender is copied into a local. The continuation lambda below then keeps the
            // original sender even if ResponseSender is cleared or replaced later.
            var commandSender = ResponseSender;
            if (commandSender == null)
                return;

            // A pending start counts as success, so the client gets "B" either way.
            if (adjustmentStartResult == AdjustmentStartResult.Success || adjustmentStartResult == AdjustmentStartResult.StartPending)
            {
                commandSender(CommandDescriptor.CommandName, "B");
                
                if (AdjustmentService.AdjustmentConfiguration.AdjustmentType == AdjustmentType.External)
                {
                    // For external adjustments, the launcher is asked to continue. If it reports
                    // that it could not continue, the client receives "I".
                    AdjustmentLauncher.ContinueExternalAdjustment((continued) =>
                        {
                            if (!continued)
                                commandSender(CommandDescriptor.CommandName, "I");
                        });
                }
            }
            else
            {
                // On a failed start, ResponseSender is cleared so the guard in Execute accepts the
                // next C1.
                commandSender(CommandDescriptor.CommandName, "I");
                ResponseSender = null;
            }
        }

        private void SetTestWeight()
        {
            // SetTestWeight, UpdateLoadcellWithCurrentTestWeight, GetWeightValue and
            // BuildWeightParameterString all fetch AdjustmentInExecution as an ExternalAdjustment
            // and throw when the cast fails. HandleAdjustmentState filters on the adjustment type
            // first.
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;
            
            if (externalAdjustment == null)
            {
                Log.Error("Only valid on external adjustments.");
                throw new InvalidOperationException("Not an external adjustment.");
            }

            // A fresh test weight is built from the stored definition on every call, so the
            // adjustment sees the definition as it is at this moment.
            externalAdjustment.SetTestWeight(LoadTestWeightDefinition(), false);
        }

        /// <summary>
        /// Returns null unless the configured type is External and the stored weight value is
        /// nonzero. Otherwise it builds a transient test weight, using the definition's
        /// ModificationId for both factory arguments. The value and unit are copied into both the
        /// nominal and actual fields, so a 200 g definition yields nominal 200 g and actual 200 g.
        /// The name is the translated text shortened with Truncate(22), and the next calibration
        /// date is today's date.
        /// </summary>
        private ITestWeight LoadTestWeightDefinition()
        {
            var configuration = AdjustmentService.AdjustmentConfiguration;

            if (configuration.AdjustmentType == AdjustmentType.External)
            {
                var externalWeightDefinition = MtSicsAdjustmentConfiguration.LoadExternalAdjustmentWeightDefinition();
                if (externalWeightDefinition.WeightValue != 0m)
                {
                    var testWeight = TestWeightFactory.CreateIndividualTransientTestWeight(externalWeightDefinition.ModificationId, externalWeightDefinition.ModificationId);
                    testWeight.Name = LocalizationHelper.Translate("{MtSicsTestWeightName}").Truncate(22);
                    testWeight.NominalWeight = externalWeightDefinition.WeightValue;
                    testWeight.NominalWeightUnit = externalWeightDefinition.Unit;
                    testWeight.WeightClass = WeightClass.MtSics;
                    testWeight.ActualWeight = externalWeightDefinition.WeightValue;
                    testWeight.ActualWeightUnit = externalWeightDefinition.Unit;
                    testWeight.NextCalibrationDate = DateTime.Now.Date;

                    return testWeight;
                }
            }

            return null;
        }

        private void UpdateLoadcellWithCurrentTestWeight()
        {
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;

            if (externalAdjustment == null)
            {
                Log.Error("Only valid on external adjustments.");
                throw new InvalidOperationException("Not an external adjustment.");
            }

            externalAdjustment.UpdateLoadcellWithCurrentTestWeight();
        }

        /// <summary>
        /// Throws when there is no test weight or no actual weight, so callers never receive a
        /// default zero in place of a missing value.
        /// </summary>
        private decimal GetWeightValue()
        {
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;
            
            if (externalAdjustment?.TestWeight == null || externalAdjustment.TestWeight.ActualWeight == null)
            {
                Log.Error("Actual weight should be available.");
                throw new InvalidOperationException("Actual weight not set.");
            }

            return externalAdjustment.TestWeight.ActualWeight.Value;
        }

        /// <summary>
        /// Builds one quoted argument: the weight formatted to the unit's precision, left-padded to
        /// 10 characters, then a space and the unit's ASCII text. If the formatting gave "200.00"
        /// in grams, four spaces would precede it, followed by " g". A value longer than 10
        /// characters is left unpadded by PadLeft.
        /// </summary>
        private string BuildWeightParameterString(decimal weightValue)
        {
            var externalAdjustment = AdjustmentInExecution as ExternalAdjustment;

            if (externalAdjustment?.TestWeight == null || externalAdjustment.TestWeight.ActualWeightUnit == null)
            {
                Log.Error("Actual weight should be available.");
                throw new InvalidOperationException("Actual weight not set.");
            }

            var weightUnit = externalAdjustment.TestWeight.ActualWeightUnit.Value;

            var command = new SicsCommandBuilder();
            var weightString = WeightHelper.GetFormattedWeight(weightValue, weightUnit.GetPrecision());
            // The padding keeps the number right-aligned in a fixed-width field ahead of the unit.
            command.AddQuotedArgument(weightString.PadLeft(10) + " " + WeightUnitStringMapper.GetAsciiStringValue(weightUnit));

            return command.BuildArguments();
        }
    }
}
