using System.Collections.Generic;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.DeviceState.Generated
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DeviceStateCallbackStub : StubBase<IDeviceStateCallbackServer>, IDeviceStateCallbackStub
    {
        public const int DeviceStateCallbackMtu = 78;
        public const short DeviceStateCallbackInterfaceId = 42;
        public const byte DeviceStateCallbackInterfaceVersion = 0;
        private const byte OnDeviceStateChangeProcedureIndex = 0;

        public DeviceStateCallbackStub(IDeviceStateCallbackServer target): base(DeviceStateCallbackInterfaceId, DeviceStateCallbackInterfaceVersion, target) 
        {  
        }

        public DeviceStateCallbackStub(IDeviceStateCallbackServer target, IRpcDispatcher dispatcher): base(DeviceStateCallbackInterfaceId, DeviceStateCallbackInterfaceVersion, target, dispatcher) 
        {  
        }
        
        public DeviceStateCallbackStub() : base(DeviceStateCallbackInterfaceId, DeviceStateCallbackInterfaceVersion) 
        {  
        }

        public sealed override IEnumerable<RequestHandlerDefinition<IDeviceStateCallbackServer>> RequestHandlerDefinitions
        {
            get 
            {
                return new RequestHandlerDefinition<IDeviceStateCallbackServer>[]
                {
                    new RequestHandlerDefinition<IDeviceStateCallbackServer>(OnDeviceStateChangeProcedureIndex, false, DeviceStateCallbackMtu, OnDeviceStateChange)
                };
            }
        }

        private void OnDeviceStateChange(IDeviceStateCallbackServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response)
        {
            var reader = new SerializerReader(arguments);
            var deviceStateMsg = reader.Read<DeviceStateMsg>();

            target.OnDeviceStateChange(header, deviceStateMsg);
        }
    }
}
