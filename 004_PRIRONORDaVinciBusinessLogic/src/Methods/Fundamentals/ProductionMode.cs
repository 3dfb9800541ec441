namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// The different modes of operation for the ProductionDate.
    /// </summary>
    public enum ProductionMode 
    {
        /// <summary>
        /// No production date is available.
        /// </summary>
        Off = -1,

        /// <summary>
        /// The date, that is fixed in the method, is used.
        /// </summary>
        Fixed = -2,

        /// <summary>
        /// Today's date is used.
        /// </summary>
        Today = 0,
        DoNotUpdate = 1,
        Manual = 2,
        NoProductionDate = 3,
        UpdateInSettlingTime = 4,
        UpdateWithCurrentTime = 5,
        Weighing = 6,
    }
}
