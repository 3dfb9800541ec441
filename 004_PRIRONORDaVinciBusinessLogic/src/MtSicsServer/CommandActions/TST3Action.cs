/*
 * Handles a SICS "TST3" execute request by running a sensitivity test with the built-in weight
 * through a lazily created controller, and reports progress through the sender passed with the
 * command. Execute answers "I" when a request is already pending or the routine-test facade
 * disallows a test. Otherwise it stores the sender and starts the controller with two callbacks.
 * StartedCallback answers "B" or "I", and CompletedCallback answers "A" with the formatted
 * deviation or "I", then clears the sender so a new request can be accepted. RequestCancel asks
 * the controller to stop and holds the caller's callback until completion.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the SICS "TST3" command for the RpcSicsServer (not for SICSServer).
    /// </summary>
    /// <remarks>Intended as replacement for the legacy TST command.</remarks>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "TST", Justification = "TST is well known command name")]
    public class TST3Action : ICancelableSicsCommandAction, IDisposable
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TST3Action));

        /// <summary>Command descriptor required by <see cref="ISicsCommandAction" />.</summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("TST3", SicsSupportedOperations.Execute);

        /// <summary>
        /// Set only on explicit disposal, so repeated Dispose calls do nothing after the first.
        /// </summary>
        private bool _disposed;
        private readonly IRoutineTestApplicationFacade _routineTestApplicationFacade;
        private readonly IDaVinciWeighingService _weighingService;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ITimerFactory _timerFactory;
        /// <summary>
        /// Created on the first accepted Execute and reused for every later request until disposal.
        /// </summary>
        private SensitivityTestWithBuiltInWeightController _sensitivityTestWithBuiltInWeightController;
        /// <summary>
        /// Non-null while a request is in progress; Execute uses it as the busy flag, and it is
        /// cleared when the test fails to start or completes.
        /// </summary>
        private CommandSender _responseSender;
        /// <summary>
        /// Multicast delegate, so several cancel requests during one run accumulate here and are
        /// all invoked together when the run ends.
        /// </summary>
        private Action _cancelCompletedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="TST3Action" /> class.
        /// </summary>
        public TST3Action(IRoutineTestApplicationFacade routineTestApplicationFacade, IDaVinciWeighingService weighingService, ILoadcellSettings loadcellSettings, ITimerFactory timerFactory)
        {
            _routineTestApplicationFacade = ParameterHelper.ThrowIfNull(routineTestApplicationFacade, "routineTestApplicationFacade");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _timerFactory = ParameterHelper.ThrowIfNull(timerFactory, "timerFactory");
        }

        /// <see cref="ISicsCommandAction" />
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // The busy check comes first so a second request gets "I" on its own sender without
            // replacing the stored sender of the running request.
            if (_responseSender != null)
            {
                Log.Error("TST3: Another sensitivity test with builtin weight is already running.");
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            if (!_routineTestApplicationFacade.CanExecuteRoutineTest)
            {
                Log.Error("TST3: The execution of a routine test is not allowed.");
                responseSender(CommandDescriptor.CommandName, "I");
                return;
            }

            // Stored before starting the controller because StartedCallback and CompletedCallback
            // answer through this field.
            _responseSender = responseSender;

            if (_sensitivityTestWithBuiltInWeightController == null)
            {
                // The built-in weight value is read only once, when the controller is created.
                WeightValue builtInWeights = _loadcellSettings.GetInternalWeightsValue();
                _sensitivityTestWithBuiltInWeightController = new SensitivityTestWithBuiltInWeightController(_routineTestApplicationFacade, _weighingService, builtInWeights, _timerFactory);
            }

            _sensitivityTestWithBuiltInWeightController.Execute(StartedCallback, CompletedCallback);
        }

        /// <see cref="ISicsCommandAction" />
        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return CommandDescriptor;
            }
        }

        #region ICancelableSicsCommandAction

        /// <see cref="ICancelableSicsCommandAction.RequestCancel" />
        public void RequestCancel(Action cancelCompletedCallback)
        {
            // The controller exists once any request was accepted, so this branch can also be
            // reached when no test is currently running.
            if (_sensitivityTestWithBuiltInWeightController != null)
            {
                // Registered before TryCancel so that a completion raised during cancellation
                // already finds the callback and releases it.
                _cancelCompletedCallback += cancelCompletedCallback;
                bool successfullyCanceled = _sensitivityTestWithBuiltInWeightController.TryCancel();
                // If TryCancel returned false, we are completed and can immediately continue
                if (!successfullyCanceled)
                {
                    InvokeCancelCompletedCallback();
                }
            }
            else
            {
                // Nothing was ever started, so the caller is released at once; a null callback is
                // skipped.
                if (cancelCompletedCallback != null)
                {
                    cancelCompletedCallback.Invoke();
                }
            }
        }

        #endregion ICancelableSicsCommandAction

        private void StartedCallback(bool started)
        {
            if (started)
            {
                _responseSender(CommandDescriptor.CommandName, "B");
            }
            else
            {
                _responseSender(CommandDescriptor.CommandName, "I");
                // Clears the busy state so a new TST3 request can be accepted after a failed
                // start.
                _responseSender = null;
            }
        }

        private void CompletedCallback(TestStepError testStepError, decimal? weightDeviation)
        {
            if (weightDeviation.HasValue)
            {
                // The deviation is right-aligned in a 10-character field inside quotes, e.g.
                // 0.0012 becomes "    0.0012" with four leading spaces, giving the response A "
                // 0.0012".
                string dataParameter = string.Format(CultureInfo.InvariantCulture, "\"{0,10}\"", weightDeviation);
                string responseMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "A", dataParameter);
                _responseSender(CommandDescriptor.CommandName, responseMessage);
            }
            else
            {
                // Without a deviation value the client gets "I", whatever testStepError holds.
                _responseSender(CommandDescriptor.CommandName, "I");
            }

            _responseSender = null;
            // Pending cancel callbacks run only after the final response is sent and the sender is
            // cleared.
            InvokeCancelCompletedCallback();
        }

        private void InvokeCancelCompletedCallback()
        {
            if (_cancelCompletedCallback != null)
            {
                _cancelCompletedCallback.Invoke();
                // Reset after invoking so each registered callback fires once and later runs start
                // with none.
                _cancelCompletedCallback = null;
            }
        }

        #region IDisposable Member

        /// <summary>
        /// <see cref="IDisposable.Dispose" />
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Implements disposing procedure
        /// </summary>
        /// <param name="disposing">
        /// true, if disposing is done explicitly.
        /// false, if disposing is done by destructor.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _disposed = true;

                    if (_sensitivityTestWithBuiltInWeightController != null)
                    {
                        // The reference is cleared after disposal so the controller is not
                        // disposed twice.
                        _sensitivityTestWithBuiltInWeightController.Dispose();
                        _sensitivityTestWithBuiltInWeightController = null;
                    }
                }
            }
        }

        #endregion IDisposable Member
    }
}
