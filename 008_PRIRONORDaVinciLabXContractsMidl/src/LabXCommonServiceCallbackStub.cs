using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.IO;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXCommonServiceCallbackStub : StubBase<ILabXCommonServiceCallbackServer>, ILabXCommonServiceCallbackStub
    {
        public const int LabXCommonServiceCallbackMtu = 11;

        public const short LabXCommonServiceCallbackInterfaceId = 8;

        public const byte LabXCommonServiceCallbackInterfaceVersion = 0;

        private const byte OnCancelAllProcedureIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXCommonServiceCallbackStub"/> class with an explicit target implementation.
        /// </summary>
        /// <param name="target">The target to invoke.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackStub(ILabXCommonServiceCallbackServer target)
            : base(8, 0, target)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXCommonServiceCallbackStub"/> class with an explicit target implementation and an explicit <see cref="IRpcDispatcher"/>.
        /// </summary>
        /// <param name="target">The target to invoke.</param>
        /// <param name="dispatcher">The IRpcDispatcher to use for RPC dispatching.</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackStub(ILabXCommonServiceCallbackServer target, IRpcDispatcher dispatcher)
            : base(8, 0, target, dispatcher)
        {
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXCommonServiceCallbackStub()
            : base(8, 0)
        {
        }

        /// <summary>
        /// This stub's request handler definitions, i.e. the definitions how IRpcMessages are dispatched.
        /// If this is a non-empty collection, this method should not be implemented by the derived stub. Rather the request handler definition(s) is/are part of the attribute decoration of the methods in the derived stub and evaluated in the common base class implementations of this property.
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXCommonServiceCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXCommonServiceCallbackServer>[1]
                {
                    new RequestHandlerDefinition<ILabXCommonServiceCallbackServer>(0, false, 11, OnCancelAll)
                };
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private void OnCancelAll(ILabXCommonServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.OnCancelAll();
        }
    }
}
