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
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "0.0.0.1")]
    public class LegacyDiscoveryStub : StubBase<ILegacyDiscoveryServer>, ILegacyDiscoveryStub
    {
        #region Constants

        public const Int32 DiscoveryMtu = 11;

        public const Int16 DiscoveryInterfaceId = 1;

        public const Byte DiscoveryInterfaceVersion = 0;

        private const Byte RequestAnnouncementProcedureIndex = 0;

        #endregion

        #region Constructors

        public LegacyDiscoveryStub(ILegacyDiscoveryServer target)
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion, target)
        {
        }

        public LegacyDiscoveryStub(ILegacyDiscoveryServer target, IRpcDispatcher dispatcher)
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion, target, dispatcher)
        {
        }

        public LegacyDiscoveryStub()
            : base(DiscoveryInterfaceId, DiscoveryInterfaceVersion)
        {
        }

        #endregion

        #region Request And Response Handling

        public sealed override IEnumerable<RequestHandlerDefinition<ILegacyDiscoveryServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
				{
					new RequestHandlerDefinition<ILegacyDiscoveryServer>(RequestAnnouncementProcedureIndex, false, DiscoveryMtu, RequestAnnouncement)
				};
            }
        }

        private void RequestAnnouncement(ILegacyDiscoveryServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.RequestAnnouncement();
        }

        #endregion
    }
}
