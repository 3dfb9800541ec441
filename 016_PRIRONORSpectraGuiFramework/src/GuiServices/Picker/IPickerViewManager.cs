/*
 * Declares registration of the pickers with a navigation root and a frame, and exposes four
 * context keys: the regular and wizard variants of the time and date pickers.
 */
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    public interface IPickerViewManager
    {
        void RegisterNavigation(INavigationRoot navigationRoot, string frameName);

        string TimePickerContext { get; }

        string TimePickerWizardContext { get; }

        string DatePickerContext { get; }

        string DatePickerWizardContext { get; }
    }
}
