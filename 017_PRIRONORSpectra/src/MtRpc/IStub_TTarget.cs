using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a stub object that shall be used by the rpc framework inside a server environemt.
    /// </summary>
    public interface IStub<TTarget> : IStub where TTarget : class, IServer
    {
        #region Properties

        /// <summary>List of request handlers that can be executed on inbound requests</summary>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        IEnumerable<RequestHandlerDefinition<TTarget>> RequestHandlerDefinitions { get; }

        #endregion Properties
    }
}
