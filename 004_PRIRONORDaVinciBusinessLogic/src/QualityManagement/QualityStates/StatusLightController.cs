using System;
using System.ComponentModel;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Shows the balance's quality state on the status light while active: green when ok, yellow
    /// when the user has to act, red on a system error; a busy balance blinks the color of its
    /// state. The test sequence lights red, yellow and green one after the other.
    /// </summary>
    public sealed class StatusLightController : IStatusLightController
    {
        private const int TestSequenceStepInMilliseconds = 500;
        private static readonly ILog Log = LogManager.GetLogger(typeof(StatusLightController));

        private readonly IStatusLight _statusLight;
        private readonly IWorker _worker;
        private IQualityStateService _qualityStateService;

        public StatusLightController(IStatusLight statusLight, IWorker worker)
        {
            _statusLight = statusLight.ThrowIfNull("statusLight");
            _worker = worker.ThrowIfNull("worker");
        }

        public void Activate()
        {
            if (_qualityStateService != null)
            {
                return;
            }

            _qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            _qualityStateService.PropertyChanged += OnQualityStateServicePropertyChanged;
            Show(_qualityStateService.StatusLightState);
        }

        public void Deactivate()
        {
            if (_qualityStateService != null)
            {
                _qualityStateService.PropertyChanged -= OnQualityStateServicePropertyChanged;
                _qualityStateService = null;
            }

            _statusLight.StopBlinking();
            _statusLight.StatusLightColor = StatusLightColor.Black;
        }

        /// <summary>
        /// Lights red, yellow and green for TestSequenceStepInMilliseconds each and switches the
        /// light off; returns when done.
        /// </summary>
        public void RunTestSequence()
        {
            Log.Debug("Status light test sequence");
            foreach (var color in new[] { StatusLightColor.Red, StatusLightColor.Yellow, StatusLightColor.Green })
            {
                _statusLight.StatusLightColor = color;
                Thread.Sleep(TestSequenceStepInMilliseconds);
            }

            _statusLight.StatusLightColor = StatusLightColor.Black;
        }

        public void Dispose()
        {
            if (_qualityStateService != null)
            {
                _qualityStateService.PropertyChanged -= OnQualityStateServicePropertyChanged;
                _qualityStateService = null;
            }
        }

        private void OnQualityStateServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "StatusLightState" || string.IsNullOrEmpty(e.PropertyName))
            {
                _worker.DoTask(() =>
                {
                    var qualityStateService = _qualityStateService;
                    if (qualityStateService != null)
                    {
                        Show(qualityStateService.StatusLightState);
                    }
                });
            }
        }

        private void Show(StatusLightState state)
        {
            switch (state)
            {
                case StatusLightState.Ok:
                    Set(StatusLightColor.Green, false);
                    break;
                case StatusLightState.Busy:
                    Set(StatusLightColor.Green, true);
                    break;
                case StatusLightState.ActionRequired:
                    Set(StatusLightColor.Yellow, false);
                    break;
                case StatusLightState.BusyWithActionRequired:
                case StatusLightState.PrioritizedBusy:
                    Set(StatusLightColor.Yellow, true);
                    break;
                default:
                    Set(StatusLightColor.Red, false);
                    break;
            }
        }

        private void Set(StatusLightColor color, bool blinking)
        {
            _statusLight.StopBlinking();
            _statusLight.StatusLightColor = color;
            if (blinking)
            {
                _statusLight.StartBlinking(color);
            }
        }
    }
}
