namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Defines a provider for the view model of the shared workaction area
    /// </summary>
    public interface IWorkactionAreaProvider
    {
        /// <summary>
        /// Gets the view model of the shared workaction area
        /// </summary>
        LabXWorkactionAreaViewModel WorkactionAreaViewModel { get; }
    }
}
