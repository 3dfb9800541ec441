namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>Describes internal port state</summary>
    public enum RpcPortState
    {
        /// <summary>Port is able to exchange data</summary>
        Open = 0,

        /// <summary>Port is unable to exchange data with the outside</summary>
        Closed = 1
    }
}
