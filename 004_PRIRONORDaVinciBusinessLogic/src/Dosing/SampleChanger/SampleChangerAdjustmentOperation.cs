/*
 * Runs a manual sample changer adjustment as an operation. Start first suspends weighing task
 * execution, then asks the adjustment service to start the adjustment and reports true or false
 * through the start callback. Cancel and TerminateSampleChangerAdjustment both lead into one
 * termination path. That path raises OnFinishAdjustment, asks the service to terminate, and, when
 * the operation is to be finished, resumes task execution and raises Finished. The suspend id,
 * read and written under ServiceLock, records whether execution is suspended. A flag records
 * whether termination was already requested, so later requests skip the service call.
 */
using System;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Devices.RfidDataAdapter;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
	/// <summary>
	/// Starts the manual sample changer adjustment process.
	/// </summary>
	public class SampleChangerAdjustmentOperation : ISampleChangerAdjustmentOperation
	{
		#region Fields

		private static readonly ILog Logger = LogManager.GetLogger(typeof(SampleChangerAdjustmentOperation));

		private readonly ISampleChangerAdjustmentService _adjustmentService;
		private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
		/// <summary>
		/// Id returned by TrySuspendExecution; Guid.Empty means this operation holds no suspension.
		/// </summary>
		private Guid _suspendId;
		/// <summary>
		/// Set once termination is requested, so later Cancel or terminate calls only report
		/// success and, when finishing, resume and raise Finished.
		/// </summary>
		private bool _isTerminateSampleChangerAdjustmentCalled;

		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleChangerAdjustmentOperation" /> class.
		/// </summary>
		/// <param name="adjustmentService">Service for adjustment of the sample changer.</param>
		/// <param name="weighingTaskApplicationFacade">The weighing task application facade.</param>
		public SampleChangerAdjustmentOperation(ISampleChangerAdjustmentService adjustmentService, IWeighingTaskApplicationFacade weighingTaskApplicationFacade)
		{
			_adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
			_weighingTaskApplicationFacade = weighingTaskApplicationFacade.ThrowIfNull("weighingTaskApplicationFacade");
		}

		#region IOperation Members

		/// <summary>
		/// Raised when the operation execution is ended.
		/// </summary>
		public event EventHandler<EventArgs> Finished;

		/// <summary>
		/// Starts the operation.
		/// </summary>
		/// <param name="startCallback">The callback delegate to send the asynchronous result.</param>
		public void Start(OperationStartCallback startCallback)
		{
			Logger.Debug("Start operation.");
			startCallback.ThrowIfNull("startCallback");

			// If weighing tasks cannot be suspended, the operation ends at once: Finished is
			// raised before the callback reports false.
			if (!SuspendTaskExecution())
			{
				OnFinished();
				startCallback(false);
				return;
			}

			// Reset on each start so that a restarted operation can terminate the adjustment
			// again.
			_isTerminateSampleChangerAdjustmentCalled = false;
			_adjustmentService.StartSampleChangerAdjustment(
				startFinishedResult => startFinishedResult.HandleWithNotCompleted(
					completed =>
					{
						startCallback(true);
					},
					notCompleted =>
					{
						try
						{
							notCompleted.RethrowException();
						}
						catch (SpectraException)
						{
							// A canceled start is an expected outcome and is not logged as a
							// warning.
							if (!(notCompleted.Exception is SpectraOperationCanceledException))
							{
								Logger.Warn("Start() Could not start sample changer adjustment.", notCompleted.Exception);
							}

							// Undoes the suspension before raising Finished and reporting false,
							// so a failed start leaves task execution running.
							ResumeTaskExecution();
							OnFinished();
							startCallback(false);
						}
					}));
		}

		/// <summary>
		/// Performs the request of cancel.
		/// </summary>
		/// <param name="cancelCallback">The cancel callback.</param>
		/// <param name="forceCancel">If true, the task won't be canceled if the executed task can't be canceled.</param>
		public void Cancel(OperationCancelCallback cancelCallback, bool forceCancel)
		{
			Logger.Debug("Cancel operation.");

			// If no suspension is held, Start never got past suspending, so there is nothing to
			// undo and cancel reports success.
			var suspended = ServiceLock.Instance.DoSafe(() => _suspendId != Guid.Empty);
			if (!suspended)
			{
				OnFinished();
				if (cancelCallback != null)
				{
					cancelCallback(true, true);
				}
				return;
			}

			var currentCallId = _adjustmentService.CurrentCallId;
			// While a service call is running, only a forced cancel goes on; it cancels that call
			// first and terminates once the cancel has finished.
			if (currentCallId != AdjustSampleChangerCallId.None)
			{
				if (forceCancel)
				{
					CancelCallAndTerminateSampleChangerAdjustment(currentCallId, cancelCallback);
					return;
				}
			}

			// A non-forced cancel during a running call is refused with (false, false) and the
			// operation keeps running.
			if (currentCallId != AdjustSampleChangerCallId.None)
			{
				if (cancelCallback != null)
				{
					cancelCallback(false, false);
				}
				return;
			}
			
			// No call is running, so the adjustment is terminated and the operation finished.
			TerminateSampleChangerAdjustmentIfNotYetPerformed(cancelCallback, true);
		}

		private void CancelCallAndTerminateSampleChangerAdjustment(AdjustSampleChangerCallId callId, OperationCancelCallback cancelCallback)
		{
			_adjustmentService.CancelCall(
				callId,
				() => TerminateSampleChangerAdjustmentIfNotYetPerformed(cancelCallback, true));
		}

		/// <summary>
		/// Terminates the sample changer adjustment.
		/// </summary>
		public void TerminateSampleChangerAdjustment(OperationCancelCallback callback)
		{
			TerminateSampleChangerAdjustmentIfNotYetPerformed(callback, false);
		}

		/// <summary>
		/// finishOperation true (from Cancel) also resumes task execution and raises Finished;
		/// false (from TerminateSampleChangerAdjustment) ends only the adjustment and keeps the
		/// suspension.
		/// </summary>
		private void TerminateSampleChangerAdjustmentIfNotYetPerformed(OperationCancelCallback cancelCallback, bool finishOperation)
		{
			if (_isTerminateSampleChangerAdjustmentCalled)
			{
				if (finishOperation)
				{
					ResumeTaskExecution();
					OnFinished();
				}
				if (cancelCallback != null)
				{
					cancelCallback(true, true);
				}
				return;
			}

			_isTerminateSampleChangerAdjustmentCalled = true;
			// OnFinishAdjustment is raised before the service terminate call is made.
			RaiseOnFinishAdjustment();

			_adjustmentService.TerminateSampleChangerAdjustment(
				terminateFinishedResult => terminateFinishedResult.HandleWithNotCompleted(
					completed =>
					{
						if (finishOperation)
						{
							ResumeTaskExecution();
							OnFinished();
						}

						if (cancelCallback != null)
						{
							cancelCallback(true, true);
						}
					},
					notCompleted =>
					{
						try
						{
							notCompleted.RethrowException();
						}
						catch (SpectraException)
						{
							if (!(notCompleted.Exception is SpectraOperationCanceledException))
							{
								Logger.Warn("TerminateSampleChangerAdjustment() Could not terminate sample changer adjustment.", notCompleted.Exception);
							}

							// A failed terminate still finishes the operation when requested, but
							// the callback then reports (false, false).
							if (finishOperation)
							{
								ResumeTaskExecution();
								OnFinished();
							}

							if (cancelCallback != null)
							{
								cancelCallback(false, false);
							}
						}
					}));
		}

		#endregion

		private bool SuspendTaskExecution()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				// The out parameter writes _suspendId inside the same lock that Cancel uses to
				// read it.
				if (!_weighingTaskApplicationFacade.TrySuspendExecution(out _suspendId))
				{
					Logger.Warn("Could not suspend task execution.");
					return false;
				}
				return true;
			}
		}

		private void ResumeTaskExecution()
		{
			using (new LockScope(ServiceLock.Instance))
			{
				if (_suspendId != Guid.Empty)
				{
					_weighingTaskApplicationFacade.ResumeExecution(_suspendId);
					// Cleared after resuming, so a later call to this method does not resume the
					// same suspension twice.
					_suspendId = Guid.Empty;
				}
			}
		}

		/// <summary>
		/// Raises the event OnFinishAdjustment.
		/// </summary>
		public event EventHandler<EventArgs> OnFinishAdjustment;

		private void RaiseOnFinishAdjustment()
		{
			var eventHandler = OnFinishAdjustment;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}

		private void OnFinished()
		{
			var eventHandler = Finished;
			if (eventHandler != null)
			{
				eventHandler(this, EventArgs.Empty);
			}
		}
	}
}
