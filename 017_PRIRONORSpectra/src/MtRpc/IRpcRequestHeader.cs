namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface defines a header that shall be added to all server-side request handler methods as a first parameter.
    /// </summary>
    public interface IRpcRequestHeader
    {
        #region Properties

        /// <summary>
        /// Shall return the id of the sender node
        /// </summary>
        byte SourceNodeId { get; }

        #endregion Properties
    }
}
