#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Devices.MtRpc.MultiChannelPipette
{
    using System.Collections.Generic;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class McpCallbackStub : StubBase<IMcpCallbackServer>, IMcpCallbackStub
    {
        public const int McpCallbackMtu = 14;
        public const short McpCallbackInterfaceId = 88;
        public const byte McpCallbackInterfaceVersion = 0;
        private const byte OnDeviceStatusUpdateProcedureIndex = 0;
        private const byte OnMoveToContainerResultProcedureIndex = 1;
        
        public McpCallbackStub(IMcpCallbackServer target) : 
                base(McpCallbackInterfaceId, McpCallbackInterfaceVersion, target)
        {
        }
        
        public McpCallbackStub(IMcpCallbackServer target, IRpcDispatcher dispatcher) : 
                base(McpCallbackInterfaceId, McpCallbackInterfaceVersion, target, dispatcher)
        {
        }
        
        public McpCallbackStub() : 
                base(McpCallbackInterfaceId, McpCallbackInterfaceVersion)
        {
        }
        
        public sealed override IEnumerable<RequestHandlerDefinition<IMcpCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<IMcpCallbackServer>[] {
                        new RequestHandlerDefinition<IMcpCallbackServer>(OnDeviceStatusUpdateProcedureIndex, false, McpCallbackMtu, OnDeviceStatusUpdate),
                        new RequestHandlerDefinition<IMcpCallbackServer>(OnMoveToContainerResultProcedureIndex, false, McpCallbackMtu, OnMoveToContainerResult)};
            }
        }
        
        private void OnDeviceStatusUpdate(IMcpCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // void method
            var reader = new SerializerReader(arguments);
            var deviceStatus = reader.ReadEnum<DeviceStatus>();
            target.OnDeviceStatusUpdate(deviceStatus);
        }
        
        private void OnMoveToContainerResult(IMcpCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // void method
            var reader = new SerializerReader(arguments);
            var moveToContainerResult = reader.ReadEnum<MoveToContainerResult>();
            target.OnMoveToContainerResult(moveToContainerResult);
        }
    }
}
