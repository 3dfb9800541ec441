namespace PRIRONOR.DaVinci.Devices.RfidDataAdapter {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader;
    using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;

    /// <summary>
    /// Adapter encapsulating the RFID device implementation.
    /// </summary>
    public interface IRfidTagReader {
        /// <summary>
        /// Raised when the Id of the tag changes.
        /// </summary>
        event EventHandler<TagInfoEventArgs> TagConnectionStateChanged;

        /// <summary>
        /// Gets the type of tag the reader is configured with.
        /// </summary>
        RfidReaderType ReaderType { get; }

        /// <summary>
        /// Gets the current version of the tag known by the adapter.
        /// </summary>
        TagInfo CurrentTagInfo { get; }

        /// <summary>
        /// Returns the number of available RFID reading drivers.
        /// </summary>
        int NumberOfDrivers { get; }

        /// <summary>
        /// Returns information about the drivers available from the device.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Call fetches information from device, no property therefore.")]
        IEnumerable<DriverInfo> GetDriverInfos();

        /// <summary>
        /// Starts scanning for RFID tags on the given drivers.
        /// </summary>
        /// <param name="drivers">The drivers for which scanning should be started.</param>
        void StartScanning(IEnumerable<int> drivers);

        /// <summary>
        /// Stops scanning for RFID tags on the given drivers.
        /// </summary>
        /// <param name="drivers">The drivers for which scanning should be stopped.</param>
        void StopScanning(IEnumerable<int> drivers);
        
        /// <summary>
        /// Read the data blocks defined by tagDataBlockDefinitions from the tag with the given Uid. Result is provided to the callback onTagDataRead.
        /// </summary>
        /// <param name="tagUid">The Uid of the tag.</param>
        /// <param name="tagDataBlockDefinitions">The defined regions of the tag to read.</param>
        /// <param name="onTagDataRead">Callback invoked with the read data blocks as result.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ReadTagData(byte[] tagUid, IEnumerable<DataBlockDefinition> tagDataBlockDefinitions, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead);

        /// <summary>
        /// Writes the data blocks as result of regarding onTagDataWritten callback to the tag with the referring Uid.
        /// </summary>
        /// <param name="tagUid">The Uid of the tag.</param>
        /// <param name="tagDataBlocks">The data blocks that are to be written to the tag.</param>
        /// <param name="onTagDataWritten">Callback invoked with result of the writing procedure.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void WriteTagData(byte[] tagUid, IEnumerable<TagDataBlock> tagDataBlocks, AsyncCallback<CommandState> onTagDataWritten);

        /// <summary>
        /// Formats the tag with the given Uid.
        /// </summary>
        /// <param name="tagUid">The Uid of the tag.</param>
        /// <param name="onTagFormatted">Callback invoked with result of the formatting.</param>
        void FormatTag(byte[] tagUid, AsyncCallback<CommandState> onTagFormatted);
    }
}
