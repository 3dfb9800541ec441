using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Empty view class; its layout and behaviour come from outside this class.
    /// </summary>
    public class UserAdjustmentSettingsProtocolConfigurationView : NavigatableView
    {
    }
}
