using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

namespace PRIRONOR.Spectra.Communication.Can
{
    /// <summary>
    /// Wraps a single handle to the "CAN1:" device, and every operation goes through
    /// DeviceIoControl on that handle. Every operation except Open and Close expects Open to have
    /// succeeded first.
    /// </summary>
    public class Driver : IDisposable
    {
        /// <summary>
        /// Guards Dispose so that repeated calls do nothing.
        /// </summary>
        private bool _disposed = false;

        /// <summary>
        /// Each get and each set is a separate round trip to the driver.
        /// </summary>
        public uint BaudRate
        {
            get
            {
                CanConfiguration config = ReadConfigurationFromDriver(CanConfigurationType.CanConfigureBaudRate);
                return config.BaudRate;
            }
            set
            {
                // A fresh configuration is built, so only Type and this one field are set and all
                // other fields keep their default values. Setting one property does not read or
                // preserve the others.
                CanConfiguration config = new CanConfiguration();
                config.Type = CanConfigurationType.CanConfigureBaudRate;
                config.BaudRate = value;

                SendConfigurationToDriver(config);
            }
        }

        public CanEvents NotificationEvents
        {
            get
            {
                CanConfiguration config = ReadConfigurationFromDriver(CanConfigurationType.CanConfigureNotification);
                return config.Notification;
            }
            set
            {
                CanConfiguration config = new CanConfiguration();
                config.Type = CanConfigurationType.CanConfigureNotification;
                config.Notification = value;

                SendConfigurationToDriver(config);
            }
        }

        /// <summary>
        /// The obsolete property still sends its request to the driver.
        /// </summary>
        [Obsolete("MessageReceiveLevel is no longer supported.")]
        public CanReceiveLevelConfiguration MessageReceiveLevel
        {
            get
            {
                CanConfiguration config = ReadConfigurationFromDriver(CanConfigurationType.CanConfigureReceiveLevel);
                return config.ReceiveLevel;
            }
            set
            {
                CanConfiguration config = new CanConfiguration();
                config.Type = CanConfigurationType.CanConfigureReceiveLevel;
                config.ReceiveLevel = value;

                SendConfigurationToDriver(config);
            }
        }

        public uint TimeOuts
        {
            get
            {
                CanConfiguration config = ReadConfigurationFromDriver(CanConfigurationType.CanConfigureQueueTimeout);
                return config.TimeOut;
            }
            set
            {
                CanConfiguration config = new CanConfiguration();
                config.Type = CanConfigurationType.CanConfigureQueueTimeout;
                config.TimeOut = value;

                SendConfigurationToDriver(config);
            }
        }

        public CanPriority DefaultMessagePriority
        {
            get
            {
                CanConfiguration config = ReadConfigurationFromDriver(CanConfigurationType.CanConfigureDefaultMsgPriority);
                return config.DefaultMsgPriority;
            }
            set
            {
                CanConfiguration config = new CanConfiguration();
                config.Type = CanConfigurationType.CanConfigureDefaultMsgPriority;
                config.DefaultMsgPriority = value;

                SendConfigurationToDriver(config);
            }
        }

        /// <summary>
        /// These values are passed as the control code to DeviceIoControl, and each one selects a
        /// driver operation, so they must match the codes the driver handles.
        /// </summary>
        public const uint IOCTL_CAN_SEND = 0x9876040c;
        public const uint IOCTL_CAN_RECEIVE = 0x98760410;
        public const uint IOCTL_CAN_COMMAND = 0x98760400;
        public const uint IOCTL_CAN_WAIT = 0x98760424;
        public const uint IOCTL_CAN_WAIT_EX = 0x98760440;
        public const uint IOCTL_CAN_CONFIG = 0x98760404;
        public const uint IOCTL_CAN_STATUS = 0x98760408;
        public const uint IOCTL_CAN_FILTER_CONFIG = 0x98760418;
        public const uint IOCTL_CAN_REMOTE_REQUEST = 0x9876041c;
        public const uint IOCTL_CAN_INFO = 0x98760420;

        /// <summary>
        /// INVALID_HANDLE_VALUE means "not open"; Open, Close and the driver calls all depend on
        /// this.
        /// </summary>
        private IntPtr _canDriverHandle = Platform.INVALID_HANDLE_VALUE;

        #region IDisposable Members

