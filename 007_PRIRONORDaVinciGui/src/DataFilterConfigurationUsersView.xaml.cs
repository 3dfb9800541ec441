namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// View of the user names part of the data filter configuration
    /// </summary>
    public class DataFilterConfigurationUsersView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataFilterConfigurationUsersView"/> class.
        /// </summary>
        public DataFilterConfigurationUsersView()
        {
        }
    }
}
