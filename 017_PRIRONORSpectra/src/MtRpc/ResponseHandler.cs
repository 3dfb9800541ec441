namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// Delegate for a client side response handler implementation
    /// </summary>
    public delegate void ResponseHandler(IRpcMessage message);
}
