using System;
using System.Drawing;
using System.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
    /// <summary>
    /// The balance's status light on the operating system's status light service: sets its color
    /// and brightness, and blinks a color (on and off every BlinkIntervalInMilliseconds) until
    /// StopBlinking restores the set color.
    /// </summary>
    public sealed class StatusLight : IStatusLight
    {
        private const int BlinkIntervalInMilliseconds = 500;

        private readonly IStatusLightService _statusLightService;
        private readonly object _lock = new object();
        private StatusLightColor _statusLightColor;
        private StatusLightColor _blinkingColor;
        private bool _blinkOn;
        private Timer _blinkTimer;
        private bool _disposed;

        public StatusLight(IStatusLightService statusLightService)
        {
            _statusLightService = statusLightService.ThrowIfNull("statusLightService");
        }

        /// <summary>
        /// Raised after the set color has changed.
        /// </summary>
        public event EventHandler<EventArgs> ColorChanged;

        public StatusLightColor StatusLightColor
        {
            get
            {
                return _statusLightColor;
            }

            set
            {
                bool changed;
                lock (_lock)
                {
                    changed = _statusLightColor != value;
                    _statusLightColor = value;
                    if (_blinkTimer == null)
                    {
                        _statusLightService.Color = ToColor(value);
                    }
                }

                var handler = ColorChanged;
                if (changed && handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        public int StatusLightBrightnessInPercent
        {
            get
            {
                int range = _statusLightService.Max - _statusLightService.Min;
                return range <= 0 ? 100 : (_statusLightService.Brightness - _statusLightService.Min) * 100 / range;
            }

            set
            {
                if (_statusLightService.BrightnessSupported)
                {
                    int percent = Math.Max(0, Math.Min(100, value));
                    _statusLightService.Brightness = _statusLightService.Min + ((_statusLightService.Max - _statusLightService.Min) * percent / 100);
                }
            }
        }

        public void StartBlinking(StatusLightColor blinkingColor)
        {
            lock (_lock)
            {
                _blinkingColor = blinkingColor;
                if (_blinkTimer == null && !_disposed)
                {
                    _blinkOn = false;
                    _blinkTimer = new Timer(OnBlinkTimer, null, 0, BlinkIntervalInMilliseconds);
                }
            }
        }

        public void StopBlinking()
        {
            lock (_lock)
            {
                if (_blinkTimer != null)
                {
                    _blinkTimer.Dispose();
                    _blinkTimer = null;
                }

                _statusLightService.Color = ToColor(_statusLightColor);
            }
        }

        public void Dispose()
        {
            lock (_lock)
            {
                _disposed = true;
                if (_blinkTimer != null)
                {
                    _blinkTimer.Dispose();
                    _blinkTimer = null;
                }
            }
        }

        private void OnBlinkTimer(object state)
        {
            lock (_lock)
            {
                if (_blinkTimer == null)
                {
                    return;
                }

                _blinkOn = !_blinkOn;
                _statusLightService.Color = ToColor(_blinkOn ? _blinkingColor : StatusLightColor.Black);
            }
        }

        private static Color ToColor(StatusLightColor color)
        {
            switch (color)
            {
                case StatusLightColor.Green:
                    return Color.FromArgb(0, 255, 0);
                case StatusLightColor.Yellow:
                    return Color.FromArgb(255, 255, 0);
                case StatusLightColor.Red:
                    return Color.FromArgb(255, 0, 0);
                case StatusLightColor.Blue:
                    return Color.FromArgb(0, 0, 255);
                default:
                    return Color.FromArgb(0, 0, 0);
            }
        }
    }
}
