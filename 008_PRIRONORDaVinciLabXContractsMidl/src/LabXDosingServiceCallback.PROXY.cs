namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    
    
    /// <summary>
    /// The Proxy Class implementing the interface  LabXDosingServiceCallback.
    /// <para>This proxy comes along with the stub <see cref="T:PRIRONOR.DaVinci.LabXContracts.Midl.LabXDosingServiceCallbackStub"/></para>
    /// </summary>
    public class LabXDosingServiceCallbackProxy : ProxyBase, ILabXDosingServiceCallbackProxy
    {
        
        /// <summary>
        /// The maximum transfer unit of the current interface. The biggest message that can be sent or received
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXDosingServiceCallbackMtu = 1094;
        
        /// <summary>
        /// The unique interface ID for the current interface
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXDosingServiceCallbackInterfaceId = 12;
        
        /// <summary>
        /// The version number of the interface
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXDosingServiceCallbackInterfaceVersion = 0;
        
        /// <summary>
        /// ID for method OnStartDosing
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnStartDosingProcedureIndex = 0;
        
        /// <summary>
        /// ID for method OnDosingCompleted
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDosingCompletedProcedureIndex = 1;
        
        /// <summary>
        /// ID for method OnMoveDosingHeadCompleted
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMoveDosingHeadCompletedProcedureIndex = 2;
        
        /// <summary>
        /// ID for method OnMoveRackCompleted
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnMoveRackCompletedProcedureIndex = 3;
        
        /// <summary>
        /// Id for method OnDosingHeadUserDataChanged
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDosingHeadUserDataChangedProcedureIndex = 4;
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        /// <summary>
        /// Constructor for a Proxy using a static target node id. If used this proxy will send one way messages via broadcast, otherwise
        /// with a set TargetNodeId property the proxy instance will unicast the one way message
        /// </summary>
        /// <param name="targetNodeId">The NodeId of the stub to target, or use <see cref="P:PRIRONOR.Spectra.MtRpc.IRpcMessage.BroadcastId"/> to broadcast</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceCallbackProxy(byte targetNodeId) : 
                base(targetNodeId, LabXDosingServiceCallbackInterfaceId, LabXDosingServiceCallbackInterfaceVersion)
        {
        }
        
        /// <summary>
        /// Constructor using the target node id 0 and the given <see cref="T:PRIRONOR.Spectra.MtRpc.IRpcDispatcher"/>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceCallbackProxy(IRpcDispatcher dispatcher) : 
                this(0, dispatcher)
        {
        }
        
        /// <summary>
        /// Complete constructor. Properties and dispatcher needs to be provided
        /// </summary>
        /// <param name="targetNodeId">The node id of the node to send requests to. Set to <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/> for broadcast</param>
        /// <param name="dispatcher">The target dispatcher which needs to be connected with the <see cref="P:PRIRONOR.Spectra.BaseFramework.Rpc.Interfaces.IMessageClient.MessageHandler"/> of the
        /// <see cref="T:PRIRONOR.Spectra.BaseFramework.Rpc.Interfaces.IMessageClient"/> used for sending (i.e. client property of this interface)</param>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDosingServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : 
                base(targetNodeId, LabXDosingServiceCallbackInterfaceId, LabXDosingServiceCallbackInterfaceVersion, dispatcher)
        {
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[] {
                        };
            }
        }
        
        /// <summary>
        /// Sends a one way message with the following argument(s).
        /// <para>
        /// <paramref name="answer"/>: The answer describing the start of the dosing
        /// </para>
        /// <para>
        /// Sends the message to target <see cref="P:PRIRONOR.Spectra.MtRpc.ProxyBase.TargetNodeId"/> or broadcast if TargetNodeId equals <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/>
        /// </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnStartDosing(StartDosingAnswer answer)
        {
            IRpcMessage msg = CreateOneWayRequest(((byte)(OnStartDosingProcedureIndex)), 16);
            SerializerWriter writer = new SerializerWriter(msg.Arguments);
            writer.Write(answer);
            SendOneWayRequest(msg);
        }
        
        /// <summary>
        /// Sends a one way message with the following argument(s).
        /// <para>
        /// <paramref name="notification"/>: The arguments describing how the dosing has completed.
        /// </para>
        /// <para>
        /// Sends the message to target <see cref="P:PRIRONOR.Spectra.MtRpc.ProxyBase.TargetNodeId"/> or broadcast if TargetNodeId equals <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/>
        /// </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDosingCompleted(DosingCompletedNotification notification)
        {
            IRpcMessage msg = CreateOneWayRequest(((byte)(OnDosingCompletedProcedureIndex)), LabXDosingServiceCallbackMtu);
            SerializerWriter writer = new SerializerWriter(msg.Arguments);
            writer.Write(notification);
            SendOneWayRequest(msg);
        }
        
        /// <summary>
        /// Sends a one way message with the following argument(s).
        /// <para>
        /// <paramref name="notification"/>: The arguments describing how the head has finished moving.
        /// </para>
        /// <para>
        /// Sends the message to target <see cref="P:PRIRONOR.Spectra.MtRpc.ProxyBase.TargetNodeId"/> or broadcast if TargetNodeId equals <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/>
        /// </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMoveDosingHeadCompleted(MoveDosingHeadCompletedNotification notification)
        {
            IRpcMessage msg = CreateOneWayRequest(((byte)(OnMoveDosingHeadCompletedProcedureIndex)), 16);
            SerializerWriter writer = new SerializerWriter(msg.Arguments);
            writer.Write(notification);
            SendOneWayRequest(msg);
        }
        
        /// <summary>
        /// Sends a one way message with the following argument(s).
        /// <para>
        /// <paramref name="notification"/>: The arguments describing how the move rack operation has finished.
        /// </para>
        /// <para>
        /// Sends the message to target <see cref="P:PRIRONOR.Spectra.MtRpc.ProxyBase.TargetNodeId"/> or broadcast if TargetNodeId equals <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/>
        /// </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnMoveRackCompleted(MoveRackCompletedNotification notification)
        {
            IRpcMessage msg = CreateOneWayRequest(((byte)(OnMoveRackCompletedProcedureIndex)), 23);
            SerializerWriter writer = new SerializerWriter(msg.Arguments);
            writer.Write(notification);
            SendOneWayRequest(msg);
        }
        
        /// <summary>
        /// Sends a one way message with the following argument(s).
        /// <para>
        /// <paramref name="notification"/>: The arguments describing the new user data values.
        /// </para>
        /// <para>
        /// Sends the message to target <see cref="P:PRIRONOR.Spectra.MtRpc.ProxyBase.TargetNodeId"/> or broadcast if TargetNodeId equals <see cref="F:PRIRONOR.Spectra.MtRpc.IRpcMessageBase.BroadcastId"/>
        /// </para>
        /// </summary>
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDosingHeadUserDataChanged(DosingHeadUserDataChangedNotification notification)
        {
            IRpcMessage msg = CreateOneWayRequest(((byte)(OnDosingHeadUserDataChangedProcedureIndex)), 552);
            SerializerWriter writer = new SerializerWriter(msg.Arguments);
            writer.Write(notification);
            SendOneWayRequest(msg);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if ((_disposed == false))
            {
                _disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
