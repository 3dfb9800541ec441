using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;

using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// Class acting as system message service to app. layer.
    /// </summary>
    public class SystemMessageService: ISystemMessageService, INotifyPropertyChanged, IDisposable
    {
        #region Members

        private ObservableCollection<SystemMessage> _systemMessages;

        private ITerminalSpeaker _terminalSpeaker;

        private bool _disposed;

        private readonly object _lock = new object();

        #endregion // Members

        /// <summary>
        /// Initializes new instance of service class.
        /// </summary>
        /// <param name="terminalSpeaker">Terminal speaker device.</param>
        public SystemMessageService(ITerminalSpeaker terminalSpeaker)
        {
            _terminalSpeaker = ParameterHelper.ThrowIfNull(terminalSpeaker, "terminalSpeaker");
            _systemMessages = new ObservableCollection<SystemMessage>();
            // Sounds are on by default. Clearing this silences both newly added and newly
            // interruptive messages.
            IsPlaySoundEnabled = true;
        }

        #region INotifyPropertyChanged

        /// <summary>
        /// Event arised when a property has changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion // INotifyPropertyChanged

        #region ISystemMessageService Implementation

        /// <summary>
        /// Adds the given message to the host
        /// </summary>
        /// <param name="systemMessage">The message to be added to the host.</param>
        public void Add(SystemMessage systemMessage)
        {
            ParameterHelper.ThrowIfNull(systemMessage, "systemMessage");

            lock (_lock)
            {
                // Subscribed before the message is listed, so a later switch of IsInterruptive to
                // true plays its sound again.
                systemMessage.PropertyChanged += OnSystemMessagePropertyChanged;

                _systemMessages.Add(systemMessage);

                // The sound plays while the lock is held, so concurrent Add calls play their
                // sounds one after another.
                PlaySoundForSystemMessage(systemMessage); 
            }

            // Raised after the lock is released, so listeners do not run while holding it.
            FirePropertyChanged("SystemMessages");
        }

        /// <summary>
        /// Eventhandler that reacts on property changes for system messages.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="e">Event arguments.</param>
        private void OnSystemMessagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SystemMessage systemMessage = (SystemMessage)sender;

            // Play sound in case of IsInterruptive changed to true
            if (e.IsPropertyNotified("IsInterruptive"))
            {
                // Any IsInterruptive notification while the value is true plays the sound;
                // switching it to false stays silent.
                if (systemMessage.IsInterruptive)
                {
                    PlaySoundForSystemMessage(systemMessage);
                }
            }
        }

        /// <summary>
        /// Plays a sound for a given system message based on configured severity.
        /// </summary>
        /// <param name="systemMessage">SystemMessage to play sound for.</param>
        private void PlaySoundForSystemMessage(SystemMessage systemMessage)
        { 
            // A volume of zero or less mutes every severity, whatever the per-severity flags say.
            if (IsPlaySoundEnabled && SystemSettings.Balance.SoundVolume > 0)
            {
                // Error messages
                if (systemMessage.Severity == SystemMessageSeverity.Error &&
                    SystemSettings.Balance.PlaySoundOnError)
                {
                    _terminalSpeaker.PlayErrorSound();
                }
                // Warning messages
				else if (systemMessage.Severity == SystemMessageSeverity.Warning &&
                         SystemSettings.Balance.PlaySoundOnWarning)
                {
                    _terminalSpeaker.PlayWarningSound();
                }
                // Info messages
				else if(systemMessage.Severity == SystemMessageSeverity.Information &&
                        SystemSettings.Balance.PlaySoundOnInfo)
                {
                    _terminalSpeaker.PlayInfoSound();
                }
            }
        }

        /// <summary>
        /// Removes the given message from the host.
        /// </summary>
        /// <param name="systemMessage">The message to be removed from the host.</param>
        public void Remove(SystemMessage systemMessage)
        {
            ParameterHelper.ThrowIfNull(systemMessage, "systemMessage");

            systemMessage.PropertyChanged -= OnSystemMessagePropertyChanged;

            bool wasRemoved;

            lock (_lock)
            {
                wasRemoved = _systemMessages.Remove(systemMessage);
            }

            // Removing a message that was never added raises no event.
            if (wasRemoved)
            {
                FirePropertyChanged("SystemMessages");
            }
        }

        /// <summary>
        /// Gets the messages added to the service.
        /// </summary>
        public IEnumerable<SystemMessage> SystemMessages
        {
            get
            {
                IEnumerable<SystemMessage> items;

                lock (_lock)
                {
                    // The copy is taken under the lock, so callers can enumerate it freely while
                    // other threads add or remove messages.
                    items = _systemMessages.ToArray();
                }

                return items;
            }
        }

        /// <summary>
        /// Gets or sets whether a sound is played when a system message is added.
        /// </summary>
        public bool IsPlaySoundEnabled
        {
            get;
            set;
        }

        #endregion // ISystemMessageService Implementation
        

        #region private methods

        /// <summary>
        /// Firing PropertyChanged.
        /// </summary>
        private void FirePropertyChanged(string propertyName)
		{
			// The handler is copied to a local, so an unsubscribe on another thread between the
			// check and the call cannot leave it null.
			PropertyChangedEventHandler handler = PropertyChanged;
			if(handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

        #endregion // private methods

        #region IDisposable

        ///<summary>
        /// Dispose pattern, see msdn.
        ///</summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected dispose method.
        /// </summary>
        /// <param name="disposing">Dispose bool.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Clean up managed objects

                    for (int i = _systemMessages.Count - 1; i >= 0; --i)
                    {
                        _systemMessages[i].PropertyChanged -= OnSystemMessagePropertyChanged;
                        _systemMessages[i].Dispose();
                        _systemMessages.RemoveAt(i);
                    }

                    _systemMessages.Clear();
                    // After disposal the collection is null, so the service must not be used
                    // again.
                    _systemMessages = null;
                    _terminalSpeaker = null;
                }
            }

            // Set in every case, so repeated Dispose calls do nothing.
            _disposed = true;
        }
        #endregion // IDisposable
    }
}
