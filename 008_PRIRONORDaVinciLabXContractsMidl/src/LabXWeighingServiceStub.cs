namespace PRIRONOR.DaVinci.LabXContracts.Midl {

using System.Collections.Generic;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Serializer;

[System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
public class LabXWeighingServiceStub : StubBase<ILabXWeighingServiceServer>, ILabXWeighingServiceStub {
		/// <summary>
		/// The highest valid message ID in the LabXWeighingService interface.
		/// </summary>
		public const int LabXWeighingServiceMtu = 281204835;
		/// <summary>
		/// The numerical ID of the LabXWeighingService interface.
		/// </summary>
		public const short LabXWeighingServiceInterfaceId = 5;
		/// <summary>
		/// The version of the LabXWeighingService interface.
		/// </summary>
		public const byte LabXWeighingServiceInterfaceVersion = 0;
		private const byte GetWeightMeasurementProcedureIndex = 0;
		private const byte DetectWeightProcedureIndex = 1;
		private const byte DoZeroProcedureIndex = 2;
		private const byte DoTareProcedureIndex = 3;
		private const byte SetTareProcedureIndex = 4;
		private const byte GetTareProcedureIndex = 5;
		private const byte PerformTestProcedureIndex = 6;
		private const byte SetTestWeightsProcedureIndex = 7;
		private const byte SetTestWeightProcedureIndex = 8;
		private const byte GetFilteredDynamicWeightProcedureIndex = 9;
		private const byte GetTimedDynamicWeightProcedureIndex = 10;
		private const byte PerformAdjustmentProcedureIndex = 11;
		private const byte StartIntervalWeighingProcedureIndex = 12;

		public LabXWeighingServiceStub(ILabXWeighingServiceServer target)
			: base(LabXWeighingServiceInterfaceId, LabXWeighingServiceInterfaceVersion, target) {
		}

		public LabXWeighingServiceStub(ILabXWeighingServiceServer target, IRpcDispatcher dispatcher)
			: base(LabXWeighingServiceInterfaceId, LabXWeighingServiceInterfaceVersion, target, dispatcher) {
		}

		public LabXWeighingServiceStub()
			: base(LabXWeighingServiceInterfaceId, LabXWeighingServiceInterfaceVersion) {
		}

		public sealed override IEnumerable<RequestHandlerDefinition<ILabXWeighingServiceServer>> RequestHandlerDefinitions {
			get {
				return new RequestHandlerDefinition<ILabXWeighingServiceServer>[] {
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(GetWeightMeasurementProcedureIndex, true, 15, GetWeightMeasurement),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(DetectWeightProcedureIndex, true, 44, DetectWeight),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(DoZeroProcedureIndex, true, 15, DoZero),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(DoTareProcedureIndex, true, 15, DoTare),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(SetTareProcedureIndex, true, 39, SetTare),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(GetTareProcedureIndex, true, 110, GetTare),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(PerformTestProcedureIndex, true, 13640, PerformTest),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(SetTestWeightsProcedureIndex, true, 281204835, SetTestWeights),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(SetTestWeightProcedureIndex, true, 1102778, SetTestWeight),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(GetFilteredDynamicWeightProcedureIndex, true, 18, GetFilteredDynamicWeight),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(GetTimedDynamicWeightProcedureIndex, true, 18, GetTimedDynamicWeight),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(PerformAdjustmentProcedureIndex, true, 1084, PerformAdjustment),
					new RequestHandlerDefinition<ILabXWeighingServiceServer>(StartIntervalWeighingProcedureIndex, true, 90, StartIntervalWeighing),
				};
			}
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void GetWeightMeasurement(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<GetWeightMeasurementRequest>();
			target.GetWeightMeasurement(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void DetectWeight(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<DetectWeightRequest>();
			target.DetectWeight(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void DoZero(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<DoZeroRequest>();
			target.DoZero(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void DoTare(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<DoTareRequest>();
			target.DoTare(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void SetTare(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<SetTareRequest>();
			target.SetTare(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void GetTare(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments' (void). Just call API method.
			var apiResponse = target.GetTare();

			// Encode server response into 'response' stream.
			SerializerWriter writer = new SerializerWriter(response);
			writer.Write(apiResponse);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void PerformTest(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<PerformTestRequest>();
			target.PerformTest(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void SetTestWeights(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<SetTestWeightsRequest>();
			target.SetTestWeights(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void SetTestWeight(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<SetTestWeightRequest>();
			target.SetTestWeight(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void GetFilteredDynamicWeight(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<GetFilteredDynamicWeightRequest>();
			target.GetFilteredDynamicWeight(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void GetTimedDynamicWeight(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<GetTimedDynamicWeightRequest>();
			target.GetTimedDynamicWeight(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void PerformAdjustment(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<PerformAdjustmentRequest>();
			target.PerformAdjustment(request);
		}

		/// <summary>
		/// A procedure. Very informative.
		/// </summary>
		/// <param name='header'>
		/// Header.
		/// </param>
		/// <param name='arguments'>
		/// Arguments.
		/// </param>
		/// <param name='response'>
		/// Response.
		/// </param>
		private void StartIntervalWeighing(ILabXWeighingServiceServer target, IRpcRequestHeader header, System.IO.Stream arguments, System.IO.Stream response) {
			// Client request is encoded in 'arguments'. Interpret it and
			// call API method.
			SerializerReader reader = new SerializerReader(arguments);
			var request = reader.Read<StartIntervalWeighingRequest>();
			target.StartIntervalWeighing(request);
		}

		}
		}// end of namespace
