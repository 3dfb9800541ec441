/*
 * Turns the outcome of a tare or zero adjustment into an informational message box for the user.
 * Each handler first asks the weighing task process controller for its state and stays silent
 * unless that state is NotAvailable. It then maps the adjustment state to a translated title and
 * message. It returns quietly for Done, Canceled and unlisted states, and throws for states that
 * do not apply to that kind of adjustment. Results whose initiator is the cover are only logged;
 * for other initiators, Unknown included, the message box call is handed to the GUI worker
 * dispatcher.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

using AdjustmentState = PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState;
using IWorker = PRIRONOR.Spectra.BaseFramework.Threading.IWorker;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Weighing
{
	/// <summary>
	/// Handles the weighing results of the weighing service
	/// </summary>
	public class WeighingResultHandler : IWeighingResultHandler
	{
		/// <summary>
		/// Shared by every instance; used only for the cover and unknown initiator log entries.
		/// </summary>
		private static readonly ILog Logger = LogManager.GetLogger(typeof(WeighingResultHandler));

		/// <summary>
		/// Only its ProcessState is read. Any state other than NotAvailable suppresses both
		/// handlers.
		/// </summary>
		private readonly PRIRONOR.DaVinci.BusinessLogic.Methods.IWeighingTaskProcessController _weighingTaskProcessController;
		private readonly IMessageBoxGuiService _messageBoxGuiService;
		/// <summary>
		/// Built once in the constructor from the injected GUI worker, so every message box request
		/// goes through that worker.
		/// </summary>
		private readonly IWorkerDispatcher _guiWorkerDispatcher;

		/// <summary>
		/// Initializes a new instance of the <see cref="WeighingResultHandler"/> class.
		/// </summary>
		/// <param name="guiWorker">The gui worker.</param>
		/// <param name="messageBoxGuiService">The message box gui service.</param>
		/// <param name="weighingTaskProcessController">The weighing task process controller</param>
		public WeighingResultHandler(IWorker guiWorker, IMessageBoxGuiService messageBoxGuiService, PRIRONOR.DaVinci.BusinessLogic.Methods.IWeighingTaskProcessController weighingTaskProcessController)
		{
			// Each dependency is checked with ThrowIfNull, so a missing dependency fails at
			// construction instead of later inside a handler.
			_guiWorkerDispatcher = new WorkerDispatcher(guiWorker.ThrowIfNull("guiWorker"), () => false);
			_messageBoxGuiService = messageBoxGuiService.ThrowIfNull("messageBoxGuiService");
			_weighingTaskProcessController = weighingTaskProcessController.ThrowIfNull("weighingTaskProcessController");
		}


		/// <summary>
		/// Handles the tare result.
		/// </summary>
		/// <param name="adjustmentState">State of the adjustment.</param>
		/// <param name="initiator">The initiator.</param>
		public void HandleTareResult(AdjustmentState adjustmentState, Initiator initiator)
		{
			// do not show this message box in the calibration dialog
			if (_weighingTaskProcessController.ProcessState != WeighingTaskProcessState.NotAvailable)
			{
				return;
			}

			string title;
			string message;

			// Every case that reaches the code after the switch assigns both title and message.
			// Every other case returns or throws, so the later initiator checks only run for real
			// failures.
			switch (adjustmentState)
			{
				// For example, AbortedOnTimeoutUnstable yields the tare timeout title with the
				// unstable text; the four timeout cases share the title and differ only in the
				// message key.
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutUnstable:
					title = "{GlobalMessageBoxTitleTareTimeout}".Translate();
					message = "{GlobalMessageBoxMessageTareTimeoutUnstable}".Translate();

					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutOverload:
					title = "{GlobalMessageBoxTitleTareTimeout}".Translate();
					message = "{GlobalMessageBoxMessageTareTimeoutOverload}".Translate();

					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutUnderload:
					title = "{GlobalMessageBoxTitleTareTimeout}".Translate();
					message = "{GlobalMessageBoxMessageTareTimeoutUnderload}".Translate();
					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutNegativeGrossWeight:
					title = "{GlobalMessageBoxTitleTareTimeout}".Translate();
					message = "{GlobalMessageBoxMessageTareTimeoutNegativeGrossWeight}".Translate();
					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedAboveZeroRange:
					// Zero range states belong to zeroing. Receiving one here throws to the caller
					// instead of showing a message.
					throw new InvalidOperationException("AbortedAboveZeroRange state is not expected for tare");
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedBelowZeroRange:
					throw new InvalidOperationException("AbortedBelowZeroRange state is not expected for tare");
				// Successful and cancelled tares need no user feedback.
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.Done:              //fall through
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.Canceled:
					return;
				// Any adjustment state not listed above is ignored silently rather than treated as
				// an error.
				default:
					return;
			}

			// Do not show message dialog for COVER initiator because cover is closed
			if (initiator == Initiator.Cover)
			{
				// Logged at debug level so the suppressed error can still be traced.
				Logger.DebugFormat("Not showing tare error message for initiator: {0}", initiator);
				return;
			}

			// An unknown initiator is only a warning; the message box is still shown.
			if (initiator == Initiator.Unknown)
			{
				Logger.Warn("Unknown initiator for tare action");
			}

			if (title != null && message != null)
			{
				// The lambda captures title and message, and the box is shown through the GUI
				// worker dispatcher rather than directly on the calling thread.
				_guiWorkerDispatcher.DispatchToWorker(() =>
													  _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Information, null, new List<Workaction> { Workaction.Close }, message, null));
			}
		}

		/// <summary>
		/// Handles the zero result.
		/// </summary>
		/// <param name="adjustmentState">State of the adjustment.</param>
		/// <param name="initiator">The initiator.</param>
		public void HandleZeroResult(AdjustmentState adjustmentState, Initiator initiator)
		{
			// do not show this message box in the calibration dialog
			if (_weighingTaskProcessController.ProcessState != WeighingTaskProcessState.NotAvailable)
			{
				return;
			}

			string title;
			string message;

			// Same mapping as the tare handler, with these differences: the zero range states show
			// messages here, while a negative gross weight is rejected.
			switch (adjustmentState)
			{
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutUnstable:
					title = "{GlobalMessageBoxTitleZeroTimeout}".Translate();
					message = "{GlobalMessageBoxMessageZeroTimeoutUnstable}".Translate();

					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutOverload:
					title = "{GlobalMessageBoxTitleZeroTimeout}".Translate();
					message = "{GlobalMessageBoxMessageZeroTimeoutOverload}".Translate();

					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutUnderload:
					title = "{GlobalMessageBoxTitleZeroTimeout}".Translate();
					message = "{GlobalMessageBoxMessageZeroTimeoutUnderload}".Translate();
					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedOnTimeoutNegativeGrossWeight:
					// Negative gross weight applies only to tare, so this throws instead of
					// showing a message.
					throw new InvalidOperationException("AbortedNegativeGrossWeight state is not expected for zero");
				// Above and below zero range share the zero timeout title and differ only in the
				// message key.
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedAboveZeroRange:
					title = "{GlobalMessageBoxTitleZeroTimeout}".Translate();
					message = "{GlobalMessageBoxMessageZeroTimeoutAboveZeroRange}".Translate();
					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.AbortedBelowZeroRange:
					title = "{GlobalMessageBoxTitleZeroTimeout}".Translate();
					message = "{GlobalMessageBoxMessageZeroTimeoutBelowZeroRange}".Translate();
					break;
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.Done:
				case PRIRONOR.DaVinci.Devices.MtRpc.Adjustment.AdjustmentState.Canceled:
					return;
				default:
					return;
			}

			// Do not show message dialog for COVER initiator because cover is closed
			if (initiator == Initiator.Cover)
			{
				Logger.DebugFormat("Not showing tare error message for initiator: {0}", initiator);
				return;
			}

			// As for tare, an unknown initiator still leads to the message box after the warning.
			if (initiator == Initiator.Unknown)
			{
				Logger.Warn("Unknown initiator for tare action");
			}

			if (title != null && message != null)
			{
				// Same single Close action and Information icon as the tare message, so both
				// adjustments look alike to the user.
				_guiWorkerDispatcher.DispatchToWorker(() =>
													  _messageBoxGuiService.ShowExtraSmallMessageBox(title, MessageBoxIcon.Information, null, new List<Workaction> { Workaction.Close }, message, null));
			}
		}

	}
}
