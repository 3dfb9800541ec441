namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
    /// <summary>
    /// Direction of a change in a list, as used by list change notifications.
    /// </summary>
    public enum ChangeType
    {
        /// <summary>
        /// Something was added.
        /// </summary>
        Added,
        /// <summary>
        /// Something was removed.
        /// </summary>
    	Removed,
    }
}
