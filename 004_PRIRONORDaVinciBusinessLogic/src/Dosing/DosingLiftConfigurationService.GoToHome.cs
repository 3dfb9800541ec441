using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing
{
	public partial class DosingLiftConfigurationService
	{
		/// <summary>
		/// Moves the dosing lift to its home position with a cancelable go-to-home process. Like every
		/// move, it first cancels the running movement; a later CancelMovement cancels the process.
		/// </summary>
		public void GoToHomePosition(AsyncCallback<GoToHomePositionResult> onMoveFinished)
		{
			onMoveFinished.ThrowIfNull("onMoveFinished");
			CancelMovement(asyncResult => asyncResult.HandleWithNotCompleted(
				completedResult =>
				{
					var process = _moveHomeProcessFactory.CreateCancelableProcess();
					lock (_lock)
					{
						_cancelMoveHomeAction = process.Cancel;
					}

					process.Execute(outcome => OnGoToHomeFinished(process, outcome, onMoveFinished));
				},
				cancelNotCompletedResult => cancelNotCompletedResult.NotifyInheritNotCompleted(onMoveFinished, exception => exception)));
		}
	}
}
