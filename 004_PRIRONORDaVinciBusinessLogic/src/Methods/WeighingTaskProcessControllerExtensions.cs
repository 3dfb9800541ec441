/*
 * Extension methods that read an IWeighingTaskProcessController's ProcessState.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
	public static class WeighingTaskProcessControllerExtensions
	{
		private static readonly WeighingTaskProcessState[] IdleStates = 
		{
			WeighingTaskProcessState.NotAvailable,
			WeighingTaskProcessState.StartPending
		};

		/// <summary>
		/// Any state other than NotAvailable and StartPending counts as executing, so a Paused
		/// controller returns true here and also from IsPaused.
		/// </summary>
		public static bool IsExecuting(this IWeighingTaskProcessController weighingTaskProcessController)
		{
			return !IdleStates.Contains(weighingTaskProcessController.ProcessState);
		}

		public static bool IsPaused(this IWeighingTaskProcessController weighingTaskProcessController)
		{
			return weighingTaskProcessController.ProcessState == WeighingTaskProcessState.Paused;
		}
	}
}
