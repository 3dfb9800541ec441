namespace PRIRONOR.DaVinci.BusinessLogic.OperationController
{
    /// <summary>
    /// Accepted is 0; the Aborted values list the ways a request can fail.
    /// </summary>
    public enum RequestState
    {
        Accepted = 0,
        Executed,
        RefusedCanceling,

        AbortedForcedCancel
        ,
        AbortedPrecondition,

        AbortedStartFailed,

        AbortedCancelResult,

        // Not resolved yet (the state a request has while it is accepted); the web service logout names it so.
        Unresolved = Accepted,
        // Not executed (yet): the routine test facade waits for the request's final state.
        NotExecutable = Accepted,
        RequestCancelled = 7,
        Dequeued = 9,
        Start = 11,
        Wait = 12,
    }
}
