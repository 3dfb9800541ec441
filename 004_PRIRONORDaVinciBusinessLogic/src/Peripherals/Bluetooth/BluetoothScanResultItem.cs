/*
 * Wraps a remote Bluetooth device found by a scan together with three mutable status flags. The
 * typed Equals, the object Equals override, GetHashCode and both operators all come down to
 * comparing the device Address, so two items for the same address match even when their flags
 * differ.
 */
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public class BluetoothScanResultItem : IEquatable<BluetoothScanResultItem>
    {
        private readonly DaVinciBluetoothRemoteDevice _device;

        public BluetoothScanResultItem(DaVinciBluetoothRemoteDevice device)
        {
            _device = device;
        }

        public bool IsConnected { get; set; }

        public bool IsAvailable { get; set; }

        public bool IsPaired { get; set; }

        public DaVinciBluetoothRemoteDevice Device
        {
            get
            {
                return _device;
            }
        }

        public bool Equals(BluetoothScanResultItem other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only Address is compared; IsConnected, IsAvailable and IsPaired are ignored, so a
            // rescanned item with changed flags still equals the earlier one.
            return _device.Address == other.Device.Address;
        }

        public override string ToString()
        {
            // The d: field reports IsAvailable; each flag prints as 1 or 0.
            return string.Format(CultureInfo.InvariantCulture, "DaVinciRemoteBluetoothDevice '{0}' '{1}' (d:{2} c:{3} p:{4})", _device.Name, _device.SerialNumber, IsAvailable ? 1 : 0, IsConnected ? 1 : 0, IsPaired ? 1 : 0);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact type check means an instance of a derived class never equals a base-class
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((BluetoothScanResultItem)obj);
        }

        public override int GetHashCode()
        {
            return _device.Address.GetHashCode();
        }

        /// <summary>
        /// The static object.Equals returns true for two nulls and false for one null, and
        /// otherwise calls the Equals(object) override.
        /// </summary>
        public static bool operator ==(BluetoothScanResultItem left, BluetoothScanResultItem right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BluetoothScanResultItem left, BluetoothScanResultItem right)
        {
            return !Equals(left, right);
        }
    }
}
