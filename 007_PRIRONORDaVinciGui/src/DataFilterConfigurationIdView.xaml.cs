namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    
    /// <summary>
    /// View of the id range part of the data filter configuration
    /// </summary>
    public class DataFilterConfigurationIdView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationIdView"/> class.
        /// </summary>
        public DataFilterConfigurationIdView()
        {
        }
    }
}
