using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    /// <summary>
    /// Proxy implementation for communication with a <see cref="ILabXCommonServiceCallbackConsumer"/>
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXCommonServiceCallbackProxy : ProxyBase, ILabXCommonServiceCallbackProxy
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXCommonServiceCallbackMtu = 11;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXCommonServiceCallbackInterfaceId = 8;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXCommonServiceCallbackInterfaceVersion = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnCancelAllProcedureIndex = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed = false;

        /// <summary>
        /// This proxy's response handler definitions.
        /// If this is a non-empty collection, this method should not be implemented by the derived proxy. Rather the response handler definition(s) is/are part of the attribute decoration of the method and returned by <see cref="ResponseHandlerAttribute.GetResponseHandlerDefinition"/>.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[0];
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXCommonServiceCallbackProxy"/> class with an explicit target node id.
        /// </summary>
        /// <param name="targetNodeId">The server node.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackProxy(byte targetNodeId)
            : base(targetNodeId, 8, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXCommonServiceCallbackProxy"/> class using an explicit <see cref="IRpcDispatcher"/>.
        /// </summary>
        /// <param name="dispatcher">The IRpcDispatcher to consume.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackProxy(IRpcDispatcher dispatcher)
            : this((byte)0, dispatcher)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXCommonServiceCallbackProxy"/> class with an explicit <see cref="IRpcDispatcher"/>.
        /// </summary>
        /// <param name="dispatcher">The IRpcDispatcher to consume.</param>
        /// <param name="targetNodeId">The server node.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, 8, 0, dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnCancelAll()
        {
            IRpcMessage rpcMessage = CreateOneWayRequest(0, 11);
            SendOneWayRequest(rpcMessage);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
