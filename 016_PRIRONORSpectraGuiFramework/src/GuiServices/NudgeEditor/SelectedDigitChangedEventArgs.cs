using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    /// <summary>
    /// Provides a class for passing data associated with a SelectedDigitChanged event.
    /// </summary>
    public class SelectedDigitChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the SelectedDigitChangedEventArgs class.
        /// </summary>
        /// <param name="sender">the number who's selected digit has changed</param>
        /// <param name="previousSelection">the previous selection</param>
        public SelectedDigitChangedEventArgs(IQuickEditNumberViewModel sender, DigitViewModel previousSelection)
        {
            // The previous selection may be null when the first digit is selected during
            // construction.
            Sender = sender;
            PreviousSelection = previousSelection;
        }

        /// <summary>
        /// Gets the number who's selected digit has changed.
        /// </summary>
        public IQuickEditNumberViewModel Sender { get; private set; }

        /// <summary>
        /// Gets the previously selected digit.
        /// </summary>
        public DigitViewModel PreviousSelection { get; private set; }
    }
}
