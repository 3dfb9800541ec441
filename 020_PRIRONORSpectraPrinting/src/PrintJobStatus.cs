namespace PRIRONOR.Spectra.Printing
{
    public enum PrintJobStatus
    {
        NotStarted,
        Printing,
        Canceling,
        Canceled,
        Completed,
        Error,
        /// <summary>No printer was reachable; the job can be restarted.</summary>
        Offline,
    }

    public enum PrintTaskResult
    {
        Success,
        Ok = Success,
        /// <summary>The task stopped because a stop was requested.</summary>
        Cancel,
        Offline,
        Error,
    }
}
