using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Provides a class for passing data associated with a ValueChanged event.
    /// </summary>
    public class ValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ValueChangedEventArgs class.
        /// </summary>
        /// <param name="sender">the number who's value has changed</param>
        /// <param name="previousValue">the previous value</param>
        public ValueChangedEventArgs(IQuickEditNumberViewModel sender, decimal previousValue)
        {
            // PreviousValue is the value before clamping or rollover was applied; the new value
            // can be read from Sender.
            Sender = sender;
            PreviousValue = previousValue;
        }

        /// <summary>
        /// Gets the number who's value has changed.
        /// </summary>
        public IQuickEditNumberViewModel Sender { get; private set; }

        /// <summary>
        /// Gets the previous value.
        /// </summary>
        public decimal PreviousValue { get; private set; }
    }
}
