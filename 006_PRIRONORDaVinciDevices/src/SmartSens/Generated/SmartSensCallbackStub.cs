using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using System.IO;

using PRIRONOR.DaVinci.Devices;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.SmartSens.Generated
{
    /// <summary>
    ///  Stub implementation for the <see cref="ISmartSensCallbackServer"/> RPC interface.
    /// </summary>
    /// <remarks>
    ///  Please do not modify this file as it will be overwritten when you run the code/RPC generator.
    ///  MTU: 14 bytes
    /// </remarks>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class SmartSensCallbackStub : 
        StubBase<ISmartSensCallbackServer>,
        ISmartSensCallbackStub
    {
        /// <summary>
        /// MTU for this interface
        /// </summary>
        public const int SmartSensCallbackMtu = 14;

        /// <summary>
        /// Interface ID for this interface
        /// </summary>
        public const short SmartSensCallbackInterfaceId = 84;

        /// <summary>
        /// Interface Version for this interface
        /// </summary>
        public const byte SmartSensCallbackInterfaceVersion = 0;

        private const byte OnSmartSensEventUpdateProcedureIndex = 0;

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensCallbackStub"/> class.
        /// </summary>
        /// <param name="target">The server to forward the incoming requests to.</param>
        public SmartSensCallbackStub(ISmartSensCallbackServer target) :
            base(SmartSensCallbackInterfaceId, SmartSensCallbackInterfaceVersion, target)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSensCallbackStub"/> class.
        /// </summary>
        /// <param name="target">The server to forward the incoming requests to.</param>
        /// <param name="dispatcher">The RPC dispatcher used for sending the notifications.</param>
        public SmartSensCallbackStub(ISmartSensCallbackServer target, IRpcDispatcher dispatcher) :
            base(SmartSensCallbackInterfaceId, SmartSensCallbackInterfaceVersion, target, dispatcher)
        {
        }

        /// <summary>
        /// Default initializes a new instance of the <see cref="SmartSensCallbackStub"/> class.
        /// For this to work properly, the <see cref="StubBase{TServerInterface}.Target"/> proreprty and the <see cref="StubBase{TServerInterface}.Dispatcher"/> must be set before calling the <see cref="IRpcDispatcher.RegisterHandler"/>!
        /// </summary>
        public SmartSensCallbackStub() :
            base(SmartSensCallbackInterfaceId, SmartSensCallbackInterfaceVersion)
        {
        }
       
        /// <summary>
        /// Gets the request handlers.
        /// </summary>
        public sealed override IEnumerable<RequestHandlerDefinition<ISmartSensCallbackServer>> RequestHandlerDefinitions
        {
            get 
            {
                return new[]
                           {   
                            new RequestHandlerDefinition<ISmartSensCallbackServer>
                                 ((byte) OnSmartSensEventUpdateProcedureIndex, false, SmartSensCallbackMtu, OnSmartSensEventUpdate)
                           }; 
            }
        }

        private void OnSmartSensEventUpdate(ISmartSensCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var reader = new SerializerReader(arguments);
            
            var eventArgs = reader.ReadEnum<Event>();
            
            target.OnSmartSensEventUpdate(eventArgs);
        }
    }
}
