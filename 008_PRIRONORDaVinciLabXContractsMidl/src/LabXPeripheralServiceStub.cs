namespace PRIRONOR.DaVinci.LabXContracts.Midl
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using PRIRONOR.Spectra.MtRpc.Serializer;
    using PRIRONOR.Spectra.MtRpc;
    using System.CodeDom.Compiler;
    
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class LabXPeripheralServiceStub : StubBase<ILabXPeripheralServiceServer>, ILabXPeripheralServiceStub
    {
        public LabXPeripheralServiceStub(ILabXPeripheralServiceServer target)
            : base(LabXPeripheralServiceInterfaceId, LabXPeripheralServiceInterfaceVersion, target)
        {
        }

        public LabXPeripheralServiceStub(ILabXPeripheralServiceServer target, IRpcDispatcher dispatcher)
            : base(LabXPeripheralServiceInterfaceId, LabXPeripheralServiceInterfaceVersion, target, dispatcher)
        {
        }

        public LabXPeripheralServiceStub()
            : base(LabXPeripheralServiceInterfaceId, LabXPeripheralServiceInterfaceVersion)
        {
        }

        public const int LabXPeripheralServiceMtu = 261648;
        public const Int16 LabXPeripheralServiceInterfaceId = 7;
        public const byte LabXPeripheralServiceInterfaceVersion = 0;

        private const byte PrintLinesProcedureIndex = 0;
        private const byte SendCommandToDeviceProcedureIndex = 1;
        private const byte SetOuterIonizerStateProcedureIndex = 2;
        private const byte SetInnerIonizerStateProcedureIndex = 3;
        private const byte StopLV12ProcedureIndex = 4;
        private const byte FeedLV12ProcedureIndex = 5;
        private const byte DischargeLV12ProcedureIndex = 6;
        private const byte GetRfidDeviceInfoProcedureIndex = 7;
        private const byte GetConnectedPeripheralsProcedureIndex = 8;
        private const byte RfidScanningStartProcedureIndex = 9;
        private const byte RfidScanningStopProcedureIndex = 10;
        private const byte RfidTagReadDataProcedureIndex = 11;
        private const byte RfidTagWriteDataProcedureIndex = 12;
        private const byte DetectStaticChargeProcedureIndex = 13;
        private const byte StopStaticDetectProcedureIndex = 14;
        private const byte GetIonizerStateProcedureIndex = 15;
        private const byte SetIonizerConfigurationProcedureIndex = 16;

        public sealed override IEnumerable<RequestHandlerDefinition<ILabXPeripheralServiceServer>> RequestHandlerDefinitions => new RequestHandlerDefinition<ILabXPeripheralServiceServer>[]
        {
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(PrintLinesProcedureIndex, true, LabXPeripheralServiceMtu, PrintLines),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(SendCommandToDeviceProcedureIndex, true, 1040, SendCommandToDevice),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(SetOuterIonizerStateProcedureIndex, true, 15, SetOuterIonizerState),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(SetInnerIonizerStateProcedureIndex, true, 15, SetInnerIonizerState),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(StopLV12ProcedureIndex, true, 11, StopLV12),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(FeedLV12ProcedureIndex, true, 16, FeedLV12),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(DischargeLV12ProcedureIndex, true, 11, DischargeLV12),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(GetRfidDeviceInfoProcedureIndex, true, 11, GetRfidDeviceInfo),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(GetConnectedPeripheralsProcedureIndex, true, 11, GetConnectedPeripherals),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(RfidScanningStartProcedureIndex, true, 25, RfidScanningStart),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(RfidScanningStopProcedureIndex, true, 25, RfidScanningStop),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(RfidTagReadDataProcedureIndex, true, 36, RfidTagReadData),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(RfidTagWriteDataProcedureIndex, true, 164, RfidTagWriteData),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(DetectStaticChargeProcedureIndex, true, 39, DetectStaticCharge),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(StopStaticDetectProcedureIndex, true, 11, StopStaticDetect),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(GetIonizerStateProcedureIndex, true, 19, GetIonizerState),
            new RequestHandlerDefinition<ILabXPeripheralServiceServer>(SetIonizerConfigurationProcedureIndex, true, 22, SetIonizerConfiguration),
        };


        private void PrintLines(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<PrintLinesRequest>();
            target.PrintLines(req1);
        }

        private void SendCommandToDevice(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<SendCommandToDeviceRequest>();
            target.SendCommandToDevice(req1);
        }

        private void SetOuterIonizerState(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<SetOuterIonizerStateRequest>();
            target.SetOuterIonizerState(req1);
        }

        private void SetInnerIonizerState(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<SetInnerIonizerStateRequest>();
            target.SetInnerIonizerState(req1);
        }

        private void StopLV12(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.StopLV12();
        }

        private void FeedLV12(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<FeedLV12Request>();
            target.FeedLV12(req1);
        }

        private void DischargeLV12(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.DischargeLV12();
        }

        private void GetRfidDeviceInfo(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.GetRfidDeviceInfo();
        }

        private void GetConnectedPeripherals(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.GetConnectedPeripherals();
        }

        private void RfidScanningStart(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<RfidScanningRequest>();
            target.RfidScanningStart(req1);
        }

        private void RfidScanningStop(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<RfidScanningRequest>();
            target.RfidScanningStop(req1);
        }

        private void RfidTagReadData(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<RfidTagReadDataRequest>();
            var res1 = target.RfidTagReadData(req1);
            SerializerWriter responseWriter = new SerializerWriter(response);
            responseWriter.Write((ICustomSerializable)res1);
        }

        private void RfidTagWriteData(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<RfidTagWriteDataRequest>();
            var res1 = target.RfidTagWriteData(req1);
            SerializerWriter responseWriter = new SerializerWriter(response);
            responseWriter.Write((ICustomSerializable)res1);
        }

        private void DetectStaticCharge(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<DetectStaticChargeRequest>();
            target.DetectStaticCharge(req1);
        }

        private void StopStaticDetect(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            target.StopStaticDetect();
        }

        private void GetIonizerState(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var res1 = target.GetIonizerState();
            SerializerWriter responseWriter = new SerializerWriter(response);
            responseWriter.Write((ICustomSerializable)res1);
        }

        private void SetIonizerConfiguration(ILabXPeripheralServiceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            SerializerReader requestReader = new SerializerReader(arguments);
            var req1 = requestReader.Read<SetIonizerConfigurationRequest>();
            target.SetIonizerConfiguration(req1);
        }
    }

}
