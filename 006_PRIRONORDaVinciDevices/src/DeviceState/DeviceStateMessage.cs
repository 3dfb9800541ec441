namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using Generated;

    /// <summary>
    /// Objectified notification message coming from a device state source.
    /// </summary>
    public class DeviceStateMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceStateMessage"/> class.
        /// </summary>
        /// <param name="level">See <see cref="Level"/>.</param>
        /// <param name="deviceTypeName">See <see cref="DeviceTypeName"/>.</param>
        /// <param name="source">See <see cref="Source"/>.</param>
        /// <param name="event">See <see cref="Event"/>.</param>
        /// <param name="description">See <see cref="Description"/>.</param>
        public DeviceStateMessage(
            DeviceStateLevel level,
            string deviceTypeName,
            ushort source,
            ushort @event,
            string description)
        {
            // All five values are stored as given, without checks; a null device type name or
            // description is kept as null and reaches the log line that formats the message.
            Level = level;
            DeviceTypeName = deviceTypeName;
            // Source and Event are raw numbers from the device and are only logged here, so any
            // ushort from 0 to 65535 is accepted unchanged.
            Source = source;
            Event = @event;
            Description = description;
        }

        /// <summary>
        /// Gets the severity level of the message.
        /// </summary>
        public DeviceStateLevel Level { get; private set; }

        /// <summary>
        /// Gets the device (type) name to the source of the message.
        /// </summary>
        public string DeviceTypeName { get; private set; }

        /// <summary>
        /// Gets the source number inside the device (type) from where the error occurred.
        /// </summary>
        public ushort Source { get; private set; }

        /// <summary>
        /// Gets the event number inside the (source) unit of the device (type) where the error has occurred.
        /// </summary>
        public ushort Event { get; private set; }

        /// <summary>
        /// Gets a detailed description of the device state message.
        /// </summary>
        public string Description { get; private set; }
    }
}
