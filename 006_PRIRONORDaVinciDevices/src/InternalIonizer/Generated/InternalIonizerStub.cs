using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

namespace PRIRONOR.DaVinci.Devices.InternalIonizer.Generated
{
    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class InternalIonizerStub : StubBase<IInternalIonizerServer>, IInternalIonizerStub
    {
        #region fields
        public const int InternalIonizerMtu = 16;
        public const short InternalIonizerInterfaceId = 35;
        public const byte InternalIonizerInterfaceVersion = 0;

        private const byte SwitchOnProcedureIndex = 0;
        private const byte SwitchOffProcedureIndex = 1;
        private const byte IsAvailableProcedureIndex = 2;
        private const byte GetCurrentStatusProcedureIndex = 3;
        #endregion

        #region construction / destruction
        public InternalIonizerStub(IInternalIonizerServer target)
            : base(InternalIonizerInterfaceId, InternalIonizerInterfaceVersion, target)
        {
        }

        public InternalIonizerStub(IInternalIonizerServer target, IRpcDispatcher dispatcher)
            : base(InternalIonizerInterfaceId, InternalIonizerInterfaceVersion, target, dispatcher)
        {
        }

        public InternalIonizerStub()
            : base(InternalIonizerInterfaceId, InternalIonizerInterfaceVersion)
        {
        }
        #endregion

        #region properties
        public sealed override IEnumerable<RequestHandlerDefinition<IInternalIonizerServer>> RequestHandlerDefinitions
        {
            get
            {
                return new[]
                {
					new RequestHandlerDefinition<IInternalIonizerServer>(SwitchOnProcedureIndex, true, InternalIonizerMtu, SwitchOn),
                    new RequestHandlerDefinition<IInternalIonizerServer>(SwitchOffProcedureIndex, true, 11, SwitchOff),
                    new RequestHandlerDefinition<IInternalIonizerServer>(IsAvailableProcedureIndex, true, 13, IsAvailable),
                    new RequestHandlerDefinition<IInternalIonizerServer>(GetCurrentStatusProcedureIndex, true, 14, GetCurrentStatus)
                };
            }
        }
        #endregion
        
        #region methods
        private void SwitchOn(IInternalIonizerServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            // create serializer
            SerializerReader deserializer = new SerializerReader(arguments);

            // deserialize call
            UInt32 maximumDuration = deserializer.ReadUInt32();

            // call target implementation
            target.SwitchOn(maximumDuration);
        }

        private void SwitchOff(IInternalIonizerServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {

            target.SwitchOff();
        }

        private void IsAvailable(IInternalIonizerServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {

            // call target implementation
            bool isAvailable__return = target.IsAvailable();

            // create serializer
            SerializerWriter serializer = new SerializerWriter(response);
            // serialize return value
            serializer.Write(isAvailable__return);
        }

        private void GetCurrentStatus(IInternalIonizerServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {

            // call target implementation
            InternalIonizerStatus status__return = target.GetCurrentStatus();

            // create serializer
            SerializerWriter serializer = new SerializerWriter(response);
            // serialize return value
            serializer.Write((Enum)status__return);
        }

        #endregion
    }
}