        /// <summary>
        /// Releases the resources used by this driver. 
        /// </summary>        
        public void Dispose()
        {
            // Call the overridden Dispose method
            Dispose(true);

            // We are proactively disposing, so tell the garbage collector not to call
            // the finalize method later.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalize method. This is called by the garbage collector when cleaning up our resources.
        /// </summary>
        ~Driver()
        {
            // Don't clean up any of our Managed resources (we are being called to clean up from the Garbage Collector).
            // Only clean up unmanaged resources.
            Dispose(false);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources here.
                    Close();
                }
                else
                {
                    // The device handle is unmanaged, so it is closed on the finalizer path too.
                    Close();
                }
                // The flag is set on both paths, so Close runs through Dispose at most once.
                // Direct Close calls remain harmless because Close checks the handle.
                _disposed = true;
            }
        }

        #endregion

        public void Open()
        {
            // Open does nothing if the handle is already open, so calling it twice keeps the same
            // handle.
            if (_canDriverHandle == Platform.INVALID_HANDLE_VALUE)
            {
                // A share mode of 0 opens the device exclusively, so a second open of "CAN1:" from
                // elsewhere fails while this handle is held.
                _canDriverHandle = Platform.CreateFile("CAN1:",                             // Name of file to open
                    Platform.GENERIC_READ | Platform.GENERIC_WRITE,                         // Desired access
                    0,                                                                      // Open for exclusive access
                    IntPtr.Zero,                                                            // Default security attributes
                    Platform.OPEN_EXISTING,                                                 // Opens existing driver
                    0,                                                                      // Doesn't really matter since this is a driver
                    IntPtr.Zero);

                // On failure the handle stays invalid, so a later Open call tries again.
                if (_canDriverHandle == Platform.INVALID_HANDLE_VALUE)
                    throw new IOException("Failed to open CAN interface");
            }
        }

        public void Close()
        {
            // Close ignores the results of Stop and Reset, so the handle is still closed even if
            // the driver rejects either command.
            if (_canDriverHandle != Platform.INVALID_HANDLE_VALUE)
            {
                // Stop the CAN adapter
                Command(CanCommand.Stop);

                // Reset the CAN adapter
                Command(CanCommand.Reset);

                Platform.CloseHandle(_canDriverHandle);
                // Marking the handle invalid makes Close and Dispose safe to repeat and lets Open
                // create a new handle later.
                _canDriverHandle = Platform.INVALID_HANDLE_VALUE;
            }
        }

        public CanMessage[] ReadMessages(uint numberToRead, uint numberOfMillisecondsToWait)
        {
            CanMessage[] returnMessages;
            IntPtr sendBuffer = IntPtr.Zero;
            CanReceive messageBuffer = new CanReceive();
            // MessagesRead starts as Zero so that the finally block frees nothing if an exception
            // occurs before the allocation.
            messageBuffer.MessagesRead = IntPtr.Zero;
            try
            {
                // The multiplication is checked, so a count too large for an int allocation throws
                // OverflowException instead of allocating a truncated buffer. For example, 4
                // messages of n bytes each need 4n bytes, with message i at offset i*n.
                int totalBytesToAllocate = checked((int)(Marshal.SizeOf(typeof(CanMessage)) * (long)numberToRead));   // Determine bytes to allocate
                int bytesReturned = Marshal.SizeOf(typeof(CanReceive));

                // Initialize the reqest info
                messageBuffer.MaximumMessagesToRead = numberToRead;
                // The driver fills in NumberOfMessagesRead, and it starts at 0 so a stale value is
                // never read back.
                messageBuffer.NumberOfMessagesRead = 0;
                messageBuffer.Timeout = numberOfMillisecondsToWait;
                messageBuffer.MessagesRead = Marshal.AllocHGlobal(totalBytesToAllocate);

                // Allocate space for the message request
                sendBuffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(CanReceive)));
                // Only the request header goes in this buffer, while the messages themselves land
                // in the separate block at MessagesRead.
                Marshal.StructureToPtr(messageBuffer, sendBuffer, true);

