using System;
using PRIRONOR.DaVinci.Base.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    /// <summary>
    /// Base of the observers that the diagnostics service notifies on each tick: it reads the
    /// current diagnostic data and raises OnDiagnosticDataUpdate for each reading and
    /// OnDiagnosticEvent when the derived observer's condition is met.
    /// </summary>
    public abstract class DiagnosticDataObserverBase : IDiagnosticDataObserver
    {
        public event EventHandler<DiagnosticDataUpdateEventArgs> OnDiagnosticDataUpdate;

        public event EventHandler OnDiagnosticEvent;

        /// <summary>
        /// Gets the current diagnostic data of the registered diagnostics service.
        /// </summary>
        protected static DiagnosticData DiagnosticData
        {
            get { return ServiceLocator.Default.GetInstance<IDiagnosticsService>().DiagnosticData; }
        }

        public abstract void Notify();

        protected void SendDiagnosticDataUpdateEvent(short value)
        {
            EventHandler<DiagnosticDataUpdateEventArgs> handler = OnDiagnosticDataUpdate;
            if (handler != null)
            {
                handler(this, new DiagnosticDataUpdateEventArgs(value));
            }
        }

        protected void SendDiagnosticEvent()
        {
            EventHandler handler = OnDiagnosticEvent;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A reading that an observer took.
    /// </summary>
    public class DiagnosticDataUpdateEventArgs : EventArgs
    {
        public DiagnosticDataUpdateEventArgs(short value)
        {
            Value = value;
        }

        public short Value { get; private set; }
    }
}
