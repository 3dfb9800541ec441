namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
    /// <summary>
    /// The abort reason of a step that never aborts: it has no values, so no abort reason can be reported.
    /// </summary>
    public enum NoAbortReason
    {
    }
}