                // Tell the driver to read that many messages
                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_RECEIVE,
                    IntPtr.Zero, 0, sendBuffer, (uint)Marshal.SizeOf(typeof(CanReceive)), ref bytesReturned, IntPtr.Zero))
                {
                    // Convert messages read into CanMessage array
                    messageBuffer = (CanReceive)Marshal.PtrToStructure(sendBuffer, typeof(CanReceive));
                    IntPtr currentPosition = messageBuffer.MessagesRead;

                    // When the driver reads nothing, the result is an empty array rather than
                    // null.
                    returnMessages = new CanMessage[messageBuffer.NumberOfMessagesRead];
                    // The count comes from the driver, and only numberToRead messages were
                    // allocated, so this relies on the driver reporting no more than
                    // MaximumMessagesToRead. The comparison is done as long because the count is
                    // unsigned.
                    for (int index = 0; index < (long)messageBuffer.NumberOfMessagesRead; index++)
                    {
                        returnMessages[index] = (CanMessage)Marshal.PtrToStructure(currentPosition, typeof(CanMessage));
                        // The driver returns messages packed back to back, so each one starts at
                        // the struct size past the previous one.
                        currentPosition = new IntPtr(currentPosition.ToInt64() + Marshal.SizeOf(typeof(CanMessage)));
                    }
                }
                else
                {
                    // The error code is read right after the failed call, before any other call
                    // can replace it.
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                // Free the allocated memory
                if (sendBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(sendBuffer);

                // After a successful call, messageBuffer holds the copy read back from the driver,
                // so the pointer freed here is the one the driver returned. The driver must leave
                // MessagesRead pointing at the block allocated above.
                if (messageBuffer.MessagesRead != IntPtr.Zero)
                    Marshal.FreeHGlobal(messageBuffer.MessagesRead);
            }

            return returnMessages;
        }

        /// <summary>
        /// Writes an array of CAN messages with the specified priority.
        /// </summary>
        /// <param name="messagesToWrite">Messages to send</param>
        /// <param name="priority">The priority these messages should be sent at</param>
        /// <param name="numberOfMillisecondsToWait">Milliseconds to wait before considering the sending operation a failure</param>
        /// <returns>The number of messages that were actually written</returns>
        public uint WriteMessages(CanMessage[] messagesToWrite, CanPriority priority, uint numberOfMillisecondsToWait)
        {
            CanSend sendMessageInfo = new CanSend();
            uint returnValue;

            IntPtr sendBuffer = IntPtr.Zero;
            int bytesReturned = Marshal.SizeOf(typeof(CanSend));

            // ArrayOfMessagesToSend starts as Zero so that the finally block frees nothing if an
            // exception occurs before the allocation.
            sendMessageInfo.ArrayOfMessagesToSend = IntPtr.Zero;
            try
            {
                // A null array throws here, before anything is allocated. An empty array sends a
                // count of 0 with a zero-size message block.
                sendMessageInfo.NumberOfMessagesToSend = (uint)messagesToWrite.Length;                                  // Tell how many messages we are sending
                sendMessageInfo.NumberOfMessagesSent = 0;
                sendMessageInfo.Priority = priority;                                                                // Set the message priority
                sendMessageInfo.Timeout = numberOfMillisecondsToWait;                                               // ms to wait before aborting
                // The multiplication is checked for the same reason as in ReadMessages, so an
                // oversized array throws before anything is allocated.
                int dataSize = checked(Marshal.SizeOf(typeof(CanMessage)) * messagesToWrite.Length);                // Get massive memory amount to store messages
                sendMessageInfo.ArrayOfMessagesToSend = Marshal.AllocHGlobal(dataSize);                             // Allocate enough memory space

                IntPtr currentPointer = sendMessageInfo.ArrayOfMessagesToSend;                                      // This will be the current pointer

                foreach (CanMessage messageToSend in messagesToWrite)                                               // Copy messages to allocated memory
                {
                    Marshal.StructureToPtr(messageToSend, currentPointer, true);                                      // Copy the bytes
                    // Messages are packed back to back, each one at the struct size past the
                    // previous one.
                    currentPointer = new IntPtr(currentPointer.ToInt64() + Marshal.SizeOf(typeof(CanMessage)));       // Move pointer to next location
                }

                // Allocate memory to send to driver
                sendBuffer = Marshal.AllocHGlobal(bytesReturned);
                // The header is marshalled after the messages are copied, so it carries the
                // pointer to the filled message block.
                Marshal.StructureToPtr(sendMessageInfo, sendBuffer, true);

                // Send messages over CAN using ioctl
                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_SEND,
                    sendBuffer, (uint)bytesReturned, IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero))
                {
                    // Convert buffer into structure then return the numbers sent.
                    sendMessageInfo = (CanSend)Marshal.PtrToStructure(sendBuffer, typeof(CanSend));
                    // The output buffer is null, so the sent count is read back from the input
                    // buffer. The driver is expected to update NumberOfMessagesSent in place, and
                    // it can be less than the number of messages passed in.
                    returnValue = sendMessageInfo.NumberOfMessagesSent;
                }
                else
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                // Free the memory that was used to pass the message command
                if (sendBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(sendBuffer);

                // Free the memory I allocated that was used to send the messages
                if (sendMessageInfo.ArrayOfMessagesToSend != IntPtr.Zero)
                    Marshal.FreeHGlobal(sendMessageInfo.ArrayOfMessagesToSend);
            }

            return returnValue;
        }

        /// <summary>
        /// Unlike the other calls, a driver failure here comes back as false instead of an
        /// exception. The command enum is marshalled into a buffer sized for an int.
        /// </summary>
        public bool Command(CanCommand command)
        {
            bool success;
            IntPtr commandBuffer = IntPtr.Zero;
            // This size is used both as the input length and as the variable that receives the
            // byte count.
            int bytesReturned = Marshal.SizeOf(typeof(int));
            try
            {
                // Allocate memory to send to driver
                commandBuffer = Marshal.AllocHGlobal(bytesReturned);
                Marshal.StructureToPtr(command, commandBuffer, true);

                // Tell driver what command to execute
                success = Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_COMMAND,
                    commandBuffer, (uint)bytesReturned, IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero);
            }
            finally
            {
                // Free the memory that was used to pass the message command
                if (commandBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(commandBuffer);
            }

            return success;
        }

        public CanEvents WaitForNotification(int millisecondsToWait)
        {
            CanEvents eventThatSignaled;
            IntPtr millisecondBuffer = IntPtr.Zero;
            IntPtr canEventBuffer = IntPtr.Zero;
            int millisecondBufferSize = Marshal.SizeOf(typeof(int));
            int canEventBufferSize = Marshal.SizeOf(typeof(CanEvents));
            try
            {
                // Allocate memory to send to driver
                millisecondBuffer = Marshal.AllocHGlobal(millisecondBufferSize);
                canEventBuffer = Marshal.AllocHGlobal(canEventBufferSize);
                // The timeout is passed as a 4-byte int, and the driver writes the signalled event
                // flags into the output buffer.
                Marshal.StructureToPtr(millisecondsToWait, millisecondBuffer, true);

                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_WAIT,
                    millisecondBuffer, (uint)millisecondBufferSize, canEventBuffer, (uint)canEventBufferSize, ref canEventBufferSize, IntPtr.Zero))
                {
                    eventThatSignaled = (CanEvents)Marshal.PtrToStructure(canEventBuffer, typeof(CanEvents));
                }
                else
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (millisecondBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(millisecondBuffer);
                if (canEventBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(canEventBuffer);
            }

            return eventThatSignaled;
        }

        public CanEvents WaitForNotification(CanEvents eventsToWaitOn, uint millisecondsToWait)
        {
            CanEvents eventThatSignaled;

            CanNotificationEx notificationEx = new CanNotificationEx();

            IntPtr millisecondBuffer = IntPtr.Zero;
            IntPtr canEventBuffer = IntPtr.Zero;
            int notificationExBufferSize = Marshal.SizeOf(typeof(CanNotificationEx));
            int canEventBufferSize = Marshal.SizeOf(typeof(CanEvents));

            notificationEx.Timeout = millisecondsToWait;
            // Only the events set in this mask are waited on. The returned value reports which
            // event signalled.
            notificationEx.Mask = eventsToWaitOn;

            try
            {
                // Allocate memory to send to driver
                millisecondBuffer = Marshal.AllocHGlobal(notificationExBufferSize);
                canEventBuffer = Marshal.AllocHGlobal(canEventBufferSize);
                // Despite its name, this buffer holds the whole CanNotificationEx request, both
                // the timeout and the mask.
                Marshal.StructureToPtr(notificationEx, millisecondBuffer, true);

                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_WAIT_EX,
                    millisecondBuffer, (uint)notificationExBufferSize, canEventBuffer, (uint)canEventBufferSize, ref canEventBufferSize, IntPtr.Zero))
                {
                    eventThatSignaled = (CanEvents)Marshal.PtrToStructure(canEventBuffer, typeof(CanEvents));
                }
                else
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (millisecondBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(millisecondBuffer);
                if (canEventBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(canEventBuffer);
            }

            return eventThatSignaled;
        }

        public CanStatus Status()
        {
            // Reads status without resetting the driver's counters.
            return Status(false);
        }

        public CanStatus Status(bool resetCounters)
        {
            CanStatus statusInformation;

            IntPtr inputBuffer = IntPtr.Zero;
            IntPtr outputBuffer = IntPtr.Zero;
            int inputBufferSize = Marshal.SizeOf(typeof(CanStatusMode));
            int outputBufferSize = Marshal.SizeOf(typeof(CanStatus));

            // The long status form is always requested, and resetting counters is an extra flag
            // added on top of it.
            CanStatusMode mode = CanStatusMode.CanStateLong;
            if (resetCounters)
            {
                mode = mode | CanStatusMode.CanStateResetCounters;
            }

            try
            {
                // Allocate memory to send to driver
                inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
                outputBuffer = Marshal.AllocHGlobal(outputBufferSize);
                Marshal.StructureToPtr(mode, inputBuffer, true);

                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_STATUS,
                    inputBuffer, (uint)inputBufferSize, outputBuffer, (uint)outputBufferSize, ref outputBufferSize, IntPtr.Zero))
                {
                    statusInformation = (CanStatus)Marshal.PtrToStructure(outputBuffer, typeof(CanStatus));
                }
                else
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (inputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(inputBuffer);
                if (outputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(outputBuffer);
            }

            return statusInformation;
        }

        /// <summary>
        /// Puts the CAN message filter into a state such that it only takes in messages that meet the specified criteria.
        /// </summary>
        /// <param name="id">The identifier to pass through the filter</param>
        /// <param name="mask">The extended mask</param>
        /// <param name="priority">The priority of the filter</param>
        /// <param name="enable">True if the filter is enabled upon being added</param>
        public void AddFilter(CanId id, CanId mask, CanPriority priority, bool enable)
        {
            // Every filter method throws NotSupportedException regardless of its arguments.
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        /// <summary>
        /// Removes a filter from the CAN message filter queue.
        /// </summary>
        /// <param name="id">The identifier used to remove the filter</param>
        /// <param name="mask">The extended mask used to remove the filter</param>
        public void RemoveFilter(CanId id, CanId mask)
        {
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        /// <summary>
        /// Disables a CAN filter.  Disabling with filter causes all messages through the filter to be accepted.
        /// </summary>
        /// <param name="id">The identifier used to select the filter</param>
        /// <param name="mask">The mask used to select the filter</param>
        public void DisableFilter(CanId id, CanId mask)
        {
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        /// <summary>
        /// Enables a CAN filter.  Enable a CAN filter to stop it from letting all CAN messages that pass through it.
        /// </summary>
        /// <param name="id">The identifier to enable</param>
        /// <param name="mask">The mask that should be enabled</param>
        public void EnableFilter(CanId id, CanId mask)
        {
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        /// <summary>
        /// This function adds another filter to a top level filter that is already in the queue.
        /// </summary>
        /// <param name="parentId">The identifier for the top level filter</param>
        /// <param name="parentMask">The mask for the top level filter</param>
        /// <param name="subId">The identifier for the filter being added</param>
        /// <param name="subMask">The mask for the filter being added</param>
        public void AddSubFilter(CanId parentId, CanId parentMask, CanId subId, CanId subMask)
        {
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        /// <summary>
        /// Removes a filter inside of a top level filter.
        /// </summary>
        /// <param name="parentId">The top level filter to remove the filter from</param>
        /// <param name="parentMask">The mask filters and removes</param>
        /// <param name="subId">The filter to remove</param>
        /// <param name="subMask">The filter's mask value</param>
        public void RemoveSubFilter(CanId parentId, CanId parentMask, CanId subId, CanId subMask)
        {
            throw new NotSupportedException("Filtering CAN messages is currently not supported");
        }

        public void RemoteRequest(CanId id)
        {
            CanRemoteRequest remoteRequest = new CanRemoteRequest();
            IntPtr requestBuffer = IntPtr.Zero;
            int bufferSize = Marshal.SizeOf(typeof(CanRemoteRequest));
            // Zero is used both as the output size and as the bytes-returned variable, because a
            // remote request returns no data.
            int bufferReturned = 0;
            remoteRequest.Id = id;

            try
            {
                // Allocate memory to send to driver
                requestBuffer = Marshal.AllocHGlobal(bufferSize);
                Marshal.StructureToPtr(remoteRequest, requestBuffer, true);

                if (!Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_REMOTE_REQUEST,
                    requestBuffer, (uint)bufferSize, IntPtr.Zero, (uint)bufferReturned, ref bufferReturned, IntPtr.Zero))
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (requestBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(requestBuffer);
            }
        }

        public CanDriverInfo Info()
        {
            CanDriverInfo driverInfo;

            IntPtr outputBuffer = IntPtr.Zero;
            // No input is sent, and the driver fills the whole CanDriverInfo output buffer.
            int outputBufferSize = Marshal.SizeOf(typeof(CanDriverInfo));

            try
            {
                // Allocate memory to send to driver
                outputBuffer = Marshal.AllocHGlobal(outputBufferSize);

                if (!Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_INFO,
                    IntPtr.Zero, 0, outputBuffer, (uint)outputBufferSize, ref outputBufferSize, IntPtr.Zero))
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }

                // This is reached only after a successful call, because a failure throws above.
                driverInfo = (CanDriverInfo)Marshal.PtrToStructure(outputBuffer, typeof(CanDriverInfo));
            }
            finally
            {
                if (outputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(outputBuffer);
            }

            return driverInfo;
        }

        private CanConfiguration ReadConfigurationFromDriver(CanConfigurationType type)
        {
            CanConfiguration canConfiguration = new CanConfiguration();

            IntPtr outputBuffer = IntPtr.Zero;
            int outputBufferSize = Marshal.SizeOf(typeof(CanConfiguration));

            canConfiguration.Type = type;

            try
            {
                // Allocate memory to send to driver
                outputBuffer = Marshal.AllocHGlobal(outputBufferSize);
                // The input buffer is null, so the requested setting travels in the output buffer:
                // Type is written here before the call, and the driver overwrites the same memory
                // with the current values.
                Marshal.StructureToPtr(canConfiguration, outputBuffer, true);

                if (Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_CONFIG,
                    IntPtr.Zero, 0, outputBuffer, (uint)outputBufferSize, ref outputBufferSize, IntPtr.Zero))
                {
                    canConfiguration = (CanConfiguration)Marshal.PtrToStructure(outputBuffer, typeof(CanConfiguration));
                }
                else
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (outputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(outputBuffer);
            }

            return canConfiguration;
        }

        /// <summary>
        /// Writes one setting. The driver reads Type from the input buffer to know which field
        /// applies, and no output is expected.
        /// </summary>
        private void SendConfigurationToDriver(CanConfiguration config)
        {
            IntPtr inputBuffer = IntPtr.Zero;
            int inputBufferSize = Marshal.SizeOf(typeof(CanConfiguration));
            int bytesReturned = 0;

            try
            {
                // Allocate memory to send to driver
                inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
                Marshal.StructureToPtr(config, inputBuffer, true);

                if (!Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_CONFIG,
                    inputBuffer, (uint)inputBufferSize, IntPtr.Zero, (uint)bytesReturned, ref bytesReturned, IntPtr.Zero))
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (inputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(inputBuffer);
            }
        }

        /// <summary>
        /// Same pattern as SendConfigurationToDriver, using the filter control code and no output
        /// buffer.
        /// </summary>
        private void SendFilterCommandToDriver(FilterConfiguration config)
        {
            IntPtr inputBuffer = IntPtr.Zero;
            int inputBufferSize = Marshal.SizeOf(typeof(FilterConfiguration));
            int bytesReturned = 0;

            try
            {
                // Allocate memory to send to driver
                inputBuffer = Marshal.AllocHGlobal(inputBufferSize);
                Marshal.StructureToPtr(config, inputBuffer, true);

                if (!Platform.DeviceIoControl(_canDriverHandle, IOCTL_CAN_FILTER_CONFIG,
                    inputBuffer, (uint)inputBufferSize, IntPtr.Zero, 0, ref bytesReturned, IntPtr.Zero))
                {
                    throw new Exception(String.Format("Driver returned error {0}", Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                if (inputBuffer != IntPtr.Zero)
                    Marshal.FreeHGlobal(inputBuffer);
            }
        }
    }
}
