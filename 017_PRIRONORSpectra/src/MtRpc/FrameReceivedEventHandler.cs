namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Event handler to notify when frames were received on the port</summary>
    public delegate void FrameReceivedEventHandler(byte[] frame);
}
