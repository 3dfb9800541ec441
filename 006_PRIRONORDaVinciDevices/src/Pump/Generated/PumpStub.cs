namespace PRIRONOR.DaVinci.Devices.Pump.Generated {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    /// <summary>
    /// Stub implementation of interface Pump
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class PumpStub : StubBase<IPumpServer>, IPumpStub {
        /// <summary>
        /// Maximum transmission unit
        /// </summary>
        public const int PumpMtu = 16;
        
        /// <summary>
        /// Interface Id
        /// </summary>
        public const short PumpInterfaceId = 89;
        
        /// <summary>
        /// Interface version number
        /// </summary>
        public const byte PumpInterfaceVersion = 0;
        
        /// <summary>
        /// Procedure Index for BuildPressure
        /// </summary>
        private const byte BuildPressureProcedureIndex = 0;
        
        /// <summary>
        /// Procedure Index for ReleasePressure
        /// </summary>
        private const byte ReleasePressureProcedureIndex = 1;
        
        /// <summary>
        /// Procedure Index for SetPressureHoldDuration
        /// </summary>
        private const byte SetPressureHoldDurationProcedureIndex = 2;
        
        /// <summary>
        /// Procedure Index for ResetPressureHoldTimeout
        /// </summary>
        private const byte ResetPressureHoldTimeoutProcedureIndex = 3;
        
        /// <summary>
        /// Procedure Index for GetCurrentState
        /// </summary>
        private const byte GetCurrentStateProcedureIndex = 4;
        
        /// <summary>
        /// Procedure Index for GetPressureHoldDuration
        /// </summary>
        private const byte GetPressureHoldDurationProcedureIndex = 5;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpStub"/> class for the specified <paramref name="target"/> using the routing dispatcher singleton
        /// </summary>
        /// <param name="target">The object to invoke implementation on</param>
        public PumpStub(IPumpServer target) 
                : base(89, 0x00, target) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpStub"/> class for the specified <paramref name="target"/> using the specified <paramref name="dispatcher"/>
        /// </summary>
        /// <param name="target">The object to invoke implementation on</param>
        /// <param name="dispatcher">Dispatcher to use</param>
        public PumpStub(IPumpServer target, IRpcDispatcher dispatcher) 
                : base(89, 0x00, target, dispatcher) {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="PumpStub"/> class using the routing dispatcher singleton
        /// </summary>
        public PumpStub()
                : base(89, 0x00) {
        }
        
        /// <summary>
        /// Build and verify the slave pressure profile
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void BuildPressure(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader reader;
            reader = new SerializerReader(arguments);
            System.Single pressure = reader.ReadFloat32();
            System.UInt16 result;
            result = target.BuildPressure(pressure);
            SerializerWriter writer;
            writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        /// Release the slave pressure
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void ReleasePressure(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            System.UInt16 result;
            result = target.ReleasePressure();
            SerializerWriter writer;
            writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        /// <summary>
        /// Set the Pressure Maintaining duration time
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void SetPressureHoldDuration(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            SerializerReader reader;
            reader = new SerializerReader(arguments);
            System.UInt16 time = reader.ReadUInt16();
            target.SetPressureHoldDuration(time);
        }

        /// <summary>
        /// Reset the Pressure hold timeout count
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void ResetPressureHoldTimeout(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            target.ResetPressureHoldTimeout();
        }

        /// <summary>
        /// Return state of the pump.
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void GetCurrentState(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            State result;
            result = target.GetCurrentState();
            SerializerWriter writer;
            writer = new SerializerWriter(response);
            writer.Write((Enum)result);
        }
        
        /// <summary>
        /// Return Pressure hold duration
        /// </summary>
        /// <param name="header">Operation Header</param>
        /// <param name="arguments">Argument stream</param>
        /// <param name="response">Response stream</param>
        private void GetPressureHoldDuration(IPumpServer target, IRpcRequestHeader header, Stream arguments, Stream response) {
            System.UInt16 result;
            result = target.GetPressureHoldDuration();
            SerializerWriter writer;
            writer = new SerializerWriter(response);
            writer.Write(result);
        }
        
        public sealed override IEnumerable<RequestHandlerDefinition<IPumpServer>> RequestHandlerDefinitions {
            get {
                return new RequestHandlerDefinition<IPumpServer>[] {
                        new RequestHandlerDefinition<IPumpServer>(0, true, PumpMtu, new RequestHandler<IPumpServer>(BuildPressure)), 
                        new RequestHandlerDefinition<IPumpServer>(1, true, 14, new RequestHandler<IPumpServer>(ReleasePressure)), 
                        new RequestHandlerDefinition<IPumpServer>(2, true, 14, new RequestHandler<IPumpServer>(SetPressureHoldDuration)), 
                        new RequestHandlerDefinition<IPumpServer>(3, true, 11, new RequestHandler<IPumpServer>(ResetPressureHoldTimeout)), 
                        new RequestHandlerDefinition<IPumpServer>(4, true, 14, new RequestHandler<IPumpServer>(GetCurrentState)), 
                        new RequestHandlerDefinition<IPumpServer>(5, true, 14, new RequestHandler<IPumpServer>(GetPressureHoldDuration))};
            }
        }
    }
    
    [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors")]
    public class PumpInvalidParamException : RpcException {
        
        /// <summary>
        /// The exception ID
        /// </summary>
        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short Id = 1024;

        [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public PumpInvalidParamException() 
                : base(1024, "Invalid parameter/out of range") {
        }
    }
}
