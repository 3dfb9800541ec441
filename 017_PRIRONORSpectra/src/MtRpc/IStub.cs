namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a generic stub object that shall be used by the rpc framework.
    /// </summary>
    public interface IStub
    {
        #region Properties

        /// <summary>User defined id of the interface. Every interface must have a unique id</summary>
        short InterfaceId { get; }

        /// <summary>Version of the interface definition this stub belongs to</summary>
        byte InterfaceVersion { get; }

        #endregion Properties
    }
}
