namespace PRIRONOR.Spectra.Printing.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using Xunit;

    public class PrintQueueTests : IDisposable
    {
        private readonly SingleThreadedWorker _worker = new SingleThreadedWorker("PrintQueueTestWorker");
        private readonly PrintQueue _queue;
        private readonly List<string> _executed = new List<string>();

        public PrintQueueTests()
        {
            _worker.Start();
            _queue = new PrintQueue(_worker);
        }

        public void Dispose()
        {
            _queue.Dispose();
            _worker.Dispose();
        }

        internal static PrintJobStatus WaitFinished(IPrintJob job)
        {
            for (int i = 0; i < 500 && !job.IsFinished; i++)
            {
                Thread.Sleep(10);
            }
            Assert.True(job.IsFinished, "job did not finish: " + job.JobStatus);
            return job.JobStatus;
        }

        [Fact]
        public void JobsRunInTheOrderTheyWereAddedAndLeaveTheQueueWhenFinished()
        {
            var first = new Task(this, "first", PrintTaskResult.Success);
            IPrintJob firstJob = _queue.AddJob(first);
            IPrintJob secondJob = _queue.AddJob(new Task(this, "second", PrintTaskResult.Success) { Blocks = false });
            Assert.Equal(new[] { firstJob, secondJob }, _queue.QueuedPrintJobs);

            first.Release.Set();

            Assert.Equal(PrintJobStatus.Completed, WaitFinished(secondJob));
            Assert.Equal(PrintJobStatus.Completed, firstJob.JobStatus);
            Assert.Equal(new[] { "first", "second" }, _executed);
            Assert.Empty(_queue.QueuedPrintJobs);
        }

        [Fact]
        public void CanceledWaitingJobNeverRunsAndCanceledRunningJobIsAskedToStop()
        {
            var running = new Task(this, "running", PrintTaskResult.Success);
            IPrintJob runningJob = _queue.AddJob(running);
            IPrintJob waitingJob = _queue.AddJob(new Task(this, "waiting", PrintTaskResult.Success));
            running.Started.WaitOne(5000);

            waitingJob.Cancel();
            runningJob.Cancel();
            Assert.Equal(PrintJobStatus.Canceling, runningJob.JobStatus);
            running.Release.Set();

            Assert.Equal(PrintJobStatus.Canceled, WaitFinished(runningJob));
            Assert.Equal(PrintJobStatus.Canceled, WaitFinished(waitingJob));
            Assert.Equal(new[] { "running" }, _executed);
        }

        [Fact]
        public void FailedOrThrowingTaskEndsInErrorAndTheNextJobStillRuns()
        {
            var failing = new Task(this, "failing", PrintTaskResult.Error);
            var throwing = new Task(this, "throwing", PrintTaskResult.Success) { Throws = true };
            failing.Release.Set();
            throwing.Release.Set();

            IPrintJob failingJob = _queue.AddJob(failing);
            IPrintJob throwingJob = _queue.AddJob(throwing);
            IPrintJob nextJob = _queue.AddJob(new Task(this, "next", PrintTaskResult.Success) { Blocks = false });

            Assert.Equal(PrintJobStatus.Completed, WaitFinished(nextJob));
            Assert.Equal(PrintJobStatus.Error, failingJob.JobStatus);
            Assert.Equal(PrintJobStatus.Error, throwingJob.JobStatus);
        }

        [Fact]
        public void DisposingTheQueueInterruptsWaitingJobsAndRefusesNewOnes()
        {
            var running = new Task(this, "running", PrintTaskResult.Success);
            _queue.AddJob(running);
            IPrintJob waitingJob = _queue.AddJob(new Task(this, "waiting", PrintTaskResult.Success));
            running.Started.WaitOne(5000);

            _queue.Dispose();
            running.Release.Set();

            Assert.Equal(PrintJobStatus.Error, waitingJob.JobStatus);
            Assert.Throws<ObjectDisposedException>(() => _queue.AddJob(new Task(this, "late", PrintTaskResult.Success)));
        }

        /// <summary>
        /// A print task that records its run and, unless told otherwise, waits for Release
        /// (or a stop request) before it returns its result.
        /// </summary>
        private class Task : IPrintTask<string>
        {
            private readonly PrintQueueTests _owner;
            private readonly PrintTaskResult _result;

            public Task(PrintQueueTests owner, string name, PrintTaskResult result)
            {
                _owner = owner;
                Printer = name;
                _result = result;
                Blocks = true;
            }

            public ManualResetEvent Started { get; } = new ManualResetEvent(false);

            public ManualResetEvent Release { get; } = new ManualResetEvent(false);

            public bool Blocks { get; set; }

            public bool Throws { get; set; }

            public string Printer { get; private set; }

            object IPrintTask.Printer
            {
                get { return Printer; }
            }

            public PrintTaskResult Execute(IPrintTaskControl printTaskControl)
            {
                lock (_owner._executed)
                {
                    _owner._executed.Add(Printer);
                }
                Started.Set();
                if (Blocks)
                {
                    Release.WaitOne(5000);
                }
                if (Throws)
                {
                    throw new InvalidOperationException("printer jammed");
                }
                return printTaskControl.IsStopRequested ? PrintTaskResult.Cancel : _result;
            }
        }
    }
}
