/*
 * Turns each reported value into a data update, and uses a latch so that a run of matching values
 * sends only one diagnostic event.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public abstract class PredicateBasedDiagnosticDataObserver : DiagnosticDataObserverBase
    {
        private readonly Predicate<short> _diagnosticEventMatchFilter;
        private bool _fireEvent;

        protected PredicateBasedDiagnosticDataObserver(Predicate<short> predicate)
        {
            _diagnosticEventMatchFilter = predicate;
            _fireEvent = true;
        }

        protected void Notify(short value)
        {
            SendDiagnosticDataUpdateEvent(value);

            // With a threshold of 80, readings 85, 90, 70 and 95 send four updates but events only
            // at 85 and 95, because 70 re-arms the latch.
            if (_diagnosticEventMatchFilter(value))
            {
                if (_fireEvent)
                {
                    SendDiagnosticEvent();
                    _fireEvent = false;
                }
            }
            else
            {
                _fireEvent = true;
            }
        }
    }
}
