using System.IO;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Delegate for a server side request handler implementation
    /// </summary>
    public delegate void RequestHandler<TTarget>(TTarget target, IRpcRequestHeader header, Stream arguments, Stream response);
}
