/*
 * Declares a view type with no behavior beyond its NavigatableView base.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsDoorAutomationRadialContentView : PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableView
    {
        public SystemSettingsDoorAutomationRadialContentView()
        {
        }
    }
}
