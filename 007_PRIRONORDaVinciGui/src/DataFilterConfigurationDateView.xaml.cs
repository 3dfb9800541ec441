namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;
    
    /// <summary>
    /// View of the date range part of the data filter configuration
    /// </summary>
    public class DataFilterConfigurationDateView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationDateView"/> class.
        /// </summary>
        public DataFilterConfigurationDateView()
        {
        }
    }
}
