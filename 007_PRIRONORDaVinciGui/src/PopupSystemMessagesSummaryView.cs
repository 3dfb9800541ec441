/*
 * PopupSystemMessagesSummaryView derives from NavigatableView and holds only an empty
 * parameterless constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class PopupSystemMessagesSummaryView : NavigatableView
    {
        #region Constructors

        public PopupSystemMessagesSummaryView()
        {
        }

        #endregion
    }

}
