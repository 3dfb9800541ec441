/*
 * Exposes the edited INumber, a settable Value and a settable SelectedDigit, and declares events
 * for value changes and selected-digit changes.
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public interface IQuickEditNumberViewModel
    {
        event EventHandler<SelectedDigitChangedEventArgs> SelectedDigitChanged;

        event EventHandler<ValueChangedEventArgs> ValueChanged;

        INumber Number { get; }

        decimal Value { get; set; }

        DigitViewModel SelectedDigit { get; set; }
    }
}
