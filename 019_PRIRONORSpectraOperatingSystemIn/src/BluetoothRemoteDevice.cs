/*
 * Holds a Bluetooth device's address and name; the constructor stores both exactly as passed, and
 * both stay settable afterwards.
 */
namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    public class BluetoothRemoteDevice
    {
        #region Fields

        #region Properties
        public ulong Address { get; set; }
        public string Name { get; set; }
        #endregion

        #endregion

        #region Construction

        public BluetoothRemoteDevice(ulong address, string name)
        {
            this.Address = address;
            this.Name = name;
        }

        #endregion        
    }
}
