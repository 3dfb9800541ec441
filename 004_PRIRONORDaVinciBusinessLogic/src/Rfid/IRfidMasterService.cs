using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.RfidReader.Generated;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid
{
    /// <summary>
    /// Represents the state of an Rfid reader.
    /// </summary>
    public enum RfidReaderStatus
    {
        /// <summary>
        /// Reader is not available.
        /// </summary>
        NotAvailable,

        /// <summary>
        /// Reader is in ready state.
        /// </summary>
        Ready,

        /// <summary>
        /// Reader is in an connection error state.
        /// </summary>
        ConnectionError
    }
    
    /// <summary>
    /// Denotes the connection state of the bridge's external reader.
    /// </summary>
    public enum ExternalReaderConnectionState
    {
        /// <summary>
        /// The external reader is connected to the bridge.
        /// </summary>
        Connected,

        /// <summary>
        /// The external reader is disconnected from the bridge.
        /// </summary>
        Disconnected
    }
    

    /// <summary>
    /// Defines the RFID master service, which represents the most basic interface usable from
    /// the UI layer. This service controls the entire functionality of the RFID peripherals. It supports
    /// three modes of operation:
    /// * Internal reader mode
    /// * External reader mode
    /// * Identify all mode
    /// Each method to operate on a tag requires a valid reservation id which is linked by the service implementation
    /// to the desired mode of operation.
    /// </summary>
    public interface IRfidReaderService : IDisposable
    {
        /// <summary>
        /// Informs about data updates on the specified tag.
        /// </summary>
        event EventHandler<TagDataUpdatedEventArgs> TagDataUpdated;

        /// <summary>
        /// Informs about updates to the connection state of the external reader.
        /// </summary>
        event EventHandler<ExternalReaderConnectionStateChangedEventArgs> ExternalReaderConnectionStateChanged;

        /// <summary>
        /// Informs about updates to the RFID reader state.
        /// </summary>
        event EventHandler<RfidReaderStatusChangedEventArgs> RfidReaderStatusChanged;

        /// <summary>
        /// Indicates that the internal reader is available.
        /// </summary>
        bool IsInternalReaderAvailable { get; }

        /// <summary>
        /// Gets the external reader connection state.
        /// </summary>
        ExternalReaderConnectionState ExternalReaderConnectionState { get; }

        /// <summary>
        /// Gets the states of all supported Rfid readers.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IDictionary<RfidReaderType, RfidReaderStatus> RfidReaderStates { get; }

        /// <summary>
        /// Gets a tag currently attached to the specified reader.
        /// </summary>
        /// <param name="readerType">Type of the reader.</param>
        /// <returns>A TagInfo for a tag in the field of the specified reader. If no tag, or more than one tag is in the field, the TagInfo is cleared.</returns>
        TagInfo GetAttachedTag(RfidReaderType readerType);

        /// <summary>
        /// Tries to reserve an Rfid tag in terms of a TryGet call. A later call to release the Rfid tag is mandatory. This method will immediately return a value
        /// denoting if an Rfid tag has been successfully reserved or not, therefore of asynchronous character.
        /// </summary>
        /// <param name="readerType">Type of the reader.</param>
        /// <param name="tagUid">Unique identifier of the Rfid tag to be reserved.</param>
        /// <param name="reservationId">Contains the guid of the successfully reserved Rfid tag.</param>
        /// <returns>
        /// True, if the Rfid tag could be successfully reserved, false if the given tag could not be reserved.
        /// </returns>
        bool TryReserveRfidTag(RfidReaderType readerType, byte[] tagUid, out Guid reservationId);

        /// <summary>
        /// Reserves an Rfid tag in terms of a Get call. The client is blocked until a character Rfid was succesfully reserved.
        /// </summary>
        /// <param name="readerType">Type of the reader.</param>
        /// <param name="tagUid">Unique identifier of the Rfid tag to be reserved.</param>
        /// <param name="timeout">The timeout of reserving the Rfid tag in milliseconds, (-1) for infinitely.</param>
        /// <param name="onTagReserved">Callback method which is invoked when the method call returns.</param>
        void ReserveRfidTag(RfidReaderType readerType, byte[] tagUid, int timeout, AsyncCallback<Guid> onTagReserved);
        
        /// <summary>
        /// Releases the specified Rfid tag.
        /// </summary>
        /// <param name="reservationId">Guid of the reservation which identifies the reserved Rfid tag to be released.</param>
        void ReleaseRfidTag(Guid reservationId);

        /// <summary>
        /// Gets the tag uid of the specified Rfid tag.
        /// </summary>
        /// <param name="reservationId">Guid of the reservation which identifies the reserved Rfid tag.</param>
        /// <returns>The tag uid of the Rfid tag being linked to the specified reservation id.</returns>
        byte[] GetTagUid(Guid reservationId);

        /// <summary>
        /// Gets the tag reader type of the specified Rfid tag.
        /// </summary>
        /// <param name="reservationId">Guid of the reservation which identifies the reserved Rfid tag.</param>
        /// <returns>The tag reader type of the Rfid tag being linked to the specified reservation id.</returns>
        RfidReaderType GetReaderType(Guid reservationId);

        /// <summary>
        /// Gets whether or not the given protocol is supported by the Rfid peripheral.
        /// </summary>
        /// <param name="rfidReaderType">Type of the reader.</param>
        /// <param name="protocol">The protocol.</param>
        /// <returns>True if protocol is supported, false otherwise.</returns>
        bool IsProtocolSupported(RfidReaderType rfidReaderType, Protocol protocol);

        /// <summary>
        /// Gets the driver ID for the specified protocol.
        /// </summary>
        /// <param name="rfidReaderType">Type of the reader.</param>
        /// <param name="protocol">The protocol.</param>
        /// <returns>The driver id for the given protocol, or null if the given protocol is not supported by the Rfid peripheral.</returns>
        byte? GetDriverOfProtocol(RfidReaderType rfidReaderType, Protocol protocol);

        /// <summary>
        /// Reads details of the currently attached Rfid tag.
        /// </summary>
        /// <param name="reservationId">The guid of the reservation which identifies the reserved Rfid tag.</param>
        /// <param name="tagDataBlockDefinitions">The tag data block definitions.</param>
        /// <param name="onTagDataRead">The callback method which is invoked, when the tag data was read.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        void ReadTagData(Guid reservationId, IEnumerable<DataBlockDefinition> tagDataBlockDefinitions, AsyncCallback<IEnumerable<TagDataBlock>> onTagDataRead);

        /// <summary>
        /// Writes the tag data.
        /// </summary>
        /// <param name="reservationId">The guid of the reservation which identifies the reserved Rfid tag.</param>
        /// <param name="tagDataBlocks">The tag data blocks.</param>
        /// <param name="onTagDataWritten">The callback method which is invoked, when the tag data was written.</param>
        void WriteTagData(Guid reservationId, IEnumerable<TagDataBlock> tagDataBlocks, AsyncCallback<CommandState> onTagDataWritten);

        /// <summary>
        /// Formats the tag.
        /// </summary>
        /// <param name="reservationId">The guid of the reservation which identifies the reserved Rfid tag.</param>
        /// <param name="onTagFormatted">The callback method which is invoked, when the tag has been formatted.</param>
        void FormatTag(Guid reservationId, AsyncCallback<CommandState> onTagFormatted);

        /// <summary>
        /// Starts standalone Rfid scanning.
        /// Can be used to listen to Rfid tag changes without a reservation.
        /// Must be used after StopStandaloneScanning() method was called.
        /// </summary>
        void StartStandaloneScanning();

        /// <summary>
        /// Stops standalone Rfid scanning.
        /// Can be used to stop listening to Rfid tag changes.
        /// </summary>
        void StopStandaloneScanning();
    }
}
