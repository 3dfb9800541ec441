namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Types associated with weighing methods.
    /// </summary>
    public enum MethodType
    {
        /// <summary>
        /// A method for general weighing tasks.
        /// </summary>
        GeneralWeighing = 0,

        /// <summary>
        /// Unsupported. A method for simple formulations.
        /// </summary>
        SimpleFormulation,

        /// <summary>
        /// A method for piece counting.
        /// </summary>
        PieceCounting,

        /// <summary>
        /// A method for weighings executed at fixed time intervals.
        /// </summary>
        IntervalWeighing,

        /// <summary>
        /// Unsupported. A method for titration.
        /// </summary>
        Titration,

        /// <summary>
        /// Unsupported. A method for density determination.
        /// </summary>
        DensityDetermination,

        /// <summary>
        /// An automated dosing method.
        /// </summary>
        AutomatedDosing,

        /// <summary>
        /// An automated solution method.
        /// </summary>
        Solution,

        /// <summary>
        /// An SQC method.
        /// </summary>
        Sqc,

        /// <summary>
        /// Unsupported. A liquid dosing method, met only in methods imported from a backup.
        /// </summary>
        LiquidDosing,
        AdHoc = 11,
    }
}
