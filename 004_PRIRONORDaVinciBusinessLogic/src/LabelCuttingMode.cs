namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Defines label cutting mode as a enum type.
    /// </summary>
    public enum LabelCuttingMode
    {
        /// <summary>
        /// off.
        /// </summary>
        Off,

        /// <summary>
        /// after each label.
        /// </summary>
        AfterEachLabel,

        /// <summary>
        /// after finishing task.
        /// </summary>
        AfterFinishingTask,
        AllOnSinglePage,
        MultiplePerPage,
        OnePerPage,
    }
}
