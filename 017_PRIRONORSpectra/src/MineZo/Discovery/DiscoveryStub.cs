using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using PRIRONOR.Spectra.MtRpc.Serializer;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.Spectra.MineZo.Discovery
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DiscoveryStub : StubBase<IDiscoveryServer>, IDiscoveryStub
    {
        #region Constants

        public const Int32 DiscoveryMtu = 11;

        public const Int16 DiscoveryInterfaceId = 5;

        public const Byte DiscoveryInterfaceVersion = 0;

        private const Byte RequestAnnouncementProcedureIndex = 0;

        #endregion

        #region Constructors

        public DiscoveryStub(IDiscoveryServer target)
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion, target)
        {
        }

        public DiscoveryStub(IDiscoveryServer target, IRpcDispatcher dispatcher)
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion, target, dispatcher)
        {
        }

        public DiscoveryStub()
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion)
        {
        }

        #endregion

        #region Request And Response Handling

        public sealed override IEnumerable<RequestHandlerDefinition<IDiscoveryServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
				{
					new RequestHandlerDefinition<IDiscoveryServer>(RequestAnnouncementProcedureIndex, false, DiscoveryMtu, RequestAnnouncement)
				};
            }
        }

        private void RequestAnnouncement(IDiscoveryServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.RequestAnnouncement();
        }

        #endregion
    }
}
