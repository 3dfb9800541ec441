/*
 * Declares a content view and a boundary view for the general system settings, both loading the
 * same XAML file.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.GuiFramework.Views;

namespace PRIRONOR.DaVinci.Gui {
    [XamlFilePath("UserInterface/Containers/SystemSettingsGeneralContentView.xaml")]
    public class SystemSettingsGeneralContentView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsGeneralContentView.xaml")]
    public class SystemSettingsGeneralBoundaryView : NavigatableView { }
}
