namespace PRIRONOR.Spectra.GuiFramework.Navigation
{
    /// <summary>
    /// Chooses whether a navigation request runs at once or waits for the current one to finish.
    /// </summary>
    public enum NavigationTriggerStrategy
    {
        /// <summary>
        /// The invocation of the navigation is determined by <see cref="NavigationJobProcessState"/>:
        /// <list type="bullet">
        /// <item><description>Immediately if <see cref="NavigationJobProcessState.InProgress"/></description></item>
        /// <item><description>Sequential if <see cref="NavigationJobProcessState.Idle"/></description></item>
        /// </list>
        /// </summary>
        Auto,

        /// <summary>
        /// The finishing of all available navigation jobs is forced before the navigation request is accepted now!
        /// </summary>
        Immediately,

        /// <summary>
        /// A second navigation request is always queued until the first one is finished.
        /// </summary>
        Sequential
    }
}
