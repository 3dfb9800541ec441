using System;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    /// <summary>
    /// Event args for a gpio control value change event.
    /// </summary>
    public class GpioControlValueChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the edge that has been detected.
        /// </summary>
        public DetectedPinEdge Edge { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="GpioControlValueChangedEventArgs"/> class.
        /// </summary>
        /// <param name="edge">The edge.</param>
        public GpioControlValueChangedEventArgs(DetectedPinEdge edge)
        {
            // Edge is set only here, so the args stay fixed after construction and are safe to
            // share between handlers.
            Edge = edge;
        }
    }
}
