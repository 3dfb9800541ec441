namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>This interface describes a rpc port which allows itself to be actively opened.</summary>
    public interface IReconnectableRpcPort : IRpcPort
    {
        /// <summary>Closes this port</summary>
        void Close();

        /// <summary>Reopens this port</summary>
        void Open();
    }
}
