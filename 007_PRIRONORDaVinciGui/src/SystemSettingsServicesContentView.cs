/*
 * Declares boundary and content views for the web service and file server settings. All four are
 * empty NavigatableView subclasses that point at one shared services XAML file.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.GuiFramework.Views;

namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// Each view class differs only by its type name, which gives it a separate identity.
    /// </summary>
    [XamlFilePath("UserInterface/Containers/SystemSettingsServicesContentView.xaml")]
    public class SystemSettingsServicesWebServiceBoundaryView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsServicesContentView.xaml")]
    public class SystemSettingsServicesWebServiceContentView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsServicesContentView.xaml")]
    public class SystemSettingsServicesFileServerBoundaryView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsServicesContentView.xaml")]
    public class SystemSettingsServicesFileServerContentView : NavigatableView { }
}
