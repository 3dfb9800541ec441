/*
 * Declares a disposable timer that runs a settable callback, started single-shot after a delay,
 * periodically, or with both a delay and a period, and stoppable.
 */
using System;

namespace PRIRONOR.Spectra.BaseFramework.Threading
{
    using System.Diagnostics.CodeAnalysis;

    public interface ISpectraTimer : IDisposable
    {
        Action TimerCallback { get; set; }

        void StartSingleShot(int startDelay);

        void StartPeriodic(int period);

        void Start(int startDelay, int period);

        [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Stop")]
        void Stop();
    }
}
