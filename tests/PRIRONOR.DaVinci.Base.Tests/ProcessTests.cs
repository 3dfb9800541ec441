using System;
using System.Collections.Generic;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using Xunit;

namespace PRIRONOR.DaVinci.Base.Tests
{
    public enum StepId { A, B, C, Decide, Recover }

    public enum Reason { Blocked }

    internal class RecordingStep : StepBase<Reason>
    {
        private readonly string _name;
        private readonly List<string> _log;
        private readonly bool _abort;

        public RecordingStep(string name, List<string> log, bool abort = false)
            : base(LogManager.GetLogger(typeof(RecordingStep)))
        {
            _name = name;
            _log = log;
            _abort = abort;
        }

        protected override void OnExecute()
        {
            _log.Add(_name);
            if (_abort)
            {
                CallOnExecutionFinishedAction(Reason.Blocked);
            }
            else
            {
                CallOnExecutionFinishedAction(ProcessOutcome.Success);
            }
        }

        protected override void OnCancel()
        {
        }
    }

    internal class SkipToC : IDecision<StepId, Reason>
    {
        public StepId? NextStep(IEnumerable<ExecutedStepState<StepId, Reason>> executedStepsHistory)
        {
            return StepId.C;
        }
    }

    public class ProcessTests : IDisposable
    {
        private readonly SimpleWorker _worker = new SimpleWorker("ProcessTests");

        public ProcessTests()
        {
            _worker.Start();
        }

        public void Dispose()
        {
            _worker.Dispose();
        }

        private static KeyValuePair<StepId, object> Step(StepId id, object step)
        {
            return new KeyValuePair<StepId, object>(id, step);
        }

        private static ProcessOutcome Run(Process<Reason, StepId> process)
        {
            var done = new ManualResetEvent(false);
            var outcome = ProcessOutcome.Exception;
            process.Execute(o => { outcome = o; done.Set(); });
            Assert.True(done.WaitOne(5000));
            return outcome;
        }

        [Fact]
        public void StepsRunInOrderAndDecisionsRedirect()
        {
            var log = new List<string>();
            var steps = new List<KeyValuePair<StepId, object>>
            {
                Step(StepId.A, new RecordingStep("A", log)),
                Step(StepId.Decide, new SkipToC()),
                Step(StepId.B, new RecordingStep("B", log)),
                Step(StepId.C, new RecordingStep("C", log)),
            };
            var process = new Process<Reason, StepId>(steps, new ResourcesReserver(_worker, 0), _worker);

            Assert.Equal(ProcessOutcome.Success, Run(process));
            Assert.Equal(new[] { "A", "C" }, log);
        }

        [Fact]
        public void AbortSkipsRemainingStepsAndRunsPostAbortSteps()
        {
            var log = new List<string>();
            var steps = new List<KeyValuePair<StepId, object>>
            {
                Step(StepId.A, new RecordingStep("A", log, abort: true)),
                Step(StepId.B, new RecordingStep("B", log)),
            };
            var postAbort = new List<KeyValuePair<StepId, object>> { Step(StepId.Recover, new RecordingStep("Recover", log)) };
            var process = new Process<Reason, StepId>(steps, postAbort, new ResourcesReserver(_worker, 0), _worker);

            Assert.Equal(ProcessOutcome.Abort, Run(process));
            Assert.Equal(new[] { "A", "Recover" }, log);
            Assert.Equal(Reason.Blocked, process.AbortReason);
            Assert.Equal(StepId.A, process.NotFinishedStepIdentifier);
        }

        [Fact]
        public void FailedReservationEndsProcessBeforeAnyStep()
        {
            var log = new List<string>();
            var manager = new ReservationManager<string>(new Threading.TimerFactory(), _worker);
            var steps = new List<KeyValuePair<StepId, object>> { Step(StepId.A, new RecordingStep("A", log)) };
            // "door" is not registered, so its reservation fails.
            var reserver = new ResourcesReserver(_worker, 0, new ReservableResourceReserver<Guid>(new ManagedSubject(manager, "door"), "door"));
            var process = new Process<Reason, StepId>(steps, reserver, _worker);

            Assert.Equal(ProcessOutcome.Exception, Run(process));
            Assert.Empty(log);
            Assert.IsType<SpectraOperationRefusedException>(process.Exception);
        }
    }
}
