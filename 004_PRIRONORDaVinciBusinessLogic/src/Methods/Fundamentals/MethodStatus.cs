namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Contains all the possible method statuses.
    /// </summary>
    public enum MethodStatus
    {
        /// <summary>
        /// An active method.
        /// </summary>
        Active = 0,

        /// <summary>
        /// A soft-deleted method. Soft deleted methods are stored in the database, but are visible to the user
        /// as if they had been hard-deleted. There should also be no way to recover them through a user action.
        /// </summary>
        Deleted = 1,

        /// <summary>
        /// A historized version of a method.
        /// </summary>
        Historicized = 2,

        /// <summary>
        /// A method version, that has not yet been saved.
        /// </summary>
        Editing = int.MaxValue,
    }
}
