/*
 * Declares three empty views for tolerance profile settings: units content, plus min-weigh
 * boundary and content. All three load the same tolerance profiles XAML file through their
 * XamlFilePath attribute.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.GuiFramework.Views;

namespace PRIRONOR.DaVinci.Gui {
    [XamlFilePath("UserInterface/Containers/SystemSettingsToleranceProfilesContentView.xaml")]
    public class SystemSettingsToleranceProfileUnitsContentView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsToleranceProfilesContentView.xaml")]
    public class SystemSettingsToleranceProfileMinWeighBoundaryView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsToleranceProfilesContentView.xaml")]
    public class SystemSettingsToleranceProfileMinWeighContentView : NavigatableView { }
}
