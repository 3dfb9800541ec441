/*
 * Empty navigatable view that hosts the alibi record detail display.
 */
namespace PRIRONOR.DaVinci.Gui
{
    using PRIRONOR.Spectra.GuiFramework.Navigation;

    public class AlibiMemoryDataView : NavigatableView
    {
        public AlibiMemoryDataView() { }
    }
}
