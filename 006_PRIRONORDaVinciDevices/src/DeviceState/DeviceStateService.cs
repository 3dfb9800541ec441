namespace PRIRONOR.DaVinci.Devices.DeviceState
{
    using System;
    using System.Collections.Generic;
    using Base;
    using Base.Helpers;
    using Generated;
    using log4net;
    using log4net.Core;
    using Spectra.BaseFramework;

    /// <summary>
    /// Implementation of the device state service.
    /// </summary>
    public class DeviceStateService : IDeviceStateService, IActivatableService
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(DeviceStateService));
        private readonly IDeviceStateCallback _deviceStateCallback;
        /// <summary>
        /// Full history with no limit; it keeps growing for the life of the service and is read
        /// only as a copy through DeviceStateMessages.
        /// </summary>
        private readonly Queue<DeviceStateMessage> _deviceStateMessages = new Queue<DeviceStateMessage>();
        private readonly object _lock = new object();
        private IDictionary<byte, IDeviceState> _deviceStateDictionary;
        private bool _activated;

        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceStateService"/> class.
        /// </summary>
        /// <param name="deviceStateCallback">Device state callback responsible for receiving device state
        /// messages from various remote sources.</param>
        public DeviceStateService(IDeviceStateCallback deviceStateCallback)
        {
            _deviceStateCallback = deviceStateCallback.ThrowIfNull("deviceStateCallback");
            _deviceStateDictionary = new Dictionary<byte, IDeviceState>();
        }

        /// <summary>
        /// Sets the device state proxies.
        /// </summary>
        /// <param name="deviceStates">Dictionary of device state proxies.</param>
        public void SetDeviceStates(IDictionary<byte, IDeviceState> deviceStates)
        {
            // Copies the given dictionary, so later changes by the caller have no effect. The
            // field is replaced without the lock, so a handler running at the same time may still
            // use the old map.
            _deviceStateDictionary = new Dictionary<byte, IDeviceState>(deviceStates);
        }

        /// <summary>
        /// Activates the service.
        /// </summary>
        /// <remarks>Has no effect if the service is already activated.</remarks>
        public void Activate()
        {
            lock (_lock)
            {
                if (_activated)
                {
                    return;
                }
                _activated = true;

                // The handler is added under the lock and guarded by _activated, so calling
                // Activate again never adds a second handler and each message is handled once.
                _deviceStateCallback.DeviceStateMessageOccurred += OnDeviceStateCallbackDeviceStateMessageOccurred;
            }
        }

        /// <summary>
        /// Deactivates the service.
        /// </summary>
        public void Deactivate()
        {
            lock (_lock)
            {
                // There is no check here; removing a handler that was never added does nothing, so
                // calling Deactivate twice or before Activate is harmless.
                _activated = false;
                _deviceStateCallback.DeviceStateMessageOccurred -= OnDeviceStateCallbackDeviceStateMessageOccurred;
            }
        }

        /// <summary>
        /// Event handler for when a new device state message arrived on the callback interface.
        /// </summary>
        /// <param name="sender">Sender of the event.</param>
        /// <param name="eventArgs">Event arguments for the event.</param>
        private void OnDeviceStateCallbackDeviceStateMessageOccurred(
            object sender,
            DeviceStateMessageEventArgs eventArgs)
        {
            var deviceStateMessage = eventArgs.DeviceStateMessage;

            // Acknowledge the state of the message back to the corresponding device
            IDeviceState deviceState;
            // A message from a node with no proxy cannot be acknowledged, so it throws instead of
            // storing a message the device would keep repeating.
            if (!_deviceStateDictionary.TryGetValue(eventArgs.SourceNodeId, out deviceState))
            {
                throw new InvalidOperationException("Unexpected source node id: " + eventArgs.SourceNodeId);
            }

            try
            {
                // The message is acknowledged before it is stored and the event is raised; if this
                // fails with an invalid-ack error, the message is dropped completely.
                deviceState.AcknowledgeState(eventArgs.MsgId);
            }
            catch (DeviceStateInvalidStateAckException)
            {
                // This is not an error as we might be a dangling subscripber that was just unsubscribed.
                Logger.WarnFormat(
                    "There was no device state msg with MsgId={0} to acknowledge on device with NodeId={1}.",
                    eventArgs.MsgId,
                    eventArgs.SourceNodeId);
                return;
            }

            lock (_lock)
            {
                // Only the enqueue holds the lock; the event and log calls run outside it so
                // subscribers cannot block Activate or Deactivate.
                _deviceStateMessages.Enqueue(eventArgs.DeviceStateMessage);
            }

            DeviceStateMessageOccurred.Raise(this, eventArgs);
            Logger.LogFormat(
                ToLog4NetLevel(deviceStateMessage.Level),
                "Device state message: NodeId={0}, MsgId={1}, Level={2}, Source={3}, Event={4}, Description={5}",
                eventArgs.SourceNodeId,
                eventArgs.MsgId,
                deviceStateMessage.Level,
                deviceStateMessage.Source,
                deviceStateMessage.Event,
                deviceStateMessage.Description);
        }

        /// <summary>
        /// Maps each device level to the log4net level with the same meaning (Warning to Warn); any
        /// other value throws, and the message handler then fails after the message is already
        /// stored and raised.
        /// </summary>
        private static Level ToLog4NetLevel(DeviceStateLevel deviceStateLevel)
        {
            switch (deviceStateLevel)
            {
                case DeviceStateLevel.Fatal:
                    return Level.Fatal;
                case DeviceStateLevel.Error:
                    return Level.Error;
                case DeviceStateLevel.Warning:
                    return Level.Warn;
                case DeviceStateLevel.Info:
                    return Level.Info;
                default:
                    var message = "DeviceStateLevel {0} is not supported.".FormatInvariant(deviceStateLevel);
                    throw new NotSupportedException(message);
            }
        }

        /// <summary>
        /// Device state callback for when a device state has been received.
        /// </summary>
        public event EventHandler<DeviceStateMessageEventArgs> DeviceStateMessageOccurred;

        /// <summary>
        /// Gets a list of all device state messages that have been received.
        /// </summary>
        /// <value>List of device state messages.</value>
        public IEnumerable<DeviceStateMessage> DeviceStateMessages
        {
            get
            {
                IEnumerable<DeviceStateMessage> messages;
                lock (_lock)
                {
                    // ToArray takes a snapshot under the lock, so callers can enumerate it while
                    // new messages are being added.
                    messages = _deviceStateMessages.ToArray();
                }

                return messages;
            }
        }
    }
}
