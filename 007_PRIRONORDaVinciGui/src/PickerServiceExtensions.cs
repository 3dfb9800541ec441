using System;
using System.Globalization;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Picker calls without the immediate callback: the value is only taken from the final
    /// callback, intermediate picks are ignored.
    /// </summary>
    public static class PickerServiceExtensions
    {
        public static void ShowDatePicker(this IPickerService pickerService, DateTime? date, CultureInfo cultureInfo, string title, Func<DateTime?, bool, bool> callback)
        {
            pickerService.ShowDatePicker(date, cultureInfo, title, callback, value => { });
        }

        public static void ShowTimePicker(this IPickerService pickerService, DateTime? time, string title, bool isMeridiem, Func<DateTime?, bool, bool> callback)
        {
            pickerService.ShowTimePicker(time, title, isMeridiem, callback, value => { });
        }
    }
}
