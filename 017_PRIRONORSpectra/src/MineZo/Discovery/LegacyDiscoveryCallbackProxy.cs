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
    public class LegacyDiscoveryCallbackProxy : ProxyBase, ILegacyDiscoveryCallbackProxy
    {
        #region Constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public const Int32 DiscoveryCallbackMtu = 59;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public const Int16 DiscoveryCallbackInterfaceId = 2;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public const Byte DiscoveryCallbackInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        private const Int32 AnnounceProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        private Boolean _disposed;

        #endregion

        #region Constructors

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public LegacyDiscoveryCallbackProxy(Byte targetNodeId)
            : base(targetNodeId, DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public LegacyDiscoveryCallbackProxy(IRpcDispatcher dispatcher)
            : base(0, DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public LegacyDiscoveryCallbackProxy(Byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion, dispatcher)
        {
        }

        #endregion

        #region Request And Response Handling

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[0];
            }
        }

        #region Announce

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        public void Announce(LegacyDiscoveryResponse discoveryResponse)
        {
            IRpcMessage message = CreateOneWayRequest(AnnounceProcedureIndex, DiscoveryCallbackMtu);
            SerializerWriter writer = new SerializerWriter(message.Arguments);
            writer.Write(discoveryResponse);

            SendOneWayRequest(message);
        }

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
        private Exception CreateException(Int16 exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        #endregion

        #region Dispose

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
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
