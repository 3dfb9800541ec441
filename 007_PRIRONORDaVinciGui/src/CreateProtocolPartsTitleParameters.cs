using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// What the protocol title text box of a section shows and how its input is checked.
    /// </summary>
    public class CreateProtocolPartsTitleParameters
    {
        public bool IsProtocolTitleEnabled { get; set; }

        public string ProtocolTitleLabelText { get; set; }

        public string ProtocolTitleValueText { get; set; }

        /// <summary>
        /// True when the value may be stored.
        /// </summary>
        public Func<string, bool> ValidateTitle { get; set; }

        /// <summary>
        /// Validation for the text box input (text, intermediate), which also shows the message.
        /// </summary>
        public Func<string, bool, bool> ValidateTitleForGui { get; set; }
    }
}
