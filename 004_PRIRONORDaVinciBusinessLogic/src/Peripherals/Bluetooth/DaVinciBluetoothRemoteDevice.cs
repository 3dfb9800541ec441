/*
 * Immutable value-like object for a remote Bluetooth device, identified by a name and a 64-bit
 * address and convertible to and from the platform's BluetoothRemoteDevice. The address can also
 * be built from a hexadecimal serial-number string and formatted back as hex. Equality and hashing
 * combine name and address, and the == and != operators route through the same Equals.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Bluetooth
{
    public sealed class DaVinciBluetoothRemoteDevice : IEquatable<DaVinciBluetoothRemoteDevice>
    {
        private DaVinciBluetoothRemoteDevice(string name, ulong address)
        {
            Address = address;
            Name = name;
        }

        public static DaVinciBluetoothRemoteDevice Create(BluetoothRemoteDevice spectraDevice)
        {
            return new DaVinciBluetoothRemoteDevice(spectraDevice.Name, spectraDevice.Address);
        }

        public static DaVinciBluetoothRemoteDevice Create(string name, string serialNumber)
        {
            // Parses the serial number as base 16, e.g. "1A2B" gives 6699; text that is not valid
            // hexadecimal makes the conversion throw.
            var address = Convert.ToUInt64(serialNumber, 16);
            return new DaVinciBluetoothRemoteDevice(name, address);
        }

        public BluetoothRemoteDevice ToBluetoothRemoteDevice()
        {
            return new BluetoothRemoteDevice(Address, Name);
        }

        public string SerialNumber
        {
            // Uppercase hex without leading zeros, so a device created from "00ab" (171) reports
            // "AB"; the serial number is not kept as given.
            get { return Address.ToString("X", CultureInfo.InvariantCulture); }
        }

        public string Name { get; private set; }

        public ulong Address { get; private set; }

        public bool Equals(DaVinciBluetoothRemoteDevice other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Names compare ordinally and case-sensitively, so the same address with a differently
            // cased name counts as a different device.
            return string.Equals(Name, other.Name) && Address == other.Address;
        }

        [SuppressMessage("Microsoft.Performance", "CA1800:DoNotCastUnnecessarily")]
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

            return obj is DaVinciBluetoothRemoteDevice && Equals((DaVinciBluetoothRemoteDevice)obj);
        }

        public override int GetHashCode()
        {
            // Mixes the name hash (0 for a null name), multiplied by 397, with the address hash.
            // It stays consistent with Equals because both use the same two fields.
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ Address.GetHashCode();
        }

        public static bool operator ==(DaVinciBluetoothRemoteDevice left, DaVinciBluetoothRemoteDevice right)
        {
            // object.Equals handles nulls first: both null gives true, one null gives false, and
            // otherwise the overridden Equals is called.
            return Equals(left, right);
        }

        public static bool operator !=(DaVinciBluetoothRemoteDevice left, DaVinciBluetoothRemoteDevice right)
        {
            return !Equals(left, right);
        }
    }
}
