/*
 * Carries a validation failure's title, error description and coach text to event handlers; the
 * values are set once in the constructor and are read-only afterwards.
 */
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
    public class WeighingItemWorkflowValidationEventArgs : EventArgs
    {
        public WeighingItemWorkflowValidationEventArgs(string title, string errorDescription, string coachText)
        {
            Title = title;
            ErrorDescription = errorDescription;
            CoachText = coachText;
        }

        public string Title { get; private set; }
        public string ErrorDescription { get; private set; }
        public string CoachText { get; private set; }
    }
}
