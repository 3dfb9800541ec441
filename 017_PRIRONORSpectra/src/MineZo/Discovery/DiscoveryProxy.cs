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
    public class DiscoveryProxy : ProxyBase, IDiscoveryProxy
    {
        #region Constants

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int32 DiscoveryMtu = 11;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Int16 DiscoveryInterfaceId = 5;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const Byte DiscoveryInterfaceVersion = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const Int32 RequestAnnouncementProcedureIndex = 0;

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Boolean _disposed;

        #endregion

        #region Constructors

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryProxy(Byte targetNodeId)
            : base(targetNodeId, DiscoveryInterfaceId, DiscoveryInterfaceVersion)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public DiscoveryProxy(Byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, DiscoveryInterfaceId, DiscoveryInterfaceVersion, dispatcher)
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

        #region RequestAnnouncement

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void RequestAnnouncement()
        {
            IRpcMessage message = CreateOneWayRequest(RequestAnnouncementProcedureIndex, DiscoveryMtu);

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
