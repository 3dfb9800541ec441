using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.RoutineTest
{
	/// <summary>The routine test service.</summary>
	[MultilineDescription("The routine test service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IRoutineTestService
	{
		/// <summary>Gets a list of the configured routine tests.</summary>
		/// <param name="getListOfRoutineTestsRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "GetListOfRoutineTests", ReplyAction = "")]
		[MultilineDescription("Gets a list of the configured routine tests.")]
		GetListOfRoutineTestsResponse GetListOfRoutineTests(GetListOfRoutineTestsRequest getListOfRoutineTestsRequest);

		/// <summary>Starts the specified routine test.</summary>
		/// <param name="startRoutineTestAsyncRequest">The request.</param>
		/// <returns>The Response.</returns>
		[OperationContract(Action = "StartRoutineTestAsync", ReplyAction = "")]
		[MultilineDescription("Starts the specified routine test.")]
		StartRoutineTestAsyncResponse StartRoutineTestAsync(StartRoutineTestAsyncRequest startRoutineTestAsyncRequest);

		/// <summary>Starts a sensitivity test with one test point and a built-in weight.</summary>
		/// <param name="startTestWithBuiltInWeightAsyncRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "StartTestWithBuiltInWeightAsync", ReplyAction = "")]
		[MultilineDescription("Starts a sensitivity test with one test point and a built-in weight.")]
		StartTestWithBuiltInWeightAsyncResponse StartTestWithBuiltInWeightAsync(StartTestWithBuiltInWeightAsyncRequest startTestWithBuiltInWeightAsyncRequest);
	}
}
