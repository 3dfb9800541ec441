/*
 * Declares three navigatable views for the communication settings: Ethernet, Bluetooth and
 * automatic weight value. All three load the same XAML file.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.GuiFramework.Views;

namespace PRIRONOR.DaVinci.Gui {
    /// <summary>
    /// The classes have no members of their own; only the type and its XamlFilePath attribute tell
    /// them apart.
    /// </summary>
    [XamlFilePath("UserInterface/Containers/SystemSettingsCommunicationContentView.xaml")]
    public class SystemSettingsEthernetContentView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsCommunicationContentView.xaml")]
    public class SystemSettingsBluetoothContentView : NavigatableView { }
    [XamlFilePath("UserInterface/Containers/SystemSettingsCommunicationContentView.xaml")]
    public class SystemSettingsAutoWeightValueContentView : NavigatableView { }
}
