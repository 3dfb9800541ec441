using System;

namespace PRIRONOR.Spectra.XamlBridge.Framework.View
{
    /// <summary>
    /// Provides data for the FrameStateChanged event of a frame.
    /// </summary>
    public class FrameStateEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameStateEventArgs"/> class.
        /// </summary>
        /// <param name="frameName">The name of the frame.</param>
        /// <param name="attached">A value indicating whether the frame is attached.</param>
        internal FrameStateEventArgs(string frameName, bool attached)
        {
            // Internal so that only the bridge creates these; the frame name may be null when the
            // native event supplies no argument.
            FrameName = frameName;
            IsAttached = attached;
        }

        /// <summary>
        /// Gets the name of the frame.
        /// </summary>
        /// <value>The name of the frame.</value>
        public string FrameName
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether the frame is attached.
        /// </summary>
        /// <value><c>true</c> if the frame is attached; otherwise, <c>false</c>.</value>
        public bool IsAttached
        {
            get;
            private set;
        }
    }
}
