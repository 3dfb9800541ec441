/*
 * Runs static detection on the reserved static detection service with a fixed threshold and
 * exposes the resulting DetectionStatus as the step result. Execute stores the callback and starts
 * detection. If StartDetection throws, the exception is kept and the step reports ExecutionFailed.
 * Otherwise the service calls HandleStaticDetectionFinished, which stores the status unless the
 * step was canceled and reports ExecutionFinished or ExecutionCanceled. All mutable fields are
 * read and written under _lock.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness.StaticChargeAvoidanceProcess.Steps
{
	public class DeterminingStaticDetectionStateStep :
		IStep<StaticChargeAvoidanceAbortReason>, IStepResult<DetectionStatus>
	{
		private readonly IReservationProvider<IStaticDetectionService> _staticDetectionServiceReservationProvider;

		private readonly Weight _staticDetectionThreshold;

		private Action<ProcessOutcome> _onExecutionFinished;

		private bool _stepCanceled;

		/// <summary>
		/// Keeps its default value until a detection finishes without a cancel, and keeps it after
		/// a canceled run.
		/// </summary>
		private DetectionStatus _detectionStatus;

		/// <summary>
		/// Set only when StartDetection throws synchronously. It stays null on every other path.
		/// </summary>
		private Exception _exception;

		// Used to synchronize access to _stepCanceled and _onExecutionFinished.
		private readonly object _lock = new object();

		public DeterminingStaticDetectionStateStep(
			IReservationProvider<IStaticDetectionService> staticDetectionServiceReservationProvider,
			Weight staticDetectionThreshold)
		{
			_staticDetectionServiceReservationProvider =
				ParameterHelper.ThrowIfNull(staticDetectionServiceReservationProvider, "staticDetectionServiceReservationProvider");

			_staticDetectionThreshold =
				ParameterHelper.ThrowIfNull(staticDetectionThreshold, "staticDetectionThreshold");
		}

		public StaticChargeAvoidanceAbortReason? AbortReason
		{
			get { return null; }
		}

		public Exception Exception
		{
			get
			{
				lock (_lock)
				{
					return _exception;
				}
			}

			private set
			{
				lock (_lock)
				{
					_exception = value;
				}
			}
		}

		public void Cancel()
		{
			lock (_lock)
			{
				_stepCanceled = true;
			}

			// The reservation is read only at the moment of cancelling.
			_staticDetectionServiceReservationProvider.Reservation.CancelDetection();
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
			Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
		public void Execute(Action<ProcessOutcome> onExecutionFinished)
		{
			lock (_lock)
			{
				_onExecutionFinished = onExecutionFinished;
			}

			try
			{
				// Only exceptions thrown synchronously by this call are caught. Completion is
				// reported later through HandleStaticDetectionFinished.
				_staticDetectionServiceReservationProvider.Reservation.StartDetection(
					_staticDetectionThreshold, HandleStaticDetectionFinished);
			}
			catch (Exception ex)
			{
				Exception = ex;
				CallOnExecutionFinishedAction(ProcessOutcome.ExecutionFailed);
			}
		}

		public DetectionStatus Result
		{
			get
			{
				lock (_lock)
				{
					return _detectionStatus;
				}
			}
		}

		public object GetResult(Type resultType)
		{
			// The comparison is exact type equality, so any other requested type, including a base
			// type, yields null.
			if (resultType != typeof(DetectionStatus))
			{
				return null;
			}

			return Result;
		}

		private void HandleStaticDetectionFinished(DetectionStatus detectionStatus, Weight weighingError)
		{
			bool stepCanceled;
			lock (_lock)
			{
				stepCanceled = _stepCanceled;
				// The status is written in the same lock block as the cancel check, so a canceled
				// step never exposes a late detection result.
				if (!stepCanceled)
				{
					_detectionStatus = detectionStatus;
				}
			}

			// This path never reports Aborted. A completed detection counts as finished whatever
			// status it returns.
			var stepProcessOutcome = stepCanceled ?
				ProcessOutcome.ExecutionCanceled : ProcessOutcome.ExecutionFinished;

			CallOnExecutionFinishedAction(stepProcessOutcome);
		}

		private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
		{
			Action<ProcessOutcome> onExecutionFinished;
			lock (_lock)
			{
				// Taking and clearing the callback under the lock makes sure it runs at most once,
				// even if the failure path and a completion both reach this method.
				onExecutionFinished = _onExecutionFinished;
				_onExecutionFinished = null;
			}

			if (onExecutionFinished != null)
			{
				onExecutionFinished(processOutcome);
			}
		}
	}
}
