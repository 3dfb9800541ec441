namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.IO;
    using System.Runtime.CompilerServices;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer;

    public class LabXDataServiceCallbackProxy
      : ProxyBase
      , ILabXDataServiceCallbackProxy
    {
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const int LabXDataServiceCallbackMtu = 281544757;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const short LabXDataServiceCallbackInterfaceId = 9;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public const byte LabXDataServiceCallbackInterfaceVersion = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnSystemStateChangedProcedureIndex = 0;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnProposedStatusLightChangedProcedureIndex = 1;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnGetAdjustmentHistoryProcedureIndex = 2;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnAdjustmentTriggerProcedureIndex = 3;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnInclinometerStateChangedProcedureIndex = 4;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDraftShieldOperationFinishedProcedureIndex = 5;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnDraftShieldStateChangedNotificationProcedureIndex = 6;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private const int OnUserSettingsChangedProcedureIndex = 7;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private bool _disposed;

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDataServiceCallbackProxy(byte targetNodeId) : base(targetNodeId,  LabXDataServiceCallbackInterfaceId, LabXDataServiceCallbackInterfaceVersion)
        {
            // Nothing to do.
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDataServiceCallbackProxy(IRpcDispatcher dispatcher) : this(0, dispatcher)
        {
            // Nothing to do.
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public LabXDataServiceCallbackProxy(byte targetNodeId, IRpcDispatcher dispatcher) : base(targetNodeId, LabXDataServiceCallbackInterfaceId, LabXDataServiceCallbackInterfaceVersion, dispatcher)
        {
            // Nothing to do.
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override IEnumerable<ResponseHandlerDefinition> ResponseHandlerDefinitions
        {
            get
            {
                return new ResponseHandlerDefinition[0];
            }
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnSystemStateChanged(SystemStateChangedNotification notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnSystemStateChangedProcedureIndex, 465);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnProposedStatusLightChanged(ProposedStatusLightChangedNotification notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnProposedStatusLightChangedProcedureIndex, 18);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnGetAdjustmentHistory(GetAdjustmentHistoryAnswer notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnGetAdjustmentHistoryProcedureIndex, 281544757);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnAdjustmentTrigger(AdjustmentTriggerNotification notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnAdjustmentTriggerProcedureIndex, 16);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnInclinometerStateChanged(OnInclinometerStateChangedNotification notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnInclinometerStateChangedProcedureIndex, 16);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDraftShieldOperationFinished(OnDraftShieldOperationFinishedAnswer answer)
        {
            IRpcMessage request = CreateOneWayRequest(OnDraftShieldOperationFinishedProcedureIndex, 15);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(answer);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnDraftShieldStateChangedNotification(DraftShieldStateChangedNotification notification)
        {
            IRpcMessage request = CreateOneWayRequest(OnDraftShieldStateChangedNotificationProcedureIndex, 61);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(notification);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public void OnUserSettingsChanged(OnUserSettingsChangedNotification answer)
        {
            IRpcMessage request = CreateOneWayRequest(OnUserSettingsChangedProcedureIndex, 65551);

            SerializerWriter writer = new SerializerWriter(request.Arguments);

            writer.Write(answer);

            base.SendOneWayRequest(request);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId)
        {
            return CreateFrameworkException(exceptionId);
        }

        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }

    [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXDataServiceCallbackStub
      : StubBase<ILabXDataServiceCallbackServer>
      , ILabXDataServiceCallbackStub
    {
        public const int LabXDataServiceCallbackMtu = 281544757;
        public const short LabXDataServiceCallbackInterfaceId = 9;
        public const byte LabXDataServiceCallbackInterfaceVersion = 0;

        private const byte OnSystemStateChangedProcedureIndex = 0;

        private const byte OnProposedStatusLightChangedProcedureIndex = 1;

        private const byte OnGetAdjustmentHistoryProcedureIndex = 2;

        private const byte OnAdjustmentTriggerProcedureIndex = 3;

        private const byte OnInclinometerStateChangedProcedureIndex = 4;

        private const byte OnDraftShieldOperationFinishedProcedureIndex = 5;

        private const byte OnDraftShieldStateChangedNotificationProcedureIndex = 6;

        private const byte OnUserSettingsChangedProcedureIndex = 7;

        public LabXDataServiceCallbackStub(ILabXDataServiceCallbackServer target) : base(LabXDataServiceCallbackInterfaceId, LabXDataServiceCallbackInterfaceVersion, target)
        {
            // Nothing to do.
        }

        public LabXDataServiceCallbackStub(ILabXDataServiceCallbackServer target, IRpcDispatcher dispatcher) : base(LabXDataServiceCallbackInterfaceId, LabXDataServiceCallbackInterfaceVersion, target, dispatcher)
        {
            // Nothing to do.
        }

        public LabXDataServiceCallbackStub() : base(LabXDataServiceCallbackInterfaceId, LabXDataServiceCallbackInterfaceVersion)
        {
            // Nothing to do.
        }

        public sealed override IEnumerable<RequestHandlerDefinition<ILabXDataServiceCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new RequestHandlerDefinition<ILabXDataServiceCallbackServer>[]
                {
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnSystemStateChangedProcedureIndex, false, 465, OnSystemStateChanged),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnProposedStatusLightChangedProcedureIndex, false, 18, OnProposedStatusLightChanged),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnGetAdjustmentHistoryProcedureIndex, false, 281544757, OnGetAdjustmentHistory),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnAdjustmentTriggerProcedureIndex, false, 16, OnAdjustmentTrigger),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnInclinometerStateChangedProcedureIndex, false, 16, OnInclinometerStateChanged),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnDraftShieldOperationFinishedProcedureIndex, false, 15, OnDraftShieldOperationFinished),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnDraftShieldStateChangedNotificationProcedureIndex, false, 61, OnDraftShieldStateChangedNotification),
                    new RequestHandlerDefinition<ILabXDataServiceCallbackServer>(OnUserSettingsChangedProcedureIndex, false, 65551, OnUserSettingsChanged),
                };
            }
        }

        private void OnSystemStateChanged(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            SystemStateChangedNotification notification = reader.Read<SystemStateChangedNotification>();

            target.OnSystemStateChanged(notification);
        }

        private void OnProposedStatusLightChanged(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            ProposedStatusLightChangedNotification notification = reader.Read<ProposedStatusLightChangedNotification>();

            target.OnProposedStatusLightChanged(notification);
        }

        private void OnGetAdjustmentHistory(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            GetAdjustmentHistoryAnswer notification = reader.Read<GetAdjustmentHistoryAnswer>();

            target.OnGetAdjustmentHistory(notification);
        }

        private void OnAdjustmentTrigger(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            AdjustmentTriggerNotification notification = reader.Read<AdjustmentTriggerNotification>();

            target.OnAdjustmentTrigger(notification);
        }

        private void OnInclinometerStateChanged(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            OnInclinometerStateChangedNotification notification = reader.Read<OnInclinometerStateChangedNotification>();

            target.OnInclinometerStateChanged(notification);
        }

        private void OnDraftShieldOperationFinished(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            OnDraftShieldOperationFinishedAnswer answer = reader.Read<OnDraftShieldOperationFinishedAnswer>();

            target.OnDraftShieldOperationFinished(answer);
        }

        private void OnDraftShieldStateChangedNotification(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            DraftShieldStateChangedNotification notification = reader.Read<DraftShieldStateChangedNotification>();

            target.OnDraftShieldStateChangedNotification(notification);
        }

        private void OnUserSettingsChanged(ILabXDataServiceCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader reader = new SerializerReader(arguments);

            OnUserSettingsChangedNotification answer = reader.Read<OnUserSettingsChangedNotification>();

            target.OnUserSettingsChanged(answer);
        }
    }
}
