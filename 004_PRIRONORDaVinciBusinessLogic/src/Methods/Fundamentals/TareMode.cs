namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Determines the mode of taring weights.
    /// </summary>
    public enum TareMode
    {
        /// <summary>
        /// No tare is done at all.
        /// </summary>
        NoTare,

        /// <summary>
        /// Automatic tare is done at the beginning of each iteration of a task.
        /// </summary>
        AutomaticTare,

        /// <summary>
        /// One-time pre-taring of a weighing container is done. No total tare of all items is done.
        /// </summary>
        PreTare
    }
}
