/*
 * Re-raises change notifications from an attached NotifyingSettingsProvider as this object's own
 * PropertyChanged events, with this instance as sender and the provider's property name kept.
 * SetSettingsAccessor swaps the provider: it first detaches from any previous one, so only the
 * current provider forwards changes, and passing null simply detaches.
 */
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Base
{
    public class BaseSettings : IBaseSettings, INotifyPropertyChanged
    {
        private NotifyingSettingsProvider _settingsProvider;


        public event PropertyChangedEventHandler PropertyChanged;

        protected NotifyingSettingsProvider SettingsProvider
        {
            get
            {
                return _settingsProvider;
            }
        }

        public void SetSettingsAccessor(NotifyingSettingsProvider settingsProvider)
        {
            if (settingsProvider != null)
            {
                // Detach from the previous provider first; otherwise it would keep forwarding its
                // changes and its handler list would keep this instance reachable.
                UnregisterEventHandlerIfPossible();
                _settingsProvider = settingsProvider;
                _settingsProvider.PropertyChanged += OnBaseSettingsPropertyChanged;
            }
            else
            {
                UnregisterEventHandlerIfPossible();
                _settingsProvider = null;
            }
        }

        private void UnregisterEventHandlerIfPossible()
        {
            if (_settingsProvider != null)
            {
                _settingsProvider.PropertyChanged -= OnBaseSettingsPropertyChanged;
            }

        }

        private void OnBaseSettingsPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            OnPropertyChanged(propertyChangedEventArgs.PropertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Copy to a local so a handler removed on another thread between the null check and
            // the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
