/*
 * Tracks, per device identifier, which pins of a four-pin bus are registered and how many adjacent
 * physical pins each one spans, and computes the one-byte bus buffer for value and direction
 * changes. In that byte the low four bits carry pin levels and the high four bits mark a physical
 * pin as output when set. The Calculate methods only return a new byte built from the stored one;
 * the stored buffer changes only when a caller passes a byte to StoreCBusBuffer. Every public
 * method works on the shared dictionary and device state under one lock.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface.GpioControl
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    using BaseFramework;

    internal class Cbus : ICbus
    {
        /// <summary>
        /// Guards the dictionary and every device's sizes and buffer.
        /// </summary>
        private readonly object _lockObject = new object();
        private readonly Dictionary<string, GpioDevice> _gpioDevices;
        /// <summary>
        /// Highest valid pin id; it bounds the RegisterDevice checks, the overlap scan and each
        /// device's size array, which has one extra slot so pin ids index it directly.
        /// </summary>
        private static int _upperLimitOfPinId = 4;

        public Cbus()
        {
            _gpioDevices = new Dictionary<string, GpioDevice>();
        }
        
        /// <summary>
        /// Registers pinId as the start of a field spanning size adjacent pins, pinId through pinId
        /// + size - 1. Example: pin 3 with size 2 covers pins 3 and 4 and passes, while pin 4 with
        /// size 2 would reach 5 and throws. The first pin creates the device; later pins are
        /// checked for overlap first.
        /// </summary>
        public void RegisterDevice(string deviceIdentifier, int pinId, int size)
        {
            ParameterHelper.ThrowIfNullOrEmpty(deviceIdentifier, "deviceIdentifier");
            if (pinId < 1 || pinId > _upperLimitOfPinId)
            {
                throw new ArgumentOutOfRangeException("pinId", "PinId must be between 1 and ." + _upperLimitOfPinId);
            }

            if (size < 1)
            {
                throw new ArgumentOutOfRangeException("size", "Size must be >= 1.");
            }
            
            if (pinId + size - 1 > _upperLimitOfPinId)
            {
                throw new ArgumentOutOfRangeException("pinId", "PinId + Size must be between 1 and ." + _upperLimitOfPinId);
            }

            lock (_lockObject)
            {
                var gpioDevice = GetExistingGpioDevice(deviceIdentifier);
                if (gpioDevice == null)
                {
                    // A new device starts with buffer 0, so all its pins read as inputs at level
                    // 0; adding a pin to an existing device leaves its buffer unchanged.
                    var newGpioDevice = new GpioDevice(pinId, (byte)size);
                    _gpioDevices.Add(deviceIdentifier, newGpioDevice);
                }
                else
                {
                    CheckForIllegalGpioUsage(pinId, size, gpioDevice);
                    gpioDevice.AddPinWithSize(pinId, (byte)size);
                }
            }
        }

        /// <summary>
        /// Clears only the entry at this start pin; when that was the device's last pin, the device
        /// and its buffer are dropped. Unknown devices are ignored.
        /// </summary>
        public void UnregisterDevice(string deviceIdentifier, int pinId)
        {
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                if (gpioDevice != null)
                {
                    gpioDevice.RemovePin(pinId);
                    if (!gpioDevice.AnyGpioSizeSet())
                    {
                        _gpioDevices.Remove(deviceIdentifier);
                    }
                }
            }
        }

        /// <summary>
        /// Drops the device with all its pins and buffer; an unknown identifier does nothing.
        /// </summary>
        public void UnregisterDevice(string deviceIdentifier)
        {
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                if (gpioDevice != null)
                {
                    _gpioDevices.Remove(deviceIdentifier);
                }
            }
        }

        /// <summary>
        /// Needs a registered device and start pin. The value is masked to the pin's width, shifted
        /// into place in the low nibble, and only those bits are replaced. Example: pin 2 with size
        /// 2 gives max 3; value 5 becomes 1, shifted to 0x02, with clear mask 0x06; buffer 0xFF
        /// becomes 0xFB.
        /// </summary>
        public byte CalculateBufferForNewPinValue(string deviceIdentifier, int pinId, int newValue)
        {
            byte newCBusBuffer;
            lock (_lockObject)
            {
                var gpioDevice = GetExistingGpioDevice(deviceIdentifier);
                var maxValueForPin = gpioDevice.MaxValue(pinId);
                var newCbusBufferSet = (newValue & maxValueForPin) << (pinId - 1);
                var clearMask = maxValueForPin << (pinId - 1);
                newCBusBuffer = CalculateCBusBuffer(gpioDevice.CBusBuffer, newCbusBufferSet, clearMask);
            }
            return newCBusBuffer;
        }
        
        /// <summary>
        /// Sets the pin's direction bits, its span shifted four more places into the high nibble;
        /// pin 2 with size 2 sets 0x60. Nothing is cleared, so all other bits stay.
        /// </summary>
        public byte CalculateBufferToSetPinAsOutput(string deviceIdentifier, int pinId)
        {
            byte newCBusBuffer;
            lock (_lockObject)
            {
                var gpioDevice = GetExistingGpioDevice(deviceIdentifier);
                var maxValueForPin = gpioDevice.MaxValue(pinId);
                var newCbusBufferSet = maxValueForPin << (pinId - 1 + 4);
                var clearMask = 0;
                newCBusBuffer = CalculateCBusBuffer(gpioDevice.CBusBuffer, newCbusBufferSet, clearMask);
            }
            return newCBusBuffer;
        }

        /// <summary>
        /// Mirror of the output case: clears the same high-nibble bits (0x60 for pin 2 with size 2)
        /// and sets nothing.
        /// </summary>
        public byte CalculateBufferToSetPinAsInput(string deviceIdentifier, int pinId)
        {
            byte newCBusBuffer;
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                var maxValueForPin = gpioDevice.MaxValue(pinId);
                var newCbusBufferSet = 0;
                var clearMask = maxValueForPin << (pinId - 1 + 4);
                newCBusBuffer = CalculateCBusBuffer(gpioDevice.CBusBuffer, newCbusBufferSet, clearMask);
            }
            return newCBusBuffer;
        }
        
        /// <summary>
        /// The only place the stored buffer changes; the Calculate methods start from this stored
        /// byte, so their results must be stored here for the next calculation to build on them.
        /// </summary>
        public void StoreCBusBuffer(string deviceIdentifier, byte buffer)
        {
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                gpioDevice.CBusBuffer = buffer;
            }
        }
        
        public byte GetCBusBuffer(string deviceIdentifier)
        {
            byte currentBuffer;
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                currentBuffer = gpioDevice.CBusBuffer;
            }
            return currentBuffer;
        }

        /// <summary>
        /// Extracts the pin's field from a buffer supplied by the caller, not the stored one: shift
        /// right by pinId - 1, then mask to the width. Example: buffer 0x0B, pin 2 with size 2
        /// gives 0x0B &gt;&gt; 1 = 5, and 5 &amp; 3 = 1.
        /// </summary>
        public int CalculatePinValue(string deviceIdentifier, int pinId, byte actualPinBuffer)
        {
            int newPinValue;
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                newPinValue = (actualPinBuffer >> (pinId - 1)) & gpioDevice.MaxValue(pinId);
            }
            return newPinValue;
        }

        /// <summary>
        /// Reads the stored buffer's direction bits; the pin counts as output if any bit of its
        /// span is set. For example, pin 2 with size 2 and only 0x20 set is Output.
        /// </summary>
        public GpioType GetGpioType(string deviceIdentifier, int pinId)
        {
            GpioType gpioType;
            lock (_lockObject)
            {
                var gpioDevice = this.GetExistingGpioDevice(deviceIdentifier);
                var maxValueForPin = gpioDevice.MaxValue(pinId);

                gpioType = (((gpioDevice.CBusBuffer >> ((4 + pinId) - 1)) & maxValueForPin) > 0) ? GpioType.Output : GpioType.Input;
            }
            return gpioType;
        }

        /// <summary>
        /// Equals (1 &lt;&lt; size) - 1: 1 for a single pin, 15 for a four-pin field.
        /// </summary>
        public int GetGpioMaxValue(string deviceIdentifier, int pinId)
        {
            int maxValue;
            lock (_lockObject)
            {
                var gpioDevice = GetExistingGpioDevice(deviceIdentifier);
                maxValue = gpioDevice.MaxValue(pinId);
            }
            return maxValue;
        }
        
        public bool IsRegistered(string deviceIdentifier)
        {
            bool registered;
            lock (_lockObject)
            {
                registered = this._gpioDevices.ContainsKey(deviceIdentifier);
            }
            return registered;
        }

        /// <summary>
        /// True only when pinId is the start of a registered field; a pin that is merely covered by
        /// a wider field returns false, as does an unknown device.
        /// </summary>
        public bool IsRegistered(string deviceIdentifier, int pinId)
        {
            bool registered;
            lock (_lockObject)
            {
                var gpioDevice = GetExistingGpioDevice(deviceIdentifier);
                registered = gpioDevice == null ? false : gpioDevice.RegisteredSize(pinId).HasValue;
            }
            return registered;
        }
        
        /// <summary>
        /// Returns null for an unknown identifier; a null or empty identifier throws.
        /// </summary>
        private GpioDevice GetExistingGpioDevice(string deviceIdentifier)
        {
            ParameterHelper.ThrowIfNullOrEmpty(deviceIdentifier, "deviceIdentifier");

            if (this._gpioDevices.ContainsKey(deviceIdentifier))
            {
                var gpioDevice = _gpioDevices[deviceIdentifier];
                
                return gpioDevice;
            }
            return null;
        }

        /// <summary>
        /// Clears the clrMask bits first, then ORs in setMask, so setting wins where both masks
        /// cover a bit; the result is cut to a byte.
        /// </summary>
        private static byte CalculateCBusBuffer(byte currentBuffer, int setMask, int clrMask)
        {
            byte newCBusBuffer = (byte)(currentBuffer & ~clrMask);

            newCBusBuffer = (byte)(newCBusBuffer | setMask);
            
            return newCBusBuffer;
        }

        /// <summary>
        /// Scans every registered start pin of the device and throws when the new field
        /// pinId..pinId + size - 1 would share a physical pin with an existing field.
        /// </summary>
        private static void CheckForIllegalGpioUsage(int pinId, int size, GpioDevice gpioDevice)
        {
            for (var actualPinId = 0; actualPinId <= Cbus._upperLimitOfPinId; actualPinId++)
            {
                var registeredSize = gpioDevice.RegisteredSize(actualPinId);
                if (registeredSize.HasValue)
                {
                    var isWrong = false;

                    // Old pin fits within new pin e.g.  test 11/4, 12/3, 13/2
                    if (pinId < actualPinId)
                    {
                        // With size of 1 - then it is still ok - e.g. test 1/1, 2/2, 3/3, 4/4
                        var topNewPinId = pinId + size - 1;
                        // Example: with existing pin 3, a new pin 2 of size 2 reaches 3 and is
                        // rejected, while size 1 ends at 2 and passes.
                        isWrong = topNewPinId >= actualPinId;
                    }
                    else if (pinId == actualPinId)
                    {
                        // Not valid, the pin is already registered
                        isWrong = true;
                    }

                    // New pin fits within old pin e.g. test 14/4 , 14/3, 14/2, 14/1, 13/2
                    else
                    {
                        // Example: an existing pin 2 of size 2 covers pins 2 and 3, so a new pin 3
                        // is rejected and a new pin 4 passes.
                        var topOldPin = actualPinId + registeredSize - 1;
                        isWrong = pinId >= actualPinId && pinId <= topOldPin;
                    }

                    if (isWrong)
                    {
                        throw new ArgumentOutOfRangeException(
                            "pinId",
                            string.Format(
                            CultureInfo.InvariantCulture,
                            "PinId {0} cannot be used, because the physical pin is used by pin {1}",
                            pinId,
                            actualPinId));
                    }
                }
            }
        }

        /// <summary>
        /// Per-device state: a nullable width for each start pin, where null means not registered,
        /// plus the buffer last stored.
        /// </summary>
        internal class GpioDevice
        {
            private readonly byte?[] _gpioSize = new byte?[Cbus._upperLimitOfPinId + 1];

            public GpioDevice(int pinId, byte gpioSize)
            {
                _gpioSize[pinId] = gpioSize;
                CBusBuffer = 0;
            }

            public byte CBusBuffer { get; set; }

            public int MaxValue(int pinId)
            {
                var size = _gpioSize[pinId];

                // Throws when the pin has no registered size, since size.Value is read directly.
                var maxValue = (1 << size.Value) - 1;
                return maxValue;
            }

            public byte? RegisteredSize(int pinId)
            {
                return _gpioSize[pinId];
            }

            /// <summary>
            /// Overwrites any width already held at this pin; overlap checking happens in
            /// CheckForIllegalGpioUsage before this is called.
            /// </summary>
            public void AddPinWithSize(int pinId, byte size)
            {
                _gpioSize[pinId] = size;
            }

            public void RemovePin(int pinId)
            {
                _gpioSize[pinId] = null;
            }

            /// <summary>
            /// Used to decide when the last pin is gone so the device can be dropped.
            /// </summary>
            public bool AnyGpioSizeSet()
            {
                return this._gpioSize.Any(x => x != null);
            }
        }
    }
}
