/*
 * Feeds the current CPU load percentage into the base observer, so an event fires when the load
 * first exceeds the threshold.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Diagnostics
{
    public class PercentCpuLoadObserver : PredicateBasedDiagnosticDataObserver
    {
        public PercentCpuLoadObserver(short upperThreshold)
            : base(value => value > upperThreshold)
        {
        }

        public override void Notify()
        {
            Notify(DiagnosticData.CpuLoadInPercent);
        }
    }
}
