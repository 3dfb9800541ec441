/*
 * Severity levels; Critical and Failure are aliases of Fatal and Error, and members after an alias
 * continue numbering from that alias's value.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.SystemMessage
{
    public enum SystemMessageSeverity
    {
        Information,
        Warning,
        Error,
        Fatal,
        Critical = Fatal,
        AutoServiceCritical,
        End,
        Failure = Error,
        Fault,
        Maintenance,
    }
}
