using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;

using PRIRONOR.DaVinci.Devices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.Door.Generated
{
    /// <summary>
    ///  Stub implementation for the <see cref="IDoorCallbackServer"/> RPC interface.
    /// </summary>
    /// <remarks>
    ///  Please do not modify this file as it will be overwritten when you run the code/RPC generator.
    ///  MTU: 19 bytes
    /// </remarks>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DoorCallbackStub : 
        StubBase<IDoorCallbackServer>,
        IDoorCallbackStub
    {
        /// <summary>
        /// MTU for this interface
        /// </summary>
        public const int DoorCallbackMtu = 19;

        /// <summary>
        /// Interface ID for this interface
        /// </summary>
        public const short DoorCallbackInterfaceId = 14;

        /// <summary>
        /// Interface Version for this interface
        /// </summary>
        public const byte DoorCallbackInterfaceVersion = 0;

        private const byte OnDoorStatusUpdateProcedureIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCallbackStub"/> class.
        /// </summary>
        /// <param name="target">The server to forward the incoming requests to.</param>
        public DoorCallbackStub(IDoorCallbackServer target) :
            base(DoorCallbackInterfaceId, DoorCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DoorCallbackStub"/> class.
        /// </summary>
        /// <param name="target">The server to forward the incoming requests to.</param>
        /// <param name="dispatcher">The RPC dispatcher used for sending the notifications.</param>
        public DoorCallbackStub(IDoorCallbackServer target, IRpcDispatcher dispatcher) :
            base(DoorCallbackInterfaceId, DoorCallbackInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Default initializes a new instance of the <see cref="DoorCallbackStub"/> class.
        /// For this to work properly, the <see cref="StubBase{TServerInterface}.Target"/> proreprty and the <see cref="StubBase{TServerInterface}.Dispatcher"/> must be set before calling the <see cref="IRpcDispatcher.RegisterHandler"/>!
        /// </summary>
        public DoorCallbackStub() :
            base(DoorCallbackInterfaceId, DoorCallbackInterfaceVersion)
        {
        }
       
        /// <summary>
        /// Gets the request handlers.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<IDoorCallbackServer>> RequestHandlerDefinitions
        {
            get 
            {
                return new[]
                           {   
                            new RequestHandlerDefinition<IDoorCallbackServer>
                                 ((byte) OnDoorStatusUpdateProcedureIndex, false, DoorCallbackMtu, OnDoorStatusUpdate)
                           }; 
            }
        }

        private void OnDoorStatusUpdate(IDoorCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);
            
            var identifier = reader.ReadEnum<Identifier>();
            
            var status = reader.ReadEnum<Status>();
            
            var isPushPullTriggered = reader.ReadBool();
            
            target.OnDoorStatusUpdate(identifier, status, isPushPullTriggered);
        }
    }
}
