namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;

    /// <summary>
    /// RFID reader driver abstraction interface.
    /// </summary>
    public interface IRfidReaderDevice {
        /// <summary>
        /// Indicates the communication with the RFID reader device.
        /// </summary>
        bool IsAvailable { get; }

        /// <summary>
        /// Gets the current status of the RFID reader service.
        /// </summary>
        ServiceStatus ServiceStatus { get; }

        /// <summary>
        /// This event is raised when the status of a RFID tag changes.
        /// </summary>
        event EventHandler<TagInfoEventArgs> TagInfoReceived;

        /// <summary>
        /// This event is raised when the status of the RFID reader service changes.
        /// </summary>
        event EventHandler<RpcServiceStatusChangedEventArgs> ServiceStatusChanged;

        /// <summary>
        /// Returns the device information of the RFID reader.
        /// </summary>
        DeviceInfo DeviceInfo { get; }

        /// <summary>
        /// Returns the number of available RFID reading drivers.
        /// </summary>
        int NumberOfDrivers { get; }

        ///<summary>
        /// Returns the driver infos of all available drivers.
        ///</summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Call fetches information from device, no property therefore.")]
        IEnumerable<DriverInfo> GetDriverInfos();

        /// <summary>
        /// Starts scanning for RFID tags on the specified drivers.
        /// </summary>
        /// <param name="drivers">The drivers to scan.</param>
        void ScanningStart(IEnumerable<int> drivers);

        /// <summary>
        /// Stops scanning for RFID tags on the specified drivers.
        /// </summary>
        /// <param name="drivers">The drivers to stop.</param>
        void ScanningStop(IEnumerable<int> drivers);

        /// <summary>
        /// Reads data from the specified tag.
        /// </summary>
        /// <param name="driver">The driver with which <paramref name="uid"/> was scanned.</param>
        /// <param name="uid">Unique tag identifier of the tag, expected by all standart RFID-tags. </param>
        /// <param name="address">The start address inside the RFID-tag where the reading should be started.  </param>
        /// <param name="size">The size of the data to read in byte.</param>
        /// <param name="onTagDataRead">Sets the delegate to call when the data was completelly read.</param>
        void TagReadData(byte driver, byte[] uid, uint address, byte size, AsyncCallback<TagReadData> onTagDataRead);

        /// <summary>
        /// Writes data to the specified tag.
        /// </summary>
        /// <param name="driver">The driver with which <paramref name="uid"/> was scanned.</param>
        /// <param name="uid">Unique tag identifier of the tag, exspected by all standart RFID-tags. </param>
        /// <param name="address">The start address inside the RFID-tag where the writing should be started.  </param>
        /// <param name="tagData">The data that shoud be written to the tag. </param>
        /// <param name="onTagDataWritten">Sets the delegate to call when the data was completelly written.</param>
        void TagWriteData(byte driver, byte[] uid, uint address, byte[] tagData, AsyncCallback<TagWriteState> onTagDataWritten);        
    }
}
