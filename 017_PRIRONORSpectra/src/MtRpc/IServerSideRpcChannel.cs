using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>This interface describes a rpc channel that works in combination with an rpc dispatcher instance</summary>
    public interface IServerSideRpcChannel: IRpcChannel
    {
        /// <summary>Contains a worker that can be used by this channel to do its work</summary>
        IWorker ChannelWorker { get; }
    }
}
