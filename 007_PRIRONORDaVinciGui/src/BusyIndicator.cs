using System;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Data describing the state of the busy indicator.
    /// </summary>
    internal class BusyIndicator
    {
        /// <summary>
        /// Holds one request for the busy indicator; the Guid tells requests apart even when their
        /// message and flags are equal, since the other values may repeat.
        /// </summary>
        public BusyIndicator(Guid guid, string message, bool isAnimated, bool isInvisible)
        {
            Guid = guid;
            IsAnimated = isAnimated;
            // Message is stored as given and not checked, so it may be null or empty.
            Message = message;
            IsInvisible = isInvisible;
        }

        /// <summary>
        /// Guid not to confuse instances.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// True if the busy indicate logo shall spin.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// True if the busy indicator shall be invisible (useful to block user input for a LabXpert device for example).
        /// </summary>
        public bool IsInvisible { get; private set; }

        /// <summary>
        /// Message to be shown by the busy indicator.
        /// </summary>
        public string Message { get; private set; }
    }
}
