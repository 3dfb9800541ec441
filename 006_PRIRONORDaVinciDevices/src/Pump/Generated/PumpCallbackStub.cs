/*
 * Server side of the pump callback interface. It registers one handler for procedure 0 of
 * interface 90, version 0. When a matching request arrives, the handler reads the state, trigger
 * and request id from the argument stream and passes them to the IPumpCallbackServer target.
 */
namespace PRIRONOR.DaVinci.Devices.Pump.Generated
{
    using System.Collections.Generic;
    using System.IO;

    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PumpCallbackStub : StubBase<global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer>, global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackStub
    {        
        public const int PumpCallbackMtu = 20;

        public const short PumpCallbackInterfaceId = 90;

        public const byte PumpCallbackInterfaceVersion = 0;

        private const byte OnPumpStateUpdateProcedureIndex = 0;
        
        public PumpCallbackStub(global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer target)
            : base(90, 0, target)
        {
        }
        
        public PumpCallbackStub(global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer target, IRpcDispatcher dispatcher)
            : base(90, 0, target, dispatcher)
        {
        }
        
        /// <summary>
        /// Passes no target to the base constructor.
        /// </summary>
        public PumpCallbackStub()
            : base(90, 0)
        {
        }
        
        public sealed override global::System.Collections.Generic.IEnumerable<PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                // The single entry routes procedure index 0 to OnPumpStateUpdate; its 0 and 20
                // repeat the constants above rather than referring to them.
                return new RequestHandlerDefinition<global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer>[] {
                new RequestHandlerDefinition<global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer>(0, false, 20, this.OnPumpStateUpdate)};
            }
        }
        
        private void OnPumpStateUpdate(global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackServer target, IRpcRequestHeader header, global::System.IO.Stream arguments, global::System.IO.Stream response)
        {
            SerializerReader argumentsReader = new SerializerReader(arguments);
            // The reads must follow the proxy's write order: two enums, then an unsigned 16-bit
            // id. A mismatch would shift every later value.
            global::PRIRONOR.DaVinci.Devices.Pump.Generated.State state = argumentsReader.ReadEnum<global::PRIRONOR.DaVinci.Devices.Pump.Generated.State>();
            global::PRIRONOR.DaVinci.Devices.Pump.Generated.Trigger trigger = argumentsReader.ReadEnum<global::PRIRONOR.DaVinci.Devices.Pump.Generated.Trigger>();
            ushort requestId = argumentsReader.ReadUInt16();
            // Nothing is written to response, because the server method returns void.
            target.OnPumpStateUpdate(state, trigger, requestId);
        }
    }
}
