namespace PRIRONOR.DaVinci.Devices.MtRpc.DosingStream.Generated
{
    using System.CodeDom.Compiler;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using PRIRONOR.Spectra.MtRpc;
    using PRIRONOR.Spectra.MtRpc.Serializer; 
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.Spectra.BaseFramework;

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class DosingStreamStub : StubBase<IDosingStreamServer>, IDosingStreamStub
    {
        public DosingStreamStub(IDosingStreamServer target) : base(DosingStreamInterfaceId, DosingStreamInterfaceVersion, target) { }
        public DosingStreamStub(IDosingStreamServer target, IRpcDispatcher dispatcher) : base(DosingStreamInterfaceId, DosingStreamInterfaceVersion, target, dispatcher) { }
        public DosingStreamStub() : base(DosingStreamInterfaceId, DosingStreamInterfaceVersion) { }

        public const int DosingStreamMtu = 16;

        public const short DosingStreamInterfaceId = 95;

        public const byte DosingStreamInterfaceVersion = 0;

        private const byte StartStreamProcedureIndex = 0;
        private const byte StopStreamProcedureIndex = 1;
        
        public sealed override IEnumerable<RequestHandlerDefinition<IDosingStreamServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
                    new RequestHandlerDefinition<IDosingStreamServer>(StartStreamProcedureIndex, true,  DosingStreamMtu, StartStream),
                    new RequestHandlerDefinition<IDosingStreamServer>(StopStreamProcedureIndex, true,  11, StopStream),
                };
            }
        }

        private void StartStream(IDosingStreamServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            var serializer = new SerializerReader(arguments);
            
            var frequency = serializer.ReadUInt8();
            var algoType = serializer.ReadEnum<AlgorithmType>();

             target.StartStream(frequency, algoType);
        }

        private void StopStream(IDosingStreamServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
             target.StopStream();
        }

    }
}
