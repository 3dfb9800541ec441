namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Describes details of an error during the tare process of the weighing process.
    /// </summary>
    public enum WeighingTaskProcessTareError
    {
        /// <summary>
        /// Timeout while the tare was carried out.
        /// </summary>
        AbortedTimeout,

        /// <summary>
        /// Overload condition while the tare was still being carried out.
        /// </summary>
        AbortedOverload,

        /// <summary>
        /// Underload condition while the tare was still being carried out.
        /// </summary>
        AbortedUnderload,

        /// <summary>
        /// Negative gross weight is detected while the tare was carried out.
        /// </summary>
        AbortedNegativeGrossWeight
    }
}
