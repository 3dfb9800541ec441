namespace PRIRONOR.DaVinci.Gui
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Class used to define the layout and provide the necessary information to present a message box.
    /// </summary>
    public class MessageBoxDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageBoxDefinition"/> class.
        /// </summary>
        public MessageBoxDefinition(
            string              title,
            MessageBoxIcon      icon,
            IEnumerable<TextArea> textAreas,
            Workaction          primaryWorkaction,
            IEnumerable<Workaction> secondaryWorkactions,
            Action<Workaction>  resultCallback)
        {
            // Stores the arguments as given, with no copy or null check, so later changes to the
            // passed sequences show through.
            Title               = title;
            Icon                = icon;
            TextAreas           = textAreas;
            ResultCallback      = resultCallback;
            PrimaryWorkaction   = primaryWorkaction;
            SecondaryWorkactions = secondaryWorkactions;
        }

        /// <summary>
        /// Gets or sets the title that is presented in the message box.
        /// </summary>
        public string Title { get; private set; }

        /// <summary>
        /// Gets or sets the icon that is presented in the message box.
        /// </summary>
        public MessageBoxIcon Icon { get; private set; }

        /// <summary>
        /// Gets or sets the text areas that are presented in the message box.
        /// </summary>
        public IEnumerable<TextArea> TextAreas { get; private set; }

        /// <summary>
        /// Gets or sets the primary workaction.
        /// </summary>
        public Workaction PrimaryWorkaction { get; private set; }

        /// <summary>
        /// Gets or sets the secondary workactions.
        /// </summary>
        public IEnumerable<Workaction> SecondaryWorkactions { get; private set; }

        /// <summary>
        /// Gets or sets the function that will be invoked when a workaction is tapped.
        /// </summary>
        public Action<Workaction> ResultCallback { get; set; }
    }
}
