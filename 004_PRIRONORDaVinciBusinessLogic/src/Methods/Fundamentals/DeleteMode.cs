namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Options on how an item, tast, or method should be deleted from the database.
    /// </summary>
    public enum DeleteMode
    {
        /// <summary>
        /// Remove from database.
        /// </summary>
        Delete,
        
        /// <summary>
        /// Mark as deleted but keep in database.
        /// </summary>
        FlagOnly
    }
}
