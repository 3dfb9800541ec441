namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    /// <summary>
    /// The Stub Class implementing the interface  LabXDosingServiceCallback.
    /// <para>This stub comes along with the proxy <see cref="T:PRIRONOR.DaVinci.LabXContracts.Midl.LabXDosingServiceCallbackProxy"/></para>
    /// </summary>
    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXDosingServiceCallbackStub : StubBase<ILabXDosingServiceCallbackServer>, ILabXDosingServiceCallbackStub
    {
        
        /// <summary>
        /// The maximum transfer unit of the current interface. The biggest message that can be sent or received
        /// </summary>
        public const int LabXDosingServiceCallbackMtu = LabXDosingServiceCallbackProxy.LabXDosingServiceCallbackMtu;
        
        /// <summary>
        /// The unique interface ID for the current interface
        /// </summary>
        public const short LabXDosingServiceCallbackInterfaceId = LabXDosingServiceCallbackProxy.LabXDosingServiceCallbackInterfaceId;
        
        /// <summary>
        /// The version number of the interface
        /// </summary>
        public const byte LabXDosingServiceCallbackInterfaceVersion = LabXDosingServiceCallbackProxy.LabXDosingServiceCallbackInterfaceVersion;
        
        /// <summary>
        /// ID for method OnStartDosing
        /// </summary>
        private const byte OnStartDosingProcedureIndex = 0;
        
        /// <summary>
        /// ID for method OnDosingCompleted
        /// </summary>
        private const byte OnDosingCompletedProcedureIndex = 1;
        
        /// <summary>
        /// ID for method OnMoveDosingHeadCompleted
        /// </summary>
        private const byte OnMoveDosingHeadCompletedProcedureIndex = 2;
        
        /// <summary>
        /// ID for method OnMoveRackCompleted
        /// </summary>
        private const byte OnMoveRackCompletedProcedureIndex = 3;
        
        /// <summary>
        /// Id for method OnDosingHeadUserDataChanged
        /// </summary>
        private const byte OnDosingHeadUserDataChangedProcedureIndex = 4;
        
        /// <summary>
        /// Constructor for a Stub
        /// </summary>
        public LabXDosingServiceCallbackStub(ILabXDosingServiceCallbackServer target) : 
                base(LabXDosingServiceCallbackInterfaceId, LabXDosingServiceCallbackInterfaceVersion, target)
        {
        }
        
        /// <summary>
        /// Constructor for a Stub
        /// </summary>
        public LabXDosingServiceCallbackStub(ILabXDosingServiceCallbackServer target, IRpcDispatcher dispatcher) : 
                base(LabXDosingServiceCallbackInterfaceId, LabXDosingServiceCallbackInterfaceVersion, target, dispatcher)
        {
        }
        
        public LabXDosingServiceCallbackStub() : 
                base(LabXDosingServiceCallbackInterfaceId, LabXDosingServiceCallbackInterfaceVersion)
        {
        }
        
        public sealed override IEnumerable<RequestHandlerDefinition<ILabXDosingServiceCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>[] {
                        new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>(((byte)(OnStartDosingProcedureIndex)), false, 16, OnStartDosing),
                        new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>(((byte)(OnDosingCompletedProcedureIndex)), false, 1094, OnDosingCompleted),
                        new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>(((byte)(OnMoveDosingHeadCompletedProcedureIndex)), false, 16, OnMoveDosingHeadCompleted),
                        new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>(((byte)(OnMoveRackCompletedProcedureIndex)), false, 23, OnMoveRackCompleted),
                        new RequestHandlerDefinition<ILabXDosingServiceCallbackServer>(((byte)(OnDosingHeadUserDataChangedProcedureIndex)), false, 552, OnDosingHeadUserDataChanged),
                        };
            }
        }
        
        private void OnStartDosing(ILabXDosingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            StartDosingAnswer in_answer = reader.Read<StartDosingAnswer>();
            target.OnStartDosing(in_answer);
        }
        
        private void OnDosingCompleted(ILabXDosingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DosingCompletedNotification in_notification = reader.Read<DosingCompletedNotification>();
            target.OnDosingCompleted(in_notification);
        }
        
        private void OnMoveDosingHeadCompleted(ILabXDosingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            MoveDosingHeadCompletedNotification in_notification = reader.Read<MoveDosingHeadCompletedNotification>();
            target.OnMoveDosingHeadCompleted(in_notification);
        }
        
        private void OnMoveRackCompleted(ILabXDosingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            MoveRackCompletedNotification in_notification = reader.Read<MoveRackCompletedNotification>();
            target.OnMoveRackCompleted(in_notification);
        }
        
        private void OnDosingHeadUserDataChanged(ILabXDosingServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);
            DosingHeadUserDataChangedNotification in_notification = reader.Read<DosingHeadUserDataChangedNotification>();
            target.OnDosingHeadUserDataChanged(in_notification);
        }
    }
}
