using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Spectra.MineZo;
using PRIRONOR.Spectra.MineZo.Serializer;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    /// <summary>
    /// The Internal Ionizer callback stub, this class is used internally to provide an RPC server.
    /// </summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class InternalIonizerCallbackStub : StubBase<IInternalIonizerCallbackServer>, IInternalIonizerCallbackStub
    {
        /// <summary>
        /// The maximum transfer unit (MTU) of the InternalIonizerCallback interface.
        /// </summary>
        public const int InternalIonizerCallbackMtu = 14;

        /// <summary>
        /// The unique interface identifier of the InternalIonizerCallback interface.
        /// </summary>
        public const short InternalIonizerCallbackInterfaceId = 36;

        /// <summary>
        /// The version of the InternalIonizerCallback interface.
        /// </summary>
        public const byte InternalIonizerCallbackInterfaceVersion = 0;

        /// <summary>
        /// The procedure id of the OnStatusUpdate function.
        /// </summary>
        private const byte OnStatusUpdateProcedureIndex = 0;

        /// <summary>
        /// Instantiates a new InternalIonizerCallback stub object.
        /// </summary>
        /// <param name="target">The server that will handle incoming messages.</param>
        public InternalIonizerCallbackStub(IInternalIonizerCallbackServer target) : base(InternalIonizerCallbackInterfaceId, InternalIonizerCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Instantiates a new InternalIonizerCallback stub object.
        /// </summary>
        /// <param name="target">The server that will handle incoming messages.</param>
        /// <param name="dispatcher">The dispatcher that created this stub and on which the stub will register itself.</param>
        public InternalIonizerCallbackStub(IInternalIonizerCallbackServer target, IRpcDispatcher dispatcher) : base(InternalIonizerCallbackInterfaceId, InternalIonizerCallbackInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Creates a stub instance without a target. This can be useful if a subclass
        /// wants to override the request handler methods.
        /// </summary>
        public InternalIonizerCallbackStub() : base(InternalIonizerCallbackInterfaceId, InternalIonizerCallbackInterfaceVersion)
        {
        }

        /// <summary>
        /// The generated table of request handlers in this stub.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<IInternalIonizerCallbackServer>> RequestHandlerDefinitions =>
            new RequestHandlerDefinition<IInternalIonizerCallbackServer>[]
                {
                    new RequestHandlerDefinition<IInternalIonizerCallbackServer>(OnStatusUpdateProcedureIndex, false, InternalIonizerCallbackMtu, OnStatusUpdate),
                };

        /// <summary>
        /// OnStatusUpdate description defined in the IDL file.
        /// </summary>
        private void OnStatusUpdate(IInternalIonizerCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var serializerReader = new SerializerReader(arguments);
            var status = serializerReader.ReadEnum<InternalIonizerStatus>();
            target.OnStatusUpdate(status);
        }
    }
}
