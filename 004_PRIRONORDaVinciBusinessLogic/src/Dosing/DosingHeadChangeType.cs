namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    /// <summary>
    /// Reason a dosing head entry changed.
    /// </summary>
    public enum DosingHeadChangeType
    {
        CopyDosingHead,
        EditDosingHead,
        /// <summary>
        /// The data on the tag has been updated from some kind of source (maybe an other end).
        /// </summary>
        UpdateDosingHead
    }
}
