using System;
using System.Collections.Generic;

namespace PRIRONOR.Spectra.MtRpc
{
    /// <summary>
    /// This interface describes a generic proxy object that shall be used by the rpc framework.
    /// </summary>
    public interface IProxy
    {
        #region Properties

        /// <summary>User defined id of the interface. Every interface must have a unique id</summary>
        Int16 InterfaceId { get; }

        /// <summary>Version of the interface definition this stub belongs to</summary>
        byte InterfaceVersion { get; }

        /// <summary>Target node id of communication partner for this proxy</summary>
        byte TargetNodeId { get; }

        /// <summary>List of response handler defintions that can be used to automatically register to IRpcDispatcher</summary>
        IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions { get; }

        #endregion Properties
    }
}
