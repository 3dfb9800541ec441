/*
 * A navigation view with only an empty public default constructor.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class ImportConflictView : NavigatableView
    {
        /// <summary>
        /// Default ctor
        /// </summary>
        public ImportConflictView()
        {
        }
    }
}
