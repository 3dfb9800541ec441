/*
 * Runs a zero on the weighing service as one step of an environment-aware weighing job and pairs
 * the resulting adjustment state with the current static detection result. The base class starts
 * the operation and passes a completion callback. OnZeroFinished stores the combined state under
 * LockObject and marks success. NotifySuccess then reads that state back and reports it. If
 * starting the zero fails, the job is aborted but completion is still signalled.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.ResourceManagement;

namespace PRIRONOR.DaVinci.BusinessLogic.EnvironmentAwareness
{
	internal class EnvironmentAwareZeroJob : EnvironmentAwareWeighingJob
	{
		private readonly IWeighingService _weighingService;
		private readonly IWeighingProcessProgress<EnvironmentAwareAdjustmentState> _zeroProcessProgress;
		private EnvironmentAwareAdjustmentState _environmentAwareAdjustmentState;

		/// <summary>
		/// The same progress object is wrapped by an adapter for the base class and also kept
		/// directly for reporting the final result.
		/// </summary>
		public EnvironmentAwareZeroJob(Initiator initiator, IWeighingService weighingService, IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager, bool isStaticDetectionEnabled, IWeighingProcessProgress<EnvironmentAwareAdjustmentState> zeroProcessProgress)
			: base(initiator, staticDetectionServiceResourceManager, isStaticDetectionEnabled, EnvironmentAwareWeighingProcessProgressAdapter.Create(zeroProcessProgress))
		{
			_weighingService = weighingService.ThrowIfNull("weighingService");
			_zeroProcessProgress = zeroProcessProgress.ThrowIfNull("zeroProcessProgress");
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "All exceptions are handed over to process initiator, who is responsible of handling it.")]
		protected override void StartSpecificWeighingOperation(Action onWeighingExecuted)
		{
			try
			{
				_weighingService.StartZero(adjustmentState => OnZeroFinished(adjustmentState, onWeighingExecuted), Initiator);
			}
			catch (Exception exception)
			{
				AbortJobWithException(exception);
				// Called even on failure so the base class is not left waiting for completion.
				onWeighingExecuted();
			}
		}

		private void OnZeroFinished(AdjustmentState adjustmentState, Action onWeighingExecuted)
		{
			// An aborted job stores no result but still signals completion below.
			if (!IsJobAborted)
			{
				lock (LockObject)
				{
					// Written under the same lock that NotifySuccess uses to read it.
					_environmentAwareAdjustmentState = new EnvironmentAwareAdjustmentState(adjustmentState, GetCurrentStaticDetectionResult());
				}

				SetSuccessfulOutcome();
			}

			onWeighingExecuted();
		}

		protected override void CancelSpecificWeighingOperation()
		{
			_weighingService.Clear();
		}

		protected override void NotifySuccess()
		{
			EnvironmentAwareAdjustmentState environmentAwareAdjustmentState;

			lock (LockObject)
			{
				// Copied out so that ReportResult runs outside the lock.
				environmentAwareAdjustmentState = _environmentAwareAdjustmentState;
			}

			_zeroProcessProgress.ReportResult(environmentAwareAdjustmentState);
		}
	}
}
