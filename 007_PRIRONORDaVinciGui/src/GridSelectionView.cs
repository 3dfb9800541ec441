/*
 * Declares GridSelectionView, a NavigatableView subclass with an empty parameterless constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class GridSelectionView : NavigatableView
    {
        #region Constructors

        public GridSelectionView()
        {
        }

        #endregion
    }
}
