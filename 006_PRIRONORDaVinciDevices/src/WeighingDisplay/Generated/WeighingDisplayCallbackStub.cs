using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;
using System.Collections.Generic;
using System.IO;

namespace PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated
{
    [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
    public class WeighingDisplayCallbackStub : StubBase<IWeighingDisplayCallbackServer>, IWeighingDisplayCallbackStub
    {
        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const int WeighingDisplayCallbackMtu = 13;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const short WeighingDisplayCallbackInterfaceId = 22;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public const byte WeighingDisplayCallbackInterfaceVersion = 0;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private const byte OnButtonProcedureIndex = 0;

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayCallbackStub( IWeighingDisplayCallbackServer target )
            : base( WeighingDisplayCallbackInterfaceId, WeighingDisplayCallbackInterfaceVersion, target )
        {
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayCallbackStub( IWeighingDisplayCallbackServer target, IRpcDispatcher dispatcher )
            : base( WeighingDisplayCallbackInterfaceId, WeighingDisplayCallbackInterfaceVersion, target, dispatcher )
        {
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public WeighingDisplayCallbackStub()
            : base( WeighingDisplayCallbackInterfaceId, WeighingDisplayCallbackInterfaceVersion )
        {
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        public sealed override IEnumerable<RequestHandlerDefinition<IWeighingDisplayCallbackServer>> RequestHandlerDefinitions
        {
            get
            {
                return new []
                {
                   new RequestHandlerDefinition<IWeighingDisplayCallbackServer>( OnButtonProcedureIndex, false, WeighingDisplayCallbackMtu, OnButton ),
                };
            }
        }

        [GeneratedCodeAttribute( "MT.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4" )]
        private void OnButton( IWeighingDisplayCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response )
        {
            var reader = new SerializerReader( arguments );
            var buttonIndex = reader.ReadUInt8();
            target.OnButton( buttonIndex );
        }
    }
}
