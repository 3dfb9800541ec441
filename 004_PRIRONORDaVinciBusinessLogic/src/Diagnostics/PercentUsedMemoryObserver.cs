/*
 * Feeds the memory usage percentage into the base observer, so an event fires on the first reading
 * above the threshold or matching a caller-supplied predicate.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public class PercentUsedMemoryObserver : PredicateBasedDiagnosticDataObserver
    {
        public PercentUsedMemoryObserver(short upperThreshold)
            : base(value => value > upperThreshold)
        {
        }

        public PercentUsedMemoryObserver(Predicate<short> predicate)
            : base(predicate)
        {
        }

        public override void Notify()
        {
            Notify(DiagnosticData.MemoryUsageInPercent);
        }
    }
}
