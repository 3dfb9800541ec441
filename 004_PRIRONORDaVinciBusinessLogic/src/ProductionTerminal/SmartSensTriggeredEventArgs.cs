using System;
using PRIRONOR.DaVinci.Devices.SmartSens.Generated;
namespace PRIRONOR.DaVinci.BusinessLogic.ProductionTerminal
{
    /// <summary>
    /// Contains SmartSens event
    /// </summary>
    public class SmartSensTriggeredEventArgs : EventArgs
    {
        /// <summary>
        /// SmartSensEventArgs constructor
        /// </summary>
        /// <param name="event">SmartSens event</param>
        public SmartSensTriggeredEventArgs(Event @event)
        {
            // The device event is passed through unchanged so subscribers need no reference to the
            // SmartSens device type.
            Event = @event;
        }
        /// <summary>
        /// SmartSens event
        /// </summary>
        public Event Event { get; private set; }
    }
}
