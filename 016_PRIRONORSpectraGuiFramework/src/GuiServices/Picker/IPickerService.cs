/*
 * Declares a service that shows time and date pickers and hides them again. Each show call takes a
 * nullable initial value, a Func<DateTime?, bool, bool> callback and an Action<DateTime> immediate
 * callback. The regular variants also take a title and the wizard variants do not, while both date
 * variants take a CultureInfo. Three flags report whether any picker, the time picker or the date
 * picker is shown, with change events for the time and date flags.
 */
using System;
using System.Globalization;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.Picker
{
    public interface IPickerService
    {
        event EventHandler IsTimePickerShownChanged;

        event EventHandler IsDatePickerShownChanged;

        /// <summary>
        /// CA1006 is suppressed because the callback parameter nests DateTime? inside Func.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowTimePicker(DateTime? time, string title, bool isMeridiem, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback);

        /// <summary>
        /// Takes the same parameters as ShowTimePicker except the title.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowWizardTimePicker(DateTime? time, bool isMeridiem, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback);

        /// <summary>
        /// CA1716 is suppressed for the identifier Date, which is a keyword in Visual Basic.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Date")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowDatePicker(DateTime? date, CultureInfo cultureInfo, string title, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback);

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Date")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ShowWizardDatePicker(DateTime? date, CultureInfo cultureInfo, Func<DateTime?, bool, bool> callback, Action<DateTime> immediateCallback);

        /// <summary>
        /// A single hide method serves both pickers and takes the acceptInput flag.
        /// </summary>
        void HideAnyPicker(bool acceptInput);

        bool IsAnyPickerShown { get; }

        bool IsTimePickerShown { get; }

        bool IsDatePickerShown { get; }
    }
}
