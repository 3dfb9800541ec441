using System;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;

namespace PRIRONOR.DaVinci.Devices.SmartSens
{
    /// <summary>
    /// An event to be raised by the SmartSens. Can be used to send arguments from one area of the system to another.
    /// </summary>
    public class SmartSensEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensEventArgs"/> class.
        /// </summary>
        /// <param name="event">The SmartSens event.</param>
        public SmartSensEventArgs(Event @event)
        {
            // The event value is fixed at construction; the private setter keeps handlers from
            // changing what later handlers see.
            Event = @event;
        }

        /// <summary>
        /// Gets the SmartSens event.
        /// </summary>
        public Event Event { get; private set; }
    }
}
