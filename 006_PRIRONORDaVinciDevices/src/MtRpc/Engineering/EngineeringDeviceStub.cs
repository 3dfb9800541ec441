namespace PRIRONOR.DaVinci.Devices.MtRpc.Engineering
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.IO;
    using global::System.Linq;
    using global::System.Text;
	using global::System.CodeDom.Compiler;
	using global::System.Diagnostics.CodeAnalysis;
	using global::System.Runtime.CompilerServices;
	using global::System.Runtime.InteropServices;

    using global::PRIRONOR.Spectra.MtRpc;
    using global::PRIRONOR.Spectra.MtRpc.Serializer;

    [GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public class EngineeringDeviceStub : StubBase<IEngineeringDeviceServer>, IEngineeringDeviceStub
    {
        #region Constructors

        public EngineeringDeviceStub(IEngineeringDeviceServer target)
            : base(EngineeringDeviceInterfaceId, EngineeringDeviceInterfaceVersion, target)
        { }

        public EngineeringDeviceStub(IEngineeringDeviceServer target, IRpcDispatcher dispatcher)
            : base(EngineeringDeviceInterfaceId, EngineeringDeviceInterfaceVersion, target, dispatcher)
        { }

        public EngineeringDeviceStub()
            : base(EngineeringDeviceInterfaceId, EngineeringDeviceInterfaceVersion)
        { }

        #endregion Constructors

        #region Public Constants
        
        public const int EngineeringDeviceMtu = 16;

        public const short EngineeringDeviceInterfaceId = 2011;
        public const byte EngineeringDeviceInterfaceVersion = 0;

        #endregion Public Constants

        #region Private Constants

        private const byte GetAvailableRestartModesProcedureIndex = 0;
        private const byte RestartProcedureIndex = 1;

        #endregion Private Constants

        #region Public Properties

        public override sealed IEnumerable<RequestHandlerDefinition<IEngineeringDeviceServer>> RequestHandlerDefinitions
        {
            get
            {
                return (new[]
                {
                    new RequestHandlerDefinition<IEngineeringDeviceServer>(
                        GetAvailableRestartModesProcedureIndex, 
                        true, 
                        EngineeringDeviceMtu,
                        GetAvailableRestartModes
                    ),
					new RequestHandlerDefinition<IEngineeringDeviceServer>(
						RestartProcedureIndex, 
                        true, 
                        EngineeringDeviceMtu,
						Restart
					),
                });
            }
        }

        #endregion Public Properties
        #region Private Methods

        private void GetAvailableRestartModes(IEngineeringDeviceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
            uint result = target.GetAvailableRestartModes();
			var serializer = new SerializerWriter(response);
			serializer.Write(result);
        }

        private void Restart(IEngineeringDeviceServer target, IRpcRequestHeader header, Stream arguments, Stream response)
        {
			var deserializer = new SerializerReader(arguments);
			uint mode = deserializer.ReadUInt32();

			target.Restart(mode);
        }
        #endregion
    }
}
