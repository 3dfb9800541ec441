using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Provides data for the ContentChanged event of a frame.
    /// </summary>
    public class ContentChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ContentChangedEventArgs"/> class.
        /// </summary>
        /// <param name="content">The new content.</param>
        /// <param name="state">The state passed to the content change.</param>
        public ContentChangedEventArgs(UIElement content, object state)
        {
            // Both values are stored as given, and null is allowed for either.
            Content = content;
            State = state;
        }

        /// <summary>
        /// Gets the new content.
        /// </summary>
        /// <value>The new content.</value>
        public UIElement Content
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the state passed to the content change.
        /// </summary>
        /// <value>The state.</value>
        public object State
        {
            get;
            private set;
        }
    }
}
