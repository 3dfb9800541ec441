/*
 * Carries the number that changed and its previous value as a decimal; handlers read the new value
 * from the number.
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public class NumberChangedEventArgs : EventArgs
    {
        public NumberChangedEventArgs(INumber number, decimal oldValue)
        {
            this.Number = number;
            this.OldValue = oldValue;
        }

        public INumber Number { get; private set; }

        public decimal OldValue { get; private set; }
    }
}
