using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// A view for displaying the progress of an internal adjustment
    /// </summary>
    public class InternalAdjustmentProgressWizardPopupView : NavigatableView
    {
    }
}
