/*
 * Client side of the pump callback interface. OnPumpStateUpdate packs a state, a trigger and a
 * request id into a one-way RPC message for interface 90, version 0, procedure 0, then hands it to
 * the base class to send to the target node. PumpCallbackStub reads the arguments back in the same
 * order, so any change to the argument list must be made on both sides.
 */
namespace PRIRONOR.DaVinci.Devices.Pump.Generated
{
    using System;
    using System.Collections.Generic;

    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    public class PumpCallbackProxy : ProxyBase, global::PRIRONOR.DaVinci.Devices.Pump.Generated.IPumpCallbackProxy
    {        
        /// <summary>
        /// Same value as the literal 20 passed to CreateOneWayRequest and to the stub's handler
        /// definition, so changing this constant alone changes neither call.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int PumpCallbackMtu = 20;

        /// <summary>
        /// Same value as the 90 passed to the base constructors below and used by PumpCallbackStub;
        /// proxy and stub must agree on it.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short PumpCallbackInterfaceId = 90;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte PumpCallbackInterfaceVersion = 0;

        /// <summary>
        /// Matches the literal 0 passed to CreateOneWayRequest and the stub's handler index.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnPumpStateUpdateProcedureIndex = 0;

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpCallbackProxy(byte targetNodeId)
            : base(targetNodeId, 90, 0)
        {
        }
        
        /// <summary>
        /// Sends to node 0.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpCallbackProxy(IRpcDispatcher dispatcher)
            : this(0, dispatcher)
        {
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher)
            : base(targetNodeId, 90, 0, dispatcher)
        {
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override global::System.Collections.Generic.IEnumerable<PRIRONOR.Spectra.MtRpc.ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                // Empty because the only procedure is sent as a one-way request, so no response is
                // expected.
                return new ResponseHandlerDefinition[] {
                };
            }
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnPumpStateUpdate(State state, Trigger trigger, ushort requestId)
        {
            // Builds a one-way message for procedure 0 with size 20; the arguments written below
            // go into its Arguments stream.
            PRIRONOR.Spectra.MtRpc.IRpcMessage onPumpStateUpdateRequestMessage = base.CreateOneWayRequest(0, 20);
            SerializerWriter onPumpStateUpdateArgumentsWriter = new SerializerWriter(onPumpStateUpdateRequestMessage.Arguments);
            // The write order is state, trigger, requestId, and the stub reads them in that order;
            // reordering one side shifts every value read after it.
            onPumpStateUpdateArgumentsWriter.Write((Enum)state);
            onPumpStateUpdateArgumentsWriter.Write((Enum)trigger);
            onPumpStateUpdateArgumentsWriter.Write(requestId);
            // Nothing is read back here, so the receiver's result or failure does not reach the
            // caller.
            base.SendOneWayRequest(onPumpStateUpdateRequestMessage);
        }
        
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private global::System.Exception CreateException(short exceptionId)
        {
            // Returns the framework exception for this id, or null when CreateFrameworkException
            // gives none.
            Exception exception = ProxyBase.CreateFrameworkException(exceptionId);
            if ((exception != null))
            {
                return exception;
            }
            return null;
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            // The flag only records the first call, while base.Dispose runs on every call.
            if ((_disposed == false))
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }

    }
}
