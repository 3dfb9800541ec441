/*
 * Holds the display brightness and passes each change to the operating system's backlight service,
 * then raises PropertyChanged. The brightness stays at -1 until it is first set.
 */
using System;
using System.ComponentModel;

using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.OperatingSystemInterface;


namespace PRIRONOR.DaVinci.Devices.TerminalDisplay
{
    /// <summary>
    /// Implementation of the <see cref="ITerminalDisplay"/> interface.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class TerminalDisplay : ITerminalDisplay, INotifyPropertyChanged
    {
        #region IINotifyPropertyChanged methods

        /// <summary>
        /// Throws for a null or empty name; the handler is copied to a local before the null check
        /// so that check stays valid for the call.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            ParameterHelper.ThrowIfNullOrEmpty(propertyName, "propertyName");

            var handler = PropertyChanged;
            if( handler != null )
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        private const int MinBrightness = 0;
        private const int MaxBrightness = 100;
        /// <summary>
        /// -1 is outside the valid range, so the first valid assignment always differs from it and
        /// reaches the backlight service.
        /// </summary>
        private const int DefaultBrightness = -1;
        
        private int _brightness = DefaultBrightness;

        /// <summary>
        /// Gets or sets the brightness of the display with a value from 0 to 100.
        /// </summary>
        public int Brightness
        {
            get
            {
                return _brightness;
            }

            set
            {
                // The range is inclusive: 0 and 100 pass, 101 throws.
                if (value < MinBrightness || value > MaxBrightness)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Brightness has to be a value between {0} and {1}", MinBrightness, MaxBrightness));
                }
 
                // Assigning the current value does nothing: no backlight call and no event.
                if (_brightness == value)
                {
                    return;
                }

                _brightness = value;
                // The backlight service is fetched from the locator on each change, after the
                // field is updated and before the event is raised.
                OperatingSystemServicesLocator.Current.GetInstance<IBacklightControlService>().Brightness = _brightness;

                OnPropertyChanged("Brightness");
            }
        }
    }
}
