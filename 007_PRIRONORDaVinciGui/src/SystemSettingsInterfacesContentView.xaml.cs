/*
 * Declares a NavigatableView subclass with only an empty constructor.
 */
namespace PRIRONOR.DaVinci.Gui
{
    public class SystemSettingsInterfacesContentView : PRIRONOR.Spectra.GuiFramework.Navigation.NavigatableView
    {
        public SystemSettingsInterfacesContentView()
        {
        }
    }
}
