namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    /// <summary>
    /// Navigation target for the leveling aid; it adds no behavior beyond NavigatableView.
    /// </summary>
    public class LevelingAidView : NavigatableView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LevelingAidView"/> class.
        /// </summary>
        public LevelingAidView()
        {
        }
    }
}
