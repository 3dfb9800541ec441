namespace PRIRONOR.DaVinci.Devices.MtRpc.RfidReader {
    using System;

    /// <summary>
    /// Interface to provide access to events of a RFID callback.
    /// </summary>
    public interface IRfidReaderCallbackProvider : IDisposable {
        /// <summary>
        /// event is fired when the information about a tag was received.
        /// </summary>
        event EventHandler<TagInfoReceivedEventArgs> TagInfoReceived;

        /// <summary>
        /// event is fired when the tag's read data were received.
        /// </summary>
        event EventHandler<TagReadDataReceivedEventArgs> TagReadDataReceived;

        /// <summary>
        /// event is fired when the state of tag's writing was received.
        /// </summary>
        event EventHandler<TagWriteStateReceivedEventArgs> TagWriteStateReceived;

        /// <summary>
        /// Activates the interface callback mechanism.
        /// </summary>
        /// <returns>Unique activation Id.</returns>
        Guid Activate();

        /// <summary>
        /// Deactivates the interface callback mechanism.
        /// </summary>
        /// <param name="activationId"> Unique activation Id. </param>
        void Deactivate(Guid activationId);
    }
}
