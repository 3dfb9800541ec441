using PRIRONOR.DaVinci.Tools.MultilineDescription;
using PRIRONOR.Spectra.WebService;

namespace PRIRONOR.DaVinci.WebServiceContracts.DosingAutomation
{
	/// <summary>The dosing automation service.</summary>
	[MultilineDescription("The dosing automation service.")]
	[ServiceContract(Namespace = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03")]
	[XmlSerializerFormat(SupportFaults = true)]
	public interface IDosingAutomationService
	{
		/// <summary>Reads the dosing head information.</summary>
		/// <param name="readDosingHeadRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "ReadDosingHead", ReplyAction = "")]
		[MultilineDescription("Reads the dosing head information.")]
		ReadDosingHeadResponse ReadDosingHead(ReadDosingHeadRequest readDosingHeadRequest);

		/// <summary>Writes the dosing head information.</summary>
		/// <param name="writeDosingHeadRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "WriteDosingHead", ReplyAction = "")]
		[MultilineDescription("Writes the dosing head information.")]
		WriteDosingHeadResponse WriteDosingHead(WriteDosingHeadRequest writeDosingHeadRequest);

		/// <summary>Starts the specified dosing job list execution.</summary>
		/// <param name="executeDosingJobListAsyncRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "StartExecuteDosingJobListAsync", ReplyAction = "")]
		[MultilineDescription("Starts the specified dosing job list execution.")]
		StartExecuteDosingJobListAsyncResponse StartExecuteDosingJobListAsync(StartExecuteDosingJobListAsyncRequest executeDosingJobListAsyncRequest);

		/// <summary>Confirms the execution of a dosing job action.</summary>
		/// <param name="confirmDosingJobActionRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "ConfirmDosingJobAction", ReplyAction = "")]
		[MultilineDescription("Confirms the execution of a dosing job action.")]
		ConfirmDosingJobActionResponse ConfirmDosingJobAction(ConfirmDosingJobActionRequest confirmDosingJobActionRequest);

		/// <summary>Cancels the current dosing job list execution.</summary>
		/// <param name="cancelCurrentDosingJobListAsyncRequest">The request.</param>
		/// <returns>The response.</returns>
		[OperationContract(Action = "CancelCurrentDosingJobListAsync", ReplyAction = "")]
		[MultilineDescription("Cancels the current dosing job list execution.")]
		CancelCurrentDosingJobListAsyncResponse CancelCurrentDosingJobListAsync(CancelCurrentDosingJobListAsyncRequest cancelCurrentDosingJobListAsyncRequest);
	}
}
