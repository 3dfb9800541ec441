#pragma warning disable 108
using System.CodeDom.Compiler;
namespace PRIRONOR.DaVinci.Devices.AlibiMemory.Generated
{
    /// <summary>AlibiMemoryCallback MtRpc Server Stub</summary>
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class AlibiMemoryCallbackStub : StubBase<IAlibiMemoryCallbackServer>, IAlibiMemoryCallbackStub
    {
        public const int AlibiMemoryCallbackMtu = 82;
        public const short AlibiMemoryCallbackInterfaceId = 16;
        public const byte AlibiMemoryCallbackInterfaceVersion = 0;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        const byte OnClearProcedureIndex = 0;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        const byte OnRecordsInfoProcedureIndex = 1;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        const byte OnNextAlibiRecordProcedureIndex = 2;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        const byte OnAlibiMemoryFormattedProcedureIndex = 3;
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryCallbackStub(IAlibiMemoryCallbackServer target) : base(AlibiMemoryCallbackInterfaceId, AlibiMemoryCallbackInterfaceVersion, target)
        {
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryCallbackStub(IAlibiMemoryCallbackServer target, PRIRONOR.Spectra.MtRpc.IRpcDispatcher dispatcher) : base(AlibiMemoryCallbackInterfaceId, AlibiMemoryCallbackInterfaceVersion, target, dispatcher)
        {
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public AlibiMemoryCallbackStub() : base(AlibiMemoryCallbackInterfaceId, AlibiMemoryCallbackInterfaceVersion)
        {
        }
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        public sealed override global::System.Collections.Generic.IEnumerable<PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer> > RequestHandlerDefinitions
        {
            get
            {
                return new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer>[]
                {
                    new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer>(OnClearProcedureIndex, false, 14, OnClear),
                    new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer>(OnRecordsInfoProcedureIndex, false, 60, OnRecordsInfo),
                    new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer>(OnNextAlibiRecordProcedureIndex, false, AlibiMemoryCallbackMtu, OnNextAlibiRecord),
                    new PRIRONOR.Spectra.MtRpc.RequestHandlerDefinition<IAlibiMemoryCallbackServer>(OnAlibiMemoryFormattedProcedureIndex, false, 14, OnAlibiMemoryFormatted)
                };
            }
        }
        // AlibiMemoryCallback::OnClear
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        void OnClear(IAlibiMemoryCallbackServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, global::System.IO.Stream arguments, global::System.IO.Stream response)
        {
            var argumentsReader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(arguments);
            var ___error = argumentsReader.ReadEnum<AlibiError>();
            target.OnClear(___error);
        }
        // AlibiMemoryCallback::OnRecordsInfo
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        void OnRecordsInfo(IAlibiMemoryCallbackServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, global::System.IO.Stream arguments, global::System.IO.Stream response)
        {
            var argumentsReader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(arguments);
            var ___all = argumentsReader.Read<PRIRONOR.DaVinci.Devices.AlibiMemory.Generated.RecordsInfo>();
            var ___error = argumentsReader.ReadEnum<AlibiError>();
            target.OnRecordsInfo(___all, ___error);
        }
        // AlibiMemoryCallback::OnNextAlibiRecord
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        void OnNextAlibiRecord(IAlibiMemoryCallbackServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, global::System.IO.Stream arguments, global::System.IO.Stream response)
        {
            var argumentsReader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(arguments);
            var ___record = argumentsReader.Read<PRIRONOR.DaVinci.Devices.AlibiMemory.Generated.AlibiRecordResult>();
            var ___error = argumentsReader.ReadEnum<AlibiError>();
            target.OnNextAlibiRecord(___record, ___error);
        }
        // AlibiMemoryCallback::OnAlibiMemoryFormatted
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        void OnAlibiMemoryFormatted(IAlibiMemoryCallbackServer target, PRIRONOR.Spectra.MtRpc.IRpcRequestHeader header, global::System.IO.Stream arguments, global::System.IO.Stream response)
        {
            var argumentsReader = new PRIRONOR.Spectra.MtRpc.Serializer.SerializerReader(arguments);
            var ___error = argumentsReader.ReadEnum<AlibiError>();
            target.OnAlibiMemoryFormatted(___error);
        }
    }
}
#pragma warning restore 108
