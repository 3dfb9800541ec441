namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;

    /// <summary>
    /// The device classes (device interface GUIDs) the device monitor can watch.
    /// </summary>
    public static class DeviceClass
    {
        /// <summary>Matches every device class in a notification filter.</summary>
        public static readonly Guid All = new Guid("00000000-0000-0000-0000-000000000001");

        /// <summary>Serial ports (DEVCLASS_STREAM of the serial driver).</summary>
        public static readonly Guid Port = new Guid("CC5195AC-BA49-48A0-BE17-DF6D1B0173DD");

        /// <summary>Keyboards.</summary>
        public static readonly Guid Keyboard = new Guid("CBE6DDF2-F5D4-4E16-9F61-4CCC0B6695F3");

        /// <summary>Mounted storage volumes.</summary>
        public static readonly Guid DiskDrive = new Guid("C1115848-46FD-4976-BDE9-D79448457004");

        /// <summary>FTDI USB devices.</summary>
        public static readonly Guid Ftdi = new Guid("86E0D1E0-8089-11D0-9CE4-08003E301F73");

        /// <summary>The virtual serial port of the USB function (device) port.</summary>
        public static readonly Guid UsbFunctionSerialCable = new Guid("F8A6BA98-087A-43AC-A9D8-B7F13C5BAE31");

        /// <summary>USB Bluetooth adapters.</summary>
        public static readonly Guid UsbBluetoothAdapter = new Guid("0850302A-B344-4FDA-9BE9-90576B8D46F0");

        /// <summary>Devices announced by the static detection service.</summary>
        public static readonly Guid StaticDetectionService = new Guid("A32942B7-920C-486B-B0E6-92A702A99B35");
    }
}
