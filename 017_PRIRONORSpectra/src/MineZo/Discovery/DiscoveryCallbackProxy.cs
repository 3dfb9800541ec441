using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.MineZo.Discovery
{
    public class DiscoveryCallbackProxy : ProxyBase, IDiscoveryCallbackProxy
    {
        #region Constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int32 DiscoveryCallbackMtu = 54;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 DiscoveryCallbackInterfaceId = 6;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Byte DiscoveryCallbackInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const Int32 AnnounceProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Boolean _disposed;

        #endregion

        #region Constructors

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryCallbackProxy(Byte targetNodeId)
            : base(targetNodeId, DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryCallbackProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryCallbackProxy(Byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion, dispatcher)
        {
        }

        #endregion

        #region Request And Response Handling

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[0];
            }
        }

        #region Announce

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void Announce(DiscoveryResponse discoveryResponse)
        {
            IRpcMessage message = CreateOneWayRequest(AnnounceProcedureIndex, DiscoveryCallbackMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write(discoveryResponse);

            SendOneWayRequest(message);
        }

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(Int16 exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        #endregion

        #region Dispose

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
