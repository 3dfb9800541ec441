using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// Shows the GwpModeHasError system message while the quality state service reports a GWP mode error.
    /// </summary>
    public class GwpViolationMonitor : IGwpViolationMonitor
    {
        private readonly IQualityStateService _qualityStateService;
        private readonly ISystemMessageService _systemMessageService;
        private bool _started;

        public GwpViolationMonitor(IDaVinciApplication daVinciApplication, IQualityStateService qualityStateService, ISystemMessageService systemMessageService)
        {
            ParameterHelper.ThrowIfNull(daVinciApplication, "daVinciApplication");
            _qualityStateService = ParameterHelper.ThrowIfNull(qualityStateService, "qualityStateService");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            // The creator registers the monitor without starting it; it runs from construction on.
            Start();
        }

        public void Start()
        {
            if (_started)
            {
                return;
            }
            _started = true;
            _qualityStateService.PropertyChanged += OnQualityStateServicePropertyChanged;
            Update();
        }

        public void Stop()
        {
            if (!_started)
            {
                return;
            }
            _started = false;
            _qualityStateService.PropertyChanged -= OnQualityStateServicePropertyChanged;
            SetMessage(false);
        }

        private void Update()
        {
            SetMessage(_qualityStateService.HasGwpModeError);
        }

        private void SetMessage(bool show)
        {
            var messages = _systemMessageService.SystemMessages.OfType<InfoSystemMessage>()
                .Where(m => m.InfoSystemMessageType == InfoSystemMessageType.GwpModeHasError).ToList();
            if (show && messages.Count == 0)
            {
                _systemMessageService.Add(new InfoSystemMessage(InfoSystemMessageType.GwpModeHasError));
            }
            else if (!show)
            {
                foreach (var message in messages)
                {
                    _systemMessageService.Remove(message);
                }
            }
        }

        private void OnQualityStateServicePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == "HasGwpModeError")
            {
                Update();
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }
}
