namespace PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests
{
    using System;
    using System.ComponentModel;

    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Threading;

    /// <summary>
    /// Runs one functional test at a time; the user interface shows the current test. A test
    /// started while another one runs is refused as system not ready. When a test passes and has a
    /// subsequent test, that test becomes the current one.
    /// </summary>
    public class FunctionalTestService : IFunctionalTestService
    {
        private readonly object _lock = new object();
        private readonly IWorker _worker;
        private IFunctionalTest _currentTest;

        public FunctionalTestService(IWorker worker)
        {
            _worker = worker.ThrowIfNull("worker");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IFunctionalTest CurrentTest
        {
            get { return _currentTest; }
        }

        public void StartTest(IFunctionalTest test)
        {
            test.ThrowIfNull("test");
            lock (_lock)
            {
                if (_currentTest != null)
                {
                    test.CancelSystemNotReady();
                    return;
                }

                SetCurrentTest(test);
            }

            test.Start();
            OnPropertyChanged("CurrentTest");
        }

        public void CancelCurrentTest()
        {
            var test = _currentTest;
            if (test != null)
            {
                test.Cancel();
            }
        }

        public void Dispose()
        {
            var test = _currentTest;
            if (test != null)
            {
                test.Abort();
            }

            GC.SuppressFinalize(this);
        }

        private void SetCurrentTest(IFunctionalTest test)
        {
            if (_currentTest != null)
            {
                _currentTest.PropertyChanged -= OnTestPropertyChanged;
            }

            _currentTest = test;
            if (test != null)
            {
                test.PropertyChanged += OnTestPropertyChanged;
            }
        }

        private void OnTestPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var test = (IFunctionalTest)sender;
            if (e.PropertyName != "State" || test.State != FunctionalTestState.Terminated)
            {
                return;
            }

            _worker.DoTask(() =>
            {
                IFunctionalTest subsequentTest = null;
                lock (_lock)
                {
                    if (!ReferenceEquals(_currentTest, test))
                    {
                        return;
                    }

                    if (test.Result == FunctionalTestResult.Passed && test.SubsequentTest != null)
                    {
                        subsequentTest = test.SubsequentTest;
                    }

                    SetCurrentTest(subsequentTest);
                }

                if (subsequentTest != null)
                {
                    subsequentTest.StartWithoutFeedback();
                }

                OnPropertyChanged("CurrentTest");
            });
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
