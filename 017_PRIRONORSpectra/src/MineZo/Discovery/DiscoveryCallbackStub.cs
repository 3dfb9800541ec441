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
    public class DiscoveryCallbackStub : StubBase<IDiscoveryCallbackServer>, IDiscoveryCallbackStub
    {
        #region Constants

        public const Int32 DiscoveryCallbackMtu = 54;

        public const Int16 DiscoveryCallbackInterfaceId = 6;

        public const Byte DiscoveryCallbackInterfaceVersion = 0;

        private const Byte AnnounceProcedureIndex = 0;

        #endregion

        [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private static readonly Dictionary<Byte, Func<ICustomSerializable>> DiscoveryResponseHierarchyFactories = new Dictionary<Byte, Func<ICustomSerializable>>
		{
			{ 0, () => { return new DiscoveryResponse(); } },
			{ 1, () => { return new TcpIpDiscoveryResponse(); } }
		};

        #region Constructors

        public DiscoveryCallbackStub(IDiscoveryCallbackServer target)
            : base(DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion, target)
        {
        }

        public DiscoveryCallbackStub(IDiscoveryCallbackServer target, IRpcDispatcher dispatcher)
            : base(DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion, target, dispatcher)
        {
        }

        public DiscoveryCallbackStub()
            : base(DiscoveryCallbackInterfaceId, DiscoveryCallbackInterfaceVersion)
        {
        }

        #endregion

        #region Request And Response Handling

        public sealed override IEnumerable<RequestHandlerDefinition<IDiscoveryCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
				{
					new RequestHandlerDefinition<IDiscoveryCallbackServer>(AnnounceProcedureIndex, false, DiscoveryCallbackMtu, Announce)
				};
            }
        }

        private void Announce(IDiscoveryCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DiscoveryResponse discoveryResponse = reader.Read<DiscoveryResponse>(DiscoveryResponseHierarchyFactories);
            target.Announce(discoveryResponse);
        }

        #endregion
    }
}
