namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Marks the server-side interface of an rpc interface definition; a stub forwards inbound
    /// requests to an implementation of it.
    /// </summary>
    public interface IServer
    {
    }
}
