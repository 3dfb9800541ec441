namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Special values of the LabX property editor's FocusIndex (non-negative values are the index
    /// of the input box to focus).
    /// </summary>
    public enum ElementFocusState
    {
        /// <summary>
        /// No input box gets the focus; open editors stay as they are.
        /// </summary>
        None = -1,

        /// <summary>
        /// All open editors are hidden without accepting their input.
        /// </summary>
        HideEditors = -2
    }
}
