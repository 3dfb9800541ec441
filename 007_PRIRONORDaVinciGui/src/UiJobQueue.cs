using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Runs UI jobs one after the other. A job that cannot run yet, or arrives while another job
    /// runs, waits in the queue and is told so; when the running job finishes, the first waiting
    /// job that can run is started.
    /// </summary>
    public class UiJobQueue : IUiJobQueue
    {
        private readonly List<IUiJob> _waitingJobs = new List<IUiJob>();
        private IUiJob _executingJob;
        private bool _disposed;

        public event PropertyChangedEventHandler PropertyChanged;

        public IUiJob ExecutingJob
        {
            get { return _executingJob; }
            private set
            {
                if (_executingJob != value)
                {
                    _executingJob = value;
                    var handler = PropertyChanged;
                    if (handler != null)
                    {
                        handler(this, new PropertyChangedEventArgs("ExecutingJob"));
                    }
                }
            }
        }

        public void Enqueue(IUiJob job)
        {
            if (_disposed || job == ExecutingJob || _waitingJobs.Contains(job))
            {
                return;
            }

            _waitingJobs.Add(job);
            ExecuteNext();
            if (_waitingJobs.Contains(job))
            {
                job.PostponedExecution();
            }
        }

        public bool Dequeue(IUiJob job)
        {
            return Dequeue(job, false);
        }

        public bool Dequeue(IUiJob job, bool cancelExecution)
        {
            if (_waitingJobs.Remove(job))
            {
                return true;
            }

            if (cancelExecution && job != null && job == ExecutingJob)
            {
                job.Cancel();
                return true;
            }

            return false;
        }

        /// <summary>
        /// True while no job runs, so a new job would start at once.
        /// </summary>
        public bool CanExecute()
        {
            return ExecutingJob == null;
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            _waitingJobs.Clear();
            if (ExecutingJob != null)
            {
                ExecutingJob.Finished -= OnJobFinished;
                ExecutingJob = null;
            }
        }

        private void ExecuteNext()
        {
            if (_disposed || ExecutingJob != null)
            {
                return;
            }

            var job = _waitingJobs.FirstOrDefault(waitingJob => waitingJob.CanExecute());
            if (job == null)
            {
                return;
            }

            _waitingJobs.Remove(job);
            ExecutingJob = job;
            job.Finished += OnJobFinished;
            job.Execute();
        }

        private void OnJobFinished(object sender, JobFinishedEventArgs e)
        {
            var job = (IUiJob)sender;
            job.Finished -= OnJobFinished;
            if (job == ExecutingJob)
            {
                ExecutingJob = null;
            }

            ExecuteNext();
        }
    }
}
