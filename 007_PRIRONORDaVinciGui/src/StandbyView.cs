/*
 * StandbyView derives from NavigatableView; its constructor body is empty.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class StandbyView : NavigatableView
    {
        #region Constructors

        public StandbyView()
        {
        }

        #endregion
    }
}
