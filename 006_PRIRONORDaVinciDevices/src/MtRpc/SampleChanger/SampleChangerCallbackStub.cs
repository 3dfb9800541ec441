namespace PRIRONOR.DaVinci.Devices.MtRpc.SampleChanger
{
	using System.CodeDom.Compiler;
	using System.Collections.Generic;
	using System.IO;
	using PRIRONOR.Spectra.MtRpc;
	using PRIRONOR.Spectra.MtRpc.Serializer;

	/// <summary>
	/// Remote procedure call for the SampleChanger
	/// </summary>
	[GeneratedCode("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
	public class SampleChangerCallbackStub : StubBase<ISampleChangerCallbackServer>, ISampleChangerCallbackStub
	{
		/// <summary>
		/// The max transmission unit (MTU) is the largest possible response payload size in Bytes.
		/// </summary>
		public const int SampleChangerCallbackMtu = 14; // Bytes

		/// <summary>
		/// The interface id of the call.
		/// </summary>
		public const short SampleChangerCallbackInterfaceId = 0x56;

		/// <summary>
		/// The interface version of the call.
		/// </summary>
		public const byte SampleChangerCallbackInterfaceVersion = 0x00;

		private const byte OnMoveResultProcedureIndex = 0x00;

		private const byte OnInitResultProcedureIndex = 0x01;

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleChangerCallbackStub" /> class.
		/// </summary>
		/// <param name="target">The targeted server.</param>
		public SampleChangerCallbackStub(ISampleChangerCallbackServer target)
			: base(SampleChangerCallbackInterfaceId, SampleChangerCallbackInterfaceVersion, target)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleChangerCallbackStub" /> class.
		/// </summary>
		/// <param name="target">The targeted server.</param>
		/// <param name="dispatcher">The dispatcher.</param>
		public SampleChangerCallbackStub(ISampleChangerCallbackServer target, IRpcDispatcher dispatcher)
			: base(SampleChangerCallbackInterfaceId, SampleChangerCallbackInterfaceVersion, target, dispatcher)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleChangerCallbackStub" /> class.
		/// </summary>
		public SampleChangerCallbackStub()
			: base(SampleChangerCallbackInterfaceId, SampleChangerCallbackInterfaceVersion)
		{
		}

		/// <summary>
		/// Request handler definitions
		/// </summary>
		public sealed override IEnumerable<RequestHandlerDefinition<ISampleChangerCallbackServer>> RequestHandlerDefinitions
		{
			get
			{
				return new[]
				{
					new RequestHandlerDefinition<ISampleChangerCallbackServer>(OnMoveResultProcedureIndex, false, SampleChangerCallbackMtu, OnMoveResult),
					new RequestHandlerDefinition<ISampleChangerCallbackServer>(OnInitResultProcedureIndex, false, SampleChangerCallbackMtu, OnInitResult)
				};
			}
		}

		private void OnMoveResult(ISampleChangerCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
		{
			var reader = new SerializerReader(arguments);
			var moveResult = reader.ReadEnum<MoveResult>();
			target.OnMoveResult(moveResult);
		}

		private void OnInitResult(ISampleChangerCallbackServer target, IRpcRequestHeader header, Stream arguments, Stream response)
		{
			var reader = new SerializerReader(arguments);
			var initResult = reader.ReadEnum<InitResult>();
			target.OnInitResult(initResult);
		}
	}
}
