#pragma warning disable 1591

namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using System.Collections.Generic;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Exceptions;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class RotationalSpeedControlCallbackStub : StubBase<IRotationalSpeedControlCallbackServer>, IRotationalSpeedControlCallbackStub
    {
        public const int RotationalSpeedControlCallbackMtu = 21;
        public const short RotationalSpeedControlCallbackInterfaceId = 2004;
        public const byte RotationalSpeedControlCallbackInterfaceVersion = 0;
        private const byte OnRotionalSpeedUpdateProcedureIndex = 0;
        
        public RotationalSpeedControlCallbackStub(IRotationalSpeedControlCallbackServer target) : 
                base(RotationalSpeedControlCallbackInterfaceId, RotationalSpeedControlCallbackInterfaceVersion, target)
        {
        }
        
        public RotationalSpeedControlCallbackStub(IRotationalSpeedControlCallbackServer target, IRpcDispatcher dispatcher) : 
                base(RotationalSpeedControlCallbackInterfaceId, RotationalSpeedControlCallbackInterfaceVersion, target, dispatcher)
        {
        }
        
        public RotationalSpeedControlCallbackStub() : 
                base(RotationalSpeedControlCallbackInterfaceId, RotationalSpeedControlCallbackInterfaceVersion)
        {
        }
        
        public sealed override IEnumerable<RequestHandlerDefinition<IRotationalSpeedControlCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<IRotationalSpeedControlCallbackServer>[] {
                        new RequestHandlerDefinition<IRotationalSpeedControlCallbackServer>(OnRotionalSpeedUpdateProcedureIndex, false, RotationalSpeedControlCallbackMtu, OnRotionalSpeedUpdate)};
            }
        }
        
        private void OnRotionalSpeedUpdate(IRotationalSpeedControlCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // void method
            var reader = new SerializerReader(arguments);
            var arg0 = reader.ReadUInt8();
            var arg1 = reader.ReadEnum<RotationStatus>();
            var arg2 = reader.ReadFloat32();
            target.OnRotionalSpeedUpdate(header, arg0, arg1, arg2);
        }
    }
}
