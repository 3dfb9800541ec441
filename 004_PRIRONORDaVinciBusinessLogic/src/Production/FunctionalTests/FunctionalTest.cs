namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using log4net;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Base of the production functional tests that an XU command starts: the test runs through its
    /// steps (the user interface shows each step and calls NextStep, Pass or Fail) and answers the
    /// command with the MT-SICS responses the commands use elsewhere: "B" when it starts, "A" when
    /// it passed, "E" when it failed and "I" when it was canceled or aborted. A test that passes and
    /// has a subsequent test leaves the answer to that test (started without a second "B").
    /// </summary>
    public abstract class FunctionalTest : IFunctionalTest
    {
        public const string IntroductionStep = "Test introduction";

        public const string ResultStep = "Test result";

        private const string Started = "B";
        private const string Accepted = "A";
        private const string Failed = "E";
        private const string NotExecuted = "I";

        private static readonly ILog Log = LogManager.GetLogger(typeof(FunctionalTest));

        private readonly object _lock = new object();
        private readonly CommandSender _responseSender;
        private readonly string _commandName;
        private List<string> _steps;
        private int _stepIndex = -1;
        private FunctionalTestState _state = FunctionalTestState.Created;
        private FunctionalTestResult _result = FunctionalTestResult.Pending;

        protected FunctionalTest(CommandSender responseSender, string commandName, IWorker worker, params string[] testSteps)
        {
            _responseSender = responseSender.ThrowIfNull("responseSender");
            _commandName = commandName.ThrowIfNullOrEmpty("commandName");
            Worker = worker.ThrowIfNull("worker");
            _steps = new[] { IntroductionStep }.Concat(testSteps).Concat(new[] { ResultStep }).ToList();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public FunctionalTestState State
        {
            get { return _state; }
        }

        public FunctionalTestResult Result
        {
            get { return _result; }
        }

        public IEnumerable<string> Steps
        {
            get
            {
                return _steps;
            }

            set
            {
                _steps = (value ?? Enumerable.Empty<string>()).ToList();
                OnPropertyChanged("Steps");
            }
        }

        public IFunctionalTest SubsequentTest { get; set; }

        public string CurrentStep
        {
            get
            {
                lock (_lock)
                {
                    return _stepIndex >= 0 && _stepIndex < _steps.Count ? _steps[_stepIndex] : null;
                }
            }
        }

        protected IWorker Worker { get; private set; }

        public void Start()
        {
            Start(true);
        }

        public void StartWithoutFeedback()
        {
            Start(false);
        }

        /// <summary>
        /// Goes to the next step; on the last step nothing happens.
        /// </summary>
        public void NextStep()
        {
            string step;
            lock (_lock)
            {
                if (_state != FunctionalTestState.Running || _stepIndex >= _steps.Count - 1)
                {
                    return;
                }

                _stepIndex++;
                step = _steps[_stepIndex];
            }

            OnPropertyChanged("CurrentStep");
            OnStepEntered(step);
        }

        public void Cancel()
        {
            Terminate(FunctionalTestResult.Canceled, NotExecuted);
        }

        public void CancelSystemNotReady()
        {
            Log.InfoFormat("{0}: system not ready", _commandName);
            Terminate(FunctionalTestResult.Canceled, NotExecuted);
        }

        public void Fail(string message)
        {
            Log.InfoFormat("{0} failed: {1}", _commandName, message);
            Terminate(FunctionalTestResult.Failed, Failed);
        }

        public void Pass()
        {
            Terminate(FunctionalTestResult.Passed, SubsequentTest == null ? Accepted : null);
        }

        public void Abort()
        {
            Terminate(FunctionalTestResult.Aborted, NotExecuted);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Called when the test runs and enters a step (the introduction first).
        /// </summary>
        protected virtual void OnStepEntered(string step)
        {
        }

        /// <summary>
        /// Called once when the test ends, before State reports Terminated.
        /// </summary>
        protected virtual void OnTerminated()
        {
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && _state == FunctionalTestState.Running)
            {
                Abort();
            }
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void Start(bool withFeedback)
        {
            string step;
            lock (_lock)
            {
                if (_state != FunctionalTestState.Created)
                {
                    throw new InvalidOperationException("A functional test can be started once only.");
                }

                _state = FunctionalTestState.Running;
                _stepIndex = 0;
                step = CurrentStep;
            }

            if (withFeedback)
            {
                _responseSender(_commandName, Started);
            }

            OnPropertyChanged("State");
            OnPropertyChanged("CurrentStep");
            OnStepEntered(step);
        }

        private void Terminate(FunctionalTestResult result, string response)
        {
            lock (_lock)
            {
                if (_state == FunctionalTestState.Terminated)
                {
                    return;
                }

                _state = FunctionalTestState.Terminated;
                _result = result;
            }

            OnTerminated();
            if (response != null)
            {
                _responseSender(_commandName, response);
            }

            OnPropertyChanged("Result");
            OnPropertyChanged("State");
        }
    }
}
