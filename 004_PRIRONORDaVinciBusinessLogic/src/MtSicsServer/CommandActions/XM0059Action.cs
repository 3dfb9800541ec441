/*
 * Handles the XM0059 command, which runs one powder dosing pass with a powder test head and
 * answers either with the net weight and duration or with a command-specific error. Execute checks
 * four arguments, refuses a second job while one is running, checks the attached head and the
 * ionizer, builds the process parameters, and then creates and starts the process with
 * OnPowderDosingProcessFinished as its completion callback. The fields _responseSender and
 * _powderDosingProcess describe the running job. A non-null sender marks a job as active, and the
 * completion handler clears both fields. RequestCancel uses the same marker to decide whether to
 * cancel the process or report completion at once.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Globalization;
    using System.Linq;
    using BusinessLogic.Antistatic;
    using BusinessLogic.Dosing;
    using BusinessLogic.Dosing.Configuration;
    using BusinessLogic.Dosing.DosingHead;
    using BusinessLogic.Dosing.DosingProcess;
    using BusinessLogic.Dosing.DosingProcess.Configuration;
    using Devices.Loadcell.Generated;
    using log4net;
    using Base.Process;
    using Base.Progress;
    using Spectra.BaseFramework;
    using Spectra.BaseFramework.Exceptions;
    using Spectra.MtSics.Core;
    using Spectra.MtSics.Core.SicsConfiguration;
    using Spectra.MtSics.Server;

    public class XM0059Action : CancelableSicsCommandActionBase
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(XM0059Action));

        private static readonly SicsCommandDescriptor CommandDescriptor = SicsCommandDescriptor.FromPellaLixPCommand("XM0059");

        private readonly IDosingProcessFactory _dosingProcessFactory;
        private readonly IPowderDosingTestHeadDataService _powderDosingTestHeadDataService;
        private readonly IAntistaticService _antistaticService;

        /// <summary>
        /// Inclusive bounds for the tolerance argument: 0.1 and 40.0 are accepted. A value of 0.09
        /// or 40.01 makes ValidateAndGetArguments return false, and the command answers "L".
        /// </summary>
        private const decimal MinAllowedTolerance = 0.1M;
        private const decimal MaxAllowedTolerance = 40.0M;
        /// <summary>
        /// Execute sets this just before the sender, and OnPowderDosingProcessFinished reads and
        /// clears it. RequestCancel dereferences it whenever _responseSender is non-null, so the
        /// two fields must be set and cleared together.
        /// </summary>
        private IProcess<DosingProcessAbortReason, DosingProcessStepIdentifier> _powderDosingProcess;
        private CommandSender _responseSender;
        
        public XM0059Action(
            IDosingProcessFactory dosingProcessFactory, 
            IPowderDosingTestHeadDataService powderDosingTestHeadDataService,
            IAntistaticService antistaticService) : base(CommandDescriptor)
        {
            _dosingProcessFactory = dosingProcessFactory.ThrowIfNull(nameof(dosingProcessFactory));
            _powderDosingTestHeadDataService = powderDosingTestHeadDataService.ThrowIfNull(nameof(powderDosingTestHeadDataService));
            _antistaticService = antistaticService.ThrowIfNull(nameof(antistaticService));
        }

        /// <summary>
        /// With an active job, cancelling is passed to the process, and the caller's callback runs
        /// only when the process reports that cancelling has finished. If starting the cancel fails
        /// with a SpectraException, only a warning is logged and the callback still waits for the
        /// process to end. Without a job the callback runs at once.
        /// </summary>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            if (_responseSender != null)
            {
                _powderDosingProcess.Cancel(
                    onCancelStarted: (cancelStartedResult) => cancelStartedResult.HandleWithNotCompleted(
                        handleCompleted: (completed) => { },
                        handleNotCompleted: (notCompleted) =>
                        {
                            try
                            {
                                // Rethrowing turns the not-completed result back into an exception
                                // so it can be logged. Exceptions of other types are not caught by
                                // this handler.
                                notCompleted.RethrowException();
                            }
                            catch (SpectraException e)
                            {
                                Logger.WarnFormat("Cancel start failed. {0}. Cancel completed callback will be invoked when the powder dosing process finishes.", e.GetFullMessage());
                            }
                        }),
                    onCancelFinished: () => InvokeCancelCompletedCallback(cancelCompletedCallback));

                return;
            }

            InvokeCancelCompletedCallback(cancelCompletedCallback);
        }

        /// <summary>
        /// A null callback is allowed; cancelling then completes without any notification.
        /// </summary>
        private static void InvokeCancelCompletedCallback(Action cancelCompletedCallback)
        {
            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            decimal tolerance;
            bool isIonizerEnabled;
            bool concludingHome;
            bool useLastVialDetectPosition;
            // Arguments are checked before the busy check, so a malformed command gets "L" even
            // while a job is running.
            if (!ValidateAndGetArguments(command, out tolerance, out isIonizerEnabled, out concludingHome, out useLastVialDetectPosition))
            {
                responseSender(CommandDescriptor.CommandName, "L");

                return;
            }

            // A non-null sender means an earlier XM0059 job has not finished. The new request is
            // answered "I", and the running job and its sender are left as they are.
            if (_responseSender != null)
            {
                responseSender(CommandDescriptor.CommandName, "I");

                return;
            }

            String responseArguments;

            // This check comes before the lookup of a compatible head, so a foreign head is
            // reported as DosingHeadNotSupported. Only when it passes does an empty id below mean
            // NoDosingHeadAttached.
            if (_powderDosingTestHeadDataService.IsIncompatibleDosingHeadAttached(DosingHeadLocation.DosingModule))
            {
                responseArguments = CreateErrorResponseArguments(XM0059Error.DosingHeadNotSupported);
                responseSender(Descriptor.CommandName, responseArguments);

                return;
            }

            var headId = _powderDosingTestHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule); 
            if (headId == Guid.Empty)
            {
                responseArguments = CreateErrorResponseArguments(XM0059Error.NoDosingHeadAttached);
                responseSender(Descriptor.CommandName, responseArguments);

                return;
            }

            // The ionizer kit is required only when the second argument enabled it; otherwise its
            // connection state is not checked.
            if (isIonizerEnabled && !_antistaticService.IsAntistaticKitConnected)
            {
                responseArguments = CreateErrorResponseArguments(XM0059Error.NoIonizerConnected);
                responseSender(Descriptor.CommandName, responseArguments);

                return;
            }
            
            // The position and antistatic configurations are built anew for each command. Of
            // these, only the ionizer flag comes from the command.
            var dosingPositionConfigurationDefaultsProvider = new DosingPositionConfigurationDefaultsProvider();
            var dosingPositionConfiguration = new DosingPositionConfiguration(
                dosingPositionConfigurationDefaultsProvider,
                true,
                false,
                true,
                null,
                null);

            var antistaticConfiguration = new AntistaticConfiguration(isIonizerEnabled, false, null, null);

            // Only tolerance, concludingHome, useLastVialDetectPosition and the head id come from
            // the command or the attached head (the ionizer flag enters through the antistatic
            // configuration). All other arguments are fixed values.
            var parameters = new DosingProcessParameters(
                DosingProcessType.Powder,
                0.050M,
                0M,
                tolerance,
                concludingHome,
                true,
                useLastVialDetectPosition,
                DosingLiftAction.MoveToHome,
                dosingPositionConfiguration,
                antistaticConfiguration,
                DosingHeadType.PowderTest,
                headId,
                true);
            
            // A new process is created for each accepted command; no earlier instance is reused.
            _powderDosingProcess = _dosingProcessFactory.CreateDosingProcess(parameters);
            // The sender must be stored before the process starts, because the completion handler
            // reads it, and once the process exists, so a cancel that finds a job finds its process.
            // The "B" reply tells the controller the command is accepted and a final reply will follow.
            _responseSender = responseSender;
            _responseSender(Descriptor.CommandName, "B");

            // The final reply for the job is sent from OnPowderDosingProcessFinished, not from
            // Execute.
            _powderDosingProcess.Execute(OnPowderDosingProcessFinished);
        }

        private void OnPowderDosingProcessFinished(ProcessOutcome processOutcome)
        {
            // Everything needed is copied into locals before both fields are cleared. The job
            // therefore counts as finished before any reply is sent or any exception is thrown: a
            // new XM0059 is accepted, and RequestCancel no longer reaches this process.
            var responseSender = _responseSender;
            var processException = _powderDosingProcess.Exception;
            // Only results of type DosingProcessResult are requested. SingleOrDefault gives null
            // when there is none and throws when there is more than one.
            var dosingProcessResult = _powderDosingProcess.GetResults(typeof(DosingProcessResult))
                    .SingleOrDefault()
                as DosingProcessResult;
            var dosingProcessAbortReason = _powderDosingProcess.AbortReason;
            _responseSender = null;
            _powderDosingProcess = null;

            String responseArguments;

            switch (processOutcome)
            {
                case ProcessOutcome.Success:
                {
                    // A success without a result is thrown as an error instead of being answered.
                    if (dosingProcessResult == null)
                    {
                        throw new InvalidOperationException("DosingProcessResult is null");
                    }

                    responseArguments = CreateSuccessResponseArguments(dosingProcessResult.MainResult.DisplayWeight, dosingProcessResult.DosingDurationInS);
                    responseSender(Descriptor.CommandName, responseArguments);

                    break;
                }
                case ProcessOutcome.NotCompleted:
                {
                    // NotCompleted gets the same "I" reply that Execute gives a busy command.
                    responseSender(Descriptor.CommandName, "I");

                    break;
                }
                // Only this outcome reports an abort reason. With a reason set, it is mapped to an
                // XM0059 error; a reason without a mapping throws from the converter instead.
                // Without a reason the reply is "I".
                case ProcessOutcome.InvalidProcessControllerState:
                {
                    if (dosingProcessAbortReason.HasValue)
                    {
                        responseArguments = CreateErrorResponseArguments(dosingProcessAbortReason.Value);
                        responseSender(Descriptor.CommandName, responseArguments);

                        break;
                    }

                    responseSender(Descriptor.CommandName, "I");

                    break;
                }
                case ProcessOutcome.Exception:
                {
                    // The process exception is logged and then rethrown, so this handler sends no
                    // reply for this outcome.
                    Logger.Error("OnPowderDosingProcessFinished() failed.", processException);

                    throw processException;
                }
                default:
                {
                    var errorMessage = String.Format(
                        CultureInfo.InvariantCulture,
                        "ProcessOutcome {0} is not supported.",
                        processOutcome);

                    throw new ArgumentOutOfRangeException(errorMessage);
                }
            }
        }

        /// <summary>
        /// Requires exactly four arguments in this order: a decimal tolerance, then three booleans
        /// for the ionizer, concluding home and use of the last vial detect position. The out
        /// values are reset first so they are defined even on failure. Any parse failure or a
        /// tolerance outside 0.1 to 40.0 returns false.
        /// </summary>
        private static bool ValidateAndGetArguments(SicsCommand command, out decimal tolerance, out bool isIonizerEnabled, out bool concludingHome, out bool useLastVialDetectPosition)
        {
            tolerance = 0.0M;
            concludingHome = false;
            isIonizerEnabled = false;
            useLastVialDetectPosition = false;

            var arguments = command.ParseArgumentList();
            if (arguments.Count != 4
                || !command.TryGetDecimalArgument(0, out tolerance)
                || !command.TryGetBoolArgument(1, out isIonizerEnabled)
                || !command.TryGetBoolArgument(2, out concludingHome)
                || !command.TryGetBoolArgument(3, out useLastVialDetectPosition))
            {
                return false;
            }

            if (tolerance < MinAllowedTolerance || tolerance > MaxAllowedTolerance)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds "A", then the net value right-aligned in ten characters with invariant
        /// formatting, then the unit text and the duration in whole seconds, separated by single
        /// spaces. For example, a net value that prints as 12.5 with 30 s gives "A", six spaces and
        /// "12.5", the unit, then "30".
        /// </summary>
        private static String CreateSuccessResponseArguments(FullWeightSample weight, UInt32 dosingDurationInS)
        {
            var weightUnit = Devices.Utilities.WeightUnitStringMapper.GetAsciiStringValue(weight.Properties.Unit);
            var responseArgument = String.Format(
                CultureInfo.InvariantCulture,
                "{0} {1,10} {2} {3}",
                "A",
                weight.NetValue.Value,
                weightUnit,
                dosingDurationInS);

            return responseArgument;
        }

        /// <summary>
        /// Abort reasons take two steps: the converter turns the reason into an XM0059Error, then
        /// the overload below builds the reply.
        /// </summary>
        private static String CreateErrorResponseArguments(DosingProcessAbortReason dosingProcessAbortReason)
        {
            var error = dosingProcessAbortReason.ToXM0059Error();
            var responseArguments = CreateErrorResponseArguments(error);

            return responseArguments;
        }

        /// <summary>
        /// The reply carries the error code together with its text from XM0059ErrorConverter;
        /// SicsResponseArgument does the final formatting.
        /// </summary>
        private static String CreateErrorResponseArguments(XM0059Error error)
        {
            var errorMessage = error.ToDescription();
            var errorResponse = SicsResponseArgument.CreateCommandSpecificError(error, errorMessage);

            return errorResponse;
        }
    }
}
