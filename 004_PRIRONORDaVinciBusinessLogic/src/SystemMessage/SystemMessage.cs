using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    /// <summary>
    /// Base of the messages that the system message service holds: a severity, a description and
    /// whether the message interrupts the user. Changes are announced through PropertyChanged.
    /// </summary>
    public abstract class SystemMessage : INotifyPropertyChanged, IDisposable
    {
        private SystemMessageSeverity _severity;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets the severity; the derived message sets it from its type.
        /// </summary>
        public SystemMessageSeverity Severity
        {
            get { return _severity; }
            protected set
            {
                if (_severity != value)
                {
                    _severity = value;
                    OnPropertyChanged("Severity");
                }
            }
        }

        /// <summary>
        /// Gets whether the message interrupts the user.
        /// </summary>
        public abstract bool IsInterruptive { get; }

        /// <summary>
        /// Gets the text of the message.
        /// </summary>
        public abstract string Description { get; }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Drops the subscribers of PropertyChanged.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                PropertyChanged = null;
            }
        }
    }
}
