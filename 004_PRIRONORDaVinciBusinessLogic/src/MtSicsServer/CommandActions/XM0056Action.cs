using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess.Configuration;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Handles one XM0056 job at a time. A second Execute while a job runs is answered with "I"
    /// instead of queuing.
    /// </summary>
    public class XM0056Action : CancelableSicsCommandActionBase
    {
        /// <summary>
        /// Every reply of this action is tagged with the command name taken from this descriptor.
        /// </summary>
        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0056");
        private static readonly ILog Logger = LogManager.GetLogger(typeof (XM0056Action));

        /// <summary>
        /// Each dependency passes through ThrowIfNull with its parameter name before it is stored;
        /// the two head data services are queried in powder-then-liquid order to choose the process
        /// type.
        /// </summary>
        private readonly IDosingProcessFactory _dosingProcessFactory;
        private readonly IPowderDosingHeadDataService _powderDosingHeadDataService;
        private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
        private readonly IDosingLiftService _dosingLiftService;

        /// <summary>
        /// Reply channel of the running job, kept so the finish handler can answer the command that
        /// started the process.
        /// </summary>
        private CommandSender _responseSender;
        /// <summary>
        /// Accumulates every cancel callback requested during one job; it is cleared together with
        /// the other job fields when the process finishes.
        /// </summary>
        private Action _cancelCompletedCallback;

        /// <summary>
        /// Holds the running process whether it doses powder or liquid; it is null whenever
        /// _responseSender is null.
        /// </summary>
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _powderDosingProcess;

        public XM0056Action(IDosingProcessFactory dosingProcessFactory, IPowderDosingHeadDataService powderDosingHeadDataService, ILiquidDosingHeadDataService liquidDosingHeadDataService, IDosingLiftService dosingLiftService)
            : base(CommandDescriptor)
        {
            _dosingProcessFactory = dosingProcessFactory.ThrowIfNull("dosingProcessFactory");
            _powderDosingHeadDataService = powderDosingHeadDataService.ThrowIfNull("powderDosingHeadDataService");
            _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
            _dosingLiftService = dosingLiftService.ThrowIfNull("dosingLiftService");
        }

        /// <summary>
        /// If a job is running, the callback is only recorded and the process is asked to cancel,
        /// so the caller is notified later from OnPowderDosingProcessFinished. If no job is
        /// running, the callback runs at once.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            Logger.Info("XM0056.RequestCancel");

            // A non-null response sender marks a running job. It is set just after the process is
            // created and cleared when the process finishes, so it doubles as the busy flag.
            if (_responseSender != null)
            {
                Logger.Info("Cancel powder dosing process");
                // Uses += so that two cancel requests during the same job are both invoked, once
                // each, when the process ends.
                _cancelCompletedCallback += cancelCompletedCallback;
                _powderDosingProcess.Cancel();
            }
            else
            {
                // With no running job there is nothing to wait for, so the caller is released
                // immediately.
                InvokeCancelCompletedCallbackWithInfo(cancelCompletedCallback, "No powder dosing process to cancel.");
            }
        }

        /// <summary>
        /// The steps run in a fixed order: argument parsing ("L" on failure), busy check ("I"),
        /// head compatibility, then fixed position range and head selection. Only after every check
        /// passes is a process created and started, so a rejected command leaves no job state
        /// behind.
        /// </summary>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            decimal targetWeightInG;
            decimal lowerTolerance;
            decimal upperTolerance;
            bool isIonizerEnabled;
            bool concludingHome;
            bool openAutoDoorsWhenFinished;
            bool useZeroInsteadOfTare;
            bool isSafePosEnabled;
            bool withoutRfidAccess;
            bool isVialDetectEnabled;
            bool useLastVialDetectPositionIfVialDetectIsEnabled;
            int? dosingPosition; // null: For use lastVialDetectPosition; otherwise it is the fixed dosing position to be used

            // On success every out value is filled, including dosingPosition, which is non-null
            // only when vial detection is off.
            if (!ValidateAndGetArguments(command,
                out targetWeightInG, out lowerTolerance, out upperTolerance, out isIonizerEnabled, out concludingHome,
                out openAutoDoorsWhenFinished, out useZeroInsteadOfTare, out isSafePosEnabled, out withoutRfidAccess,
                out isVialDetectEnabled, out useLastVialDetectPositionIfVialDetectIsEnabled, out dosingPosition))
            {
                // Malformed arguments are rejected before the busy check, so a bad command gets
                // "L" even while a job runs.
                responseSender(CommandDescriptor.CommandName, "L");
                return;
            }

            if (_responseSender != null)
            {
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            // A module counts as usable if at least one of the two services reports no
            // incompatible head there. The command fails with DosingHeadNotSupported only when
            // both report an incompatible head.
            var isPowderDosingHeadAttached = !_powderDosingHeadDataService.IsIncompatibleDosingHeadAttached(DosingHeadLocation.DosingModule);
            var isLiquidDosingHeadAttached = !_liquidDosingHeadDataService.IsIncompatibleDosingHeadAttached(DosingHeadLocation.DosingModule);
            if (!isPowderDosingHeadAttached && !isLiquidDosingHeadAttached)
            {
                string errorPayloadInvalidDosingHead = CreateErrorResponseArguments(XM0056Error.DosingHeadNotSupported);
                responseSender(Descriptor.CommandName, errorPayloadInvalidDosingHead);
                return;
            }

            // The range check applies only to a fixed position, because a null position means the
            // last vial detect position will be used instead.
            if (dosingPosition != null) // if dosing position has been specified, validate it first
            {
                // Accepts 0 through the lift maximum inclusive. For example, with a maximum of 50,
                // a position of 50 passes, while 51 or -1 is answered with an E reply.
                if (dosingPosition.Value < 0 || (decimal)dosingPosition.Value > _dosingLiftService.GetMaximumPosition())
                {
                    var errorDescription = XM0056ErrorConverter.ToDescription(XM0056Error.InvalidDosingLiftPosition);
                    // Builds the same "E <code> \"<description>\"" shape that
                    // CreateErrorResponseArguments produces.
                    var errorPayload = string.Format(CultureInfo.InvariantCulture, "{0} {1} \"{2}\"", "E",
                        (int)XM0056Error.InvalidDosingLiftPosition, errorDescription);
                    responseSender(Descriptor.CommandName, errorPayload);
                    return;
                }
            }

            DosingProcessType dosingProcessType;
            // Guid.Empty means no compatible head of that kind. Powder is tried first, so powder
            // wins if both services report a head.
            Guid dosingHeadId = _powderDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
            if (dosingHeadId != Guid.Empty)
            {
                dosingProcessType = DosingProcessType.Powder;
            }
            else
            {
                dosingHeadId = _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
                if (dosingHeadId != Guid.Empty)
                {
                    dosingProcessType = DosingProcessType.Liquid;
                }
                else
                {
                    // This case is reached when a head passed the compatibility check but neither
                    // service returns a compatible head id.
                    var errorPayloadInvalidDosingHead = CreateErrorResponseArguments(XM0056Error.NoDosingHeadAttached);
                    responseSender(Descriptor.CommandName, errorPayloadInvalidDosingHead);
                    return;
                }
            }

            // The head type always follows the chosen process type, so the parameters never pair a
            // powder process with a liquid head.
            var dosingHeadType = dosingProcessType == DosingProcessType.Powder ? DosingHeadType.Powder : DosingHeadType.Liquid;
            var sensorPosition = new DosingPositionConfigurationDefaultsProvider();
            // The fixed position is passed as a decimal. It is null only when vial detection was
            // enabled, because ValidateAndGetArguments sets dosingPosition only in the other
            // branch.
            var dosingPositionConfig = new DosingPositionConfiguration(
                sensorPosition,
                isVialDetectEnabled,
                false,
                isSafePosEnabled,
                dosingPosition == null
                        ? null
                        : (decimal?)dosingPosition.Value,
                null);

            // Only the ionizer flag comes from the command; the other antistatic options are fixed
            // to false and null.
            var antistaticConfig = new AntistaticConfiguration(isIonizerEnabled, false, null, null);

            // Mixes the parsed flags with fixed values: two constant true flags, the
            // MoveToLastValidPosition lift action, and the position, antistatic and head settings
            // built above.
            var processParameters = new DosingProcessParameters(dosingProcessType, targetWeightInG, lowerTolerance,
                    upperTolerance, concludingHome, openAutoDoorsWhenFinished, useZeroInsteadOfTare, true, withoutRfidAccess,
                    useLastVialDetectPositionIfVialDetectIsEnabled, DosingLiftAction.MoveToLastValidPosition, dosingPositionConfig, antistaticConfig, 
                    dosingHeadType, dosingHeadId, true);

            _powderDosingProcess = _dosingProcessFactory.CreateDosingProcess(processParameters);
            // Stored once the process exists, before "B" is sent and before the process starts, so
            // a cancel that finds a job always finds its process to cancel.
            _responseSender = responseSender;
            _responseSender(Descriptor.CommandName, "B");
            // The process reports its outcome through OnPowderDosingProcessFinished, which sends
            // the final reply for this command.
            _powderDosingProcess.Execute(OnPowderDosingProcessFinished);
        }

        /// <summary>
        /// Copies the job fields and the process's exception, result and abort reason into locals,
        /// then clears the fields before replying. The job is therefore marked finished before the
        /// reply goes out or any exception is thrown, and a following Execute is not refused as
        /// busy.
        /// </summary>
        private void OnPowderDosingProcessFinished(ProcessOutcome processOutcome)
        {
            Logger.InfoFormat("OnPowderDosingProcessFinished({0})", processOutcome);

            CommandSender responseSender = _responseSender;
            Action cancelCompletedCallback = _cancelCompletedCallback;
            var dosingProcessException = _powderDosingProcess.Exception;
            // SingleOrDefault yields null when no result is reported and throws if more than one
            // is; the as cast also yields null for a result of another type.
            var dosingProcessResult = _powderDosingProcess.GetResults(typeof(DosingProcessResult)).SingleOrDefault() as DosingProcessResult;
            var dosingProcessAbortReason = _powderDosingProcess.AbortReason;
            _responseSender = null;
            _powderDosingProcess = null;
            _cancelCompletedCallback = null;

            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                    // A successful outcome is expected to carry a result; without one no reply is
                    // sent and the handler throws.
                    if (dosingProcessResult == null)
                    {
                        throw new InvalidOperationException("DosingProcessResult is null");
                    }

                    var payload = CreateSuccessResponseArguments(dosingProcessResult.MainResult.DisplayWeight, dosingProcessResult.DosingDurationInS);
                    responseSender(Descriptor.CommandName, payload);
                    // Pending cancel callbacks are released even on success, because a cancel can
                    // arrive after the process has already finished its work.
                    InvokeCancelCompletedCallbackWithInfo(cancelCompletedCallback, "Dosing process succeeded.");
                    break;

                case ProcessOutcome.Canceled:
                    responseSender(Descriptor.CommandName, "I");
                    InvokeCancelCompletedCallbackWithInfo(cancelCompletedCallback, "Dosing process canceled.");
                    break;

                case ProcessOutcome.Abort:
                    // The abort reason is nullable; without a reason the reply falls back to "I",
                    // the same reply used for a cancel.
                    if (dosingProcessAbortReason != null)
                    {
                        var payloadAbort = CreateErrorResponseArguments(dosingProcessAbortReason.GetValueOrDefault());
                        responseSender(Descriptor.CommandName, payloadAbort);
                    }
                    else
                    {
                        responseSender(Descriptor.CommandName, "I");
                    }

                    InvokeCancelCompletedCallbackWithInfo(cancelCompletedCallback, "Dosing process aborted.");
                    break;

                case ProcessOutcome.Exception:
                    // The stored process exception is rethrown with no reply sent; the job fields
                    // are already cleared, so the action accepts new commands afterwards.
                    throw dosingProcessException;

                default:
                    string message = String.Format(CultureInfo.InvariantCulture, "ProcessOutcome {0} is not supported.", processOutcome);
                    // Any outcome not listed above, such as a value added to the enum later, ends
                    // in an exception rather than a silent missing reply.
                    throw new ArgumentOutOfRangeException(message);
            }
        }

        /// <summary>
        /// A null callback is skipped without logging, so the info message appears only when
        /// someone is actually waiting for the cancel.
        /// </summary>
        private static void InvokeCancelCompletedCallbackWithInfo(Action cancelCompletedCallback, string infoMessage)
        {
            if (cancelCompletedCallback != null)
            {
                Logger.InfoFormat("InvokeCancelCompletedCallbackWithInfo() {0}", infoMessage);
                cancelCompletedCallback();
            }
        }

        /// <summary>
        /// Bounds for the tolerance arguments; only the lower tolerance is checked against the
        /// minimum and only the upper against the maximum.
        /// </summary>
        private static readonly decimal MinAllowedTolerance = 0.0M;
        private static readonly decimal MaxAllowedTolerance = 100.0M;

        /// <summary>
        /// Argument layout by index: 0 target weight, 1 and 2 tolerances, 3 to 9 flags, and 10
        /// either a bool or an int depending on index 9. It returns false on any mismatch; the out
        /// values are then ignored by Execute.
        /// </summary>
        private static bool ValidateAndGetArguments(SicsCommand command, out decimal targetWeightInG, out decimal lowerTolerance, out decimal upperTolerance,
            out bool isIonizerEnabled, out bool concludingHome, out bool openAutoDoorsWhenFinished, out bool useZeroInsteadOfTare,
            out bool isSafePosEnabled, out bool withoutRfidAccess, out bool isVialDetectEnabled, out bool useLastVialDetectPositionIfVialDetectIsEnabled, out int? dosingPosition)
        {
            // Every out parameter gets a value up front because the first failing check returns
            // early, before later TryGet calls could assign theirs.
            targetWeightInG = 0;
            lowerTolerance = 0;
            upperTolerance = 0;
            concludingHome = false;
            openAutoDoorsWhenFinished = true;
            useZeroInsteadOfTare = false;
            isIonizerEnabled = false;
            isSafePosEnabled = false;
            withoutRfidAccess = false;
            isVialDetectEnabled = false;
            useLastVialDetectPositionIfVialDetectIsEnabled = false;
            dosingPosition = null;

            var arguments = command.ParseArgumentList();
            // Exactly eleven arguments are required; 10 or 12 fail. The checks short-circuit, so
            // parsing stops at the first argument that cannot be read.
            if (arguments.Count != 11
                || !command.TryGetDecimalArgument(0, out targetWeightInG)
                || !command.TryGetDecimalArgument(1, out lowerTolerance)
                || !command.TryGetDecimalArgument(2, out upperTolerance)
                || !command.TryGetBoolArgument(3, out isIonizerEnabled)
                || !command.TryGetBoolArgument(4, out concludingHome)
                || !command.TryGetBoolArgument(5, out openAutoDoorsWhenFinished)
                || !command.TryGetBoolArgument(6, out useZeroInsteadOfTare)
                || !command.TryGetBoolArgument(7, out isSafePosEnabled)
                || !command.TryGetBoolArgument(8, out withoutRfidAccess)
                || !command.TryGetBoolArgument(9, out isVialDetectEnabled))
            {
                return false;
            }

            // Index 10 changes meaning with index 9. When vial detection is on it is read as a
            // bool choosing the last vial detect position; when it is off it is read as an int
            // fixed dosing position, which Execute later range-checks.
            if (isVialDetectEnabled)
            {
                if (!command.TryGetBoolArgument(10, out useLastVialDetectPositionIfVialDetectIsEnabled))
                {
                    return false;
                }
            }
            else
            {
                int tempDosingPosition;
                if (!command.TryGetIntArgument(10, out tempDosingPosition))
                {
                    return false;
                }

                dosingPosition = tempDosingPosition;
            }

            // Example: lower -0.1 or upper 100.5 is rejected, while lower 0 and upper 100 pass. No
            // other relation between the two tolerances is checked here.
            if (lowerTolerance < MinAllowedTolerance
                || upperTolerance > MaxAllowedTolerance)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Formats "A", the net value right-aligned in ten characters, the unit text and the
        /// duration in seconds. For example, 1.2345 with unit text g and 12 s gives "A     1.2345 g
        /// 12": four pad spaces before the six-character number.
        /// </summary>
        private static string CreateSuccessResponseArguments(FullWeightSample weight, uint dosingDurationInS)
        {
            var weightUnitString = WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit);

            var response = string.Format(CultureInfo.InvariantCulture, "{0} {1,10} {2} {3}", "A",
                weight.NetValue.Value, weightUnitString, dosingDurationInS);
            return response;
        }

        /// <summary>
        /// Unmapped abort reasons make ToXM0056Error throw NotSupportedException, which then
        /// propagates out of the finish handler instead of producing a reply.
        /// </summary>
        private static string CreateErrorResponseArguments(DosingProcessAbortReason dosingProcessAbortReason)
        {
            var xm0056Error = dosingProcessAbortReason.ToXM0056Error();
            var response = CreateErrorResponseArguments(xm0056Error);
            return response;
        }

        /// <summary>
        /// The code is written as the enum's integer value, followed by its description in double
        /// quotes, e.g. "E &lt;code&gt; \"Tare overload\"".
        /// </summary>
        private static string CreateErrorResponseArguments(XM0056Error xm0056Error)
        {
            var errorDescription = xm0056Error.ToDescription();
            var response = string.Format(CultureInfo.InvariantCulture, "{0} {1} \"{2}\"", "E", (int)xm0056Error, errorDescription);
            return response;
        }
    }

    /// <summary>
    /// Maps dosing process abort reasons one to one onto XM0056 error codes, except that the powder
    /// and liquid flow reasons share one code. Any reason not listed throws.
    /// </summary>
    internal static class DosingProcessAbortReasonConverter
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Simple enum mapping")]
        public static XM0056Error ToXM0056Error(this DosingProcessAbortReason dosingProcessAbortReason)
        {
            switch (dosingProcessAbortReason)
            {
                case DosingProcessAbortReason.DosingLiftBlocked:
                    return XM0056Error.DosingLiftBlocked;

                case DosingProcessAbortReason.DosingLiftOverload:
                    return XM0056Error.DosingLiftOverload;

                case DosingProcessAbortReason.NoVialDetected:
                    return XM0056Error.NoVialDetected;

                case DosingProcessAbortReason.DosingPositionNotReachable:
                    return XM0056Error.DosingPositionNotReachable;

                case DosingProcessAbortReason.TareNegativeGrossWeight:
                    return XM0056Error.TareNegativeGrossWeight;

                case DosingProcessAbortReason.TareUnderload:
                    return XM0056Error.TareUnderload;

                case DosingProcessAbortReason.TareOverload:
                    return XM0056Error.TareOverload;

                case DosingProcessAbortReason.TareAborted:
                    return XM0056Error.TareAborted;

                case DosingProcessAbortReason.TargetWeightPlusTareWeightExceedBalanceCapacity:
                    return XM0056Error.TargetWeightPlusTareWeightExceedBalanceCapacity;

                case DosingProcessAbortReason.RfidTagError:
                    return XM0056Error.RfidTagError;

                case DosingProcessAbortReason.HeadCouplingOperationError:
                    return XM0056Error.DosingHeadCouplingOperationError;

                case DosingProcessAbortReason.PowderTooHard:
                    return XM0056Error.PowderTooHard;

                case DosingProcessAbortReason.PowderFlowTooLow:
                // Powder and liquid flow failures share the XM0056 code SubstanceFlowTooLow, so
                // the client cannot tell the two apart from the code.
                case DosingProcessAbortReason.LiquidFlowTooLow:
                    return XM0056Error.SubstanceFlowTooLow;

                case DosingProcessAbortReason.DosingUnderload:
                    return XM0056Error.DosingUnderload;

                case DosingProcessAbortReason.DosingOverload:
                    return XM0056Error.DosingOverload;

                case DosingProcessAbortReason.DosingError:
                    return XM0056Error.DosingError;

                case DosingProcessAbortReason.CaptureWeightNotStable:
                    return XM0056Error.CaptureWeightNotStable;

                case DosingProcessAbortReason.CaptureWeightOverload:
                    return XM0056Error.CaptureWeightOverload;

                case DosingProcessAbortReason.CaptureWeightUnderload:
                    return XM0056Error.CaptureWeightUnderload;

                case DosingProcessAbortReason.CaptureWeightFailed:
                    return XM0056Error.CaptureWeightFailed;

                case DosingProcessAbortReason.PumpError:
                    return XM0056Error.PumpError;

                case DosingProcessAbortReason.StaticDetectionFailed:
                    return XM0056Error.StaticDetectionFailed;

                case DosingProcessAbortReason.CaptureWeightAlibiError:
                    return XM0056Error.CaptureWeightAlibiError;

                case DosingProcessAbortReason.CaptureWeightAlibiBusy:
                    return XM0056Error.CaptureWeightAlibiBusy;

                case DosingProcessAbortReason.PersistingFailed:
                    return XM0056Error.PersistingFailed;

                default:
                    // Reasons without a case are reported as NotSupportedException rather than
                    // mapped to a generic code.
                    string message = String.Format(CultureInfo.InvariantCulture, "Dosing process abort reason {0} is not supported.", dosingProcessAbortReason);
                    throw new NotSupportedException(message);
            }
        }
    }

    /// <summary>
    /// Supplies the quoted text for every XM0056Error that Execute or the abort mapping can
    /// produce, including the codes Execute raises directly: NoDosingHeadAttached,
    /// DosingHeadNotSupported and InvalidDosingLiftPosition.
    /// </summary>
    internal static class XM0056ErrorConverter
    {
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static string ToDescription(this XM0056Error xm0056Error)
        {
            switch (xm0056Error)
            {
                case XM0056Error.NoDosingHeadAttached:
                    return "No dosing head attached";

                case XM0056Error.DosingHeadNotSupported:
                    return "Dosing head not supported";

                case XM0056Error.DosingLimitReached:
                    return "Dosing limit reached";

                case XM0056Error.NoIonizerConnected:
                    return "No ionizer connected";

                case XM0056Error.DosingLiftBlocked:
                    return "Dosing lift blocked";

                case XM0056Error.DosingLiftOverload:
                    return "Dosing lift overload";

                case XM0056Error.NoVialDetected:
                    return "No vial detected";

                case XM0056Error.TareNegativeGrossWeight:
                    return "Tare negative gross weight";

                case XM0056Error.TareUnderload:
                    return "Tare underload";

                case XM0056Error.TareOverload:
                    return "Tare overload";

                case XM0056Error.TareAborted:
                    return "Tare aborted";

                case XM0056Error.TargetWeightPlusTareWeightExceedBalanceCapacity:
                    return "Target plus tare weight exceed balance capacity";

                case XM0056Error.DosingHeadCouplingOperationError:
                    return "Dosing head coupling operation error";

                case XM0056Error.RfidTagError:
                    return "RFID tag error";

                case XM0056Error.PowderTooHard:
                    return "Powder too hard";

                case XM0056Error.SubstanceFlowTooLow:
                    return "Substance flow too low";

                case XM0056Error.DosingUnderload:
                    return "Dosing underload";

                case XM0056Error.DosingOverload:
                    return "Dosing overload";

                case XM0056Error.DosingError:
                    return "Generic dosing error";

                case XM0056Error.CaptureWeightNotStable:
                    return "Capture weight not stable";

                case XM0056Error.CaptureWeightOverload:
                    return "Capture weight overload";

                case XM0056Error.CaptureWeightUnderload:
                    return "Capture weight underload";

                case XM0056Error.CaptureWeightFailed:
                    return "Capture weight failed";

                case XM0056Error.PumpError:
                    return "Pump error";

                case XM0056Error.InvalidDosingLiftPosition:
                    return "Invalid dosing lift position";

                case XM0056Error.DosingPositionNotReachable:
                    return "Dosing position not reachable";

                case XM0056Error.StaticDetectionFailed:
                    return "Static detection failed";

                case XM0056Error.CaptureWeightAlibiError:
                    return "Capture weight aborted with an alibi error";

                case XM0056Error.CaptureWeightAlibiBusy:
                    return "Capture weight aborted with an alibi busy";

                case XM0056Error.PersistingFailed:
                    return "Persisting has failed";

                default:
                    // An error code without a description throws, so a new XM0056Error value needs
                    // a case here before it can be sent.
                    string message = String.Format(CultureInfo.InvariantCulture, "XM0056 error {0} is not supported.", xm0056Error);
                    throw new NotSupportedException(message);
            }
        }
    }
}
