namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    
    /// <summary>
    /// View of the data filter configuration
    /// </summary>
    public class DataFilterConfigurationView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationView"/> class.
        /// </summary>
        public DataFilterConfigurationView()
        {
        }
    }
}
