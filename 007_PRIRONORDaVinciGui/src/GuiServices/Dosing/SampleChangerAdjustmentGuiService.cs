/*
 * Connects the sample changer position-adjustment events raised by the application facade to the
 * GUI. On a start request it creates a new workflow and starts it. When the start completes, it
 * either opens the adjustment overlay or reports failure through the request's optional callback.
 * When the facade asks for a precondition check, it tests license, display state, sample changer
 * status and dosing head, then confirms on the current workflow or shows a message whose Close
 * finishes the adjustment. Every handler re-posts itself to the GUI worker when called off that
 * thread, so _workflow and _disposed are only used there.
 */
using System;
using System.Collections.Generic;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.DaVinci.Gui.Screens.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using SampleChangerStatus=PRIRONOR.DaVinci.Devices.SampleChanger.SampleChangerStatus;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Dosing
{
	/// <summary>
	/// Service to ease usage of the sample changer position adjusting.
	/// </summary>
	public class SampleChangerAdjustmentGuiService : ISampleChangerAdjustmentGuiService, IDisposable
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(SampleChangerAdjustmentGuiService));

		private readonly IWorker _guiWorker;
		private readonly INavigationRoot _navigationRoot;
		private readonly ILocalization _localization;
		private readonly IMessageBoxGuiService _messageBoxGuiService;
		private readonly ILicenseService _licenseService;
		private readonly IUiJobDisplayConditions _displayConditions;
		private readonly ISampleChangerWorkflowErrorVisualizer _sampleChangerWorkflowErrorVisualizer;
		private readonly ISampleChangerAdjustmentApplicationFacade _applicationFacade;
		private readonly Factory<ISampleChangerAdjustmentWorkflow> _workflowFactory;
		/// <summary>
		/// Replaced on every start request. Precondition handling and FinishAdjustment act on
		/// whichever workflow was created last, so they need a start request to have created one
		/// first.
		/// </summary>
		private ISampleChangerAdjustmentWorkflow _workflow;
		/// <summary>
		/// Set once by Dispose. The start path checks it so that late events neither start a
		/// workflow nor navigate.
		/// </summary>
		private bool _disposed;

		#region Constructors (1) 

		public SampleChangerAdjustmentGuiService(IWorker guiWorker, INavigationRoot navigationRoot, ILocalization localization, IMessageBoxGuiService messageBoxGuiService, ILicenseService licenseService, IUiJobDisplayConditions displayConditions, ISampleChangerWorkflowErrorVisualizer sampleChangerWorkflowErrorVisualizer, ISampleChangerAdjustmentApplicationFacade applicationFacade, Factory<ISampleChangerAdjustmentWorkflow> workflowFactory)
		{
			_guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
			_navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
			_localization = ParameterHelper.ThrowIfNull(localization, "localization");
			_messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
			_displayConditions = ParameterHelper.ThrowIfNull(displayConditions, "displayConditions");
			_licenseService = ParameterHelper.ThrowIfNull(licenseService, "licenseService");
			_sampleChangerWorkflowErrorVisualizer = ParameterHelper.ThrowIfNull(sampleChangerWorkflowErrorVisualizer, "sampleChangerWorkflowErrorVisualizer");
			_applicationFacade = ParameterHelper.ThrowIfNull(applicationFacade, "applicationFacade");
			_workflowFactory = ParameterHelper.ThrowIfNull(workflowFactory, "workflowFactory");

			// These subscriptions last until Dispose removes them, so the facade keeps this
			// service reachable until then.
			_applicationFacade.PositionAdjustmentStartRequested += ApplicationFacadeOnPositionAdjustmentStartRequested;
			_applicationFacade.CheckPreconditions += ApplicationFacadeCheckPreconditions;
			_applicationFacade.AdjustmentFinished += ApplicationFacadeAdjustmentFinished;
		}
            #endregion Constructors 

		private void ApplicationFacadeOnPositionAdjustmentStartRequested(object sender, PositionAdjustmentStartRequestedEventArgs e)
		{
			// If called off the GUI thread, the same call with the same arguments is queued on the
			// GUI worker and this call returns. The code below then runs only on the GUI thread.
			if (_guiWorker.CheckAccess() == false)
			{
				_guiWorker.DoTask(() => ApplicationFacadeOnPositionAdjustmentStartRequested(sender, e));
				return;
			}

			if (_disposed)
			{
				return;
			}

			// Each request gets its own workflow. The start result arrives later through the
			// callback, possibly on another thread, which HandleStartFinished handles by
			// re-posting.
			_workflow = _workflowFactory();
			_workflow.StartAdjustment(e.Initiator, startResult => HandleStartFinished(e, startResult));
		}

		private void ApplicationFacadeCheckPreconditions(object sender, EventArgs e)
		{
			if (_guiWorker.CheckAccess() == false)
			{
				_guiWorker.DoTask(() => ApplicationFacadeCheckPreconditions(sender, e));
				return;
			}

			// Silent violations such as no EULA agreement, standby, logged out or blocked end the
			// adjustment without showing any message.
			if (IsSilentStartPreconditionViolated())
			{
				FinishAdjustment();
				return;
			}

			var status = _applicationFacade.GetSampleChangerStatus();

			// Example: status Ready, head connected, and no dialog, running operation or leveling
			// aid leads to ConfirmPreconditions. Ready without a head shows an information box
			// instead. Each message box finishes the adjustment when closed.
			switch (status)
			{
				case SampleChangerStatus.InitializationError:
					_sampleChangerWorkflowErrorVisualizer.ShowSampleChangerNotReadyMessage(FinishAdjustment);
					break;
				case SampleChangerStatus.NotInitialized:
					_sampleChangerWorkflowErrorVisualizer.ShowSampleChangerInitializeWarningMessage(FinishAdjustment); 
					break;
				case SampleChangerStatus.Ready:
					if (_applicationFacade.IsDosingHeadConnected() == false)
					{
						ShowAdjustmentCannotBeStartedWithoutHead(FinishAdjustment);
					}
					else if (IsStartAdjustmentPreconditionViolated())
					{
						ShowAdjustmentCannotBeStartedWithPendingWork(FinishAdjustment);
					}
					else
					{
						_workflow.ConfirmPreconditions();
					}
					break;
				default:
					// Any status other than the three handled values throws, so a new enum member
					// must be added here.
					throw new NotSupportedException("Value {0}.{1} is not yet supported.".FormatInvariant(typeof(SampleChangerStatus).Name, status));
			}

		}

		private void ApplicationFacadeAdjustmentFinished(object sender, EventArgs e)
		{
			if (_guiWorker.CheckAccess() == false)
			{
				_guiWorker.DoTask(() => ApplicationFacadeAdjustmentFinished(sender, e));
				return;
			}

			// Closes any message boxes still open, such as a precondition message the adjustment
			// no longer needs.
			_messageBoxGuiService.HideAllMessageBoxes();
		}

		private void FinishAdjustment()
		{
			// The workflow's finish result is ignored here.
			_workflow.FinishAdjustment(_ => { });
		}

		/// <summary>
		/// Conditions under which no adjustment should be offered or explained to the user.
		/// </summary>
		private bool IsSilentStartPreconditionViolated()
		{
			return !_licenseService.IsEulaAgreed
				   || _displayConditions.IsInStandbyMode()
				   || _displayConditions.IsLoggedOut()
				   || _displayConditions.IsBlocked();
		}

		/// <summary>
		/// Conditions that mean other work is in progress. These lead to the pending-work warning
		/// rather than a silent stop.
		/// </summary>
		private bool IsStartAdjustmentPreconditionViolated()
		{
			return _displayConditions.IsDialogShown()
				   || _displayConditions.IsAnyOperationRunning()
				   || _displayConditions.IsLevelingAidShown();
		}

		private void HandleStartFinished(PositionAdjustmentStartRequestedEventArgs startRequestedEventArgs, SampleChangerStartAdjustmentResult startResult)
		{
			Log.DebugFormat("HandleStartFinished() Requester={0}", startRequestedEventArgs.Initiator);

			if (_guiWorker.CheckAccess() == false)
			{
				_guiWorker.DoTask(() => HandleStartFinished(startRequestedEventArgs, startResult));
				return;
			}
			
			// After disposal the requester still receives a false result, but nothing is shown or
			// navigated.
			if (_disposed)
			{
				startRequestedEventArgs.InvokeOptionalIsStartedCallback(false);
				return;
			}

			// Failed shows the pending-work warning and reports false only once the user closes
			// it. A precondition cancel reports false at once, since the precondition handler has
			// already shown or skipped its own message.
			if (startResult == SampleChangerStartAdjustmentResult.Failed)
			{
				ShowAdjustmentCannotBeStartedWithPendingWork(() => startRequestedEventArgs.InvokeOptionalIsStartedCallback(false));
				return;
			}
			else if (startResult == SampleChangerStartAdjustmentResult.CanceledDueToPreconditionViolations)
			{
				startRequestedEventArgs.InvokeOptionalIsStartedCallback(false);
				return;
			}

			// go to overlay context
			var sampleChangerAdjustmentViewModel = (SampleChangerAdjustmentViewModel)_navigationRoot.GetContextViewModel(ScopeKeys.Overlay, ContextKeys.SampleChangerAdjustmentControl);
			// Preparing before navigating means the overlay is bound to the newly created workflow
			// when it appears.
			sampleChangerAdjustmentViewModel.Prepare(_workflow);
			_navigationRoot.NavigateToContext(ScopeKeys.Overlay, ContextKeys.SampleChangerAdjustmentControl);

			// True is reported only after the overlay has been navigated to.
			startRequestedEventArgs.InvokeOptionalIsStartedCallback(true);
		}

		private void ShowAdjustmentCannotBeStartedWithoutHead(Action closeAction)
		{
			var messageBoxTitle = _localization.Translate("{SampleChangerAdjustAttachDosingHeadTitle}");
			var text = _localization.Translate("{SampleChangerAdjustCanNotBeStartedWithoutHeadMessage}");
			ShowSmallInformationMessageBox(messageBoxTitle, text, closeAction);
		}

		private void ShowAdjustmentCannotBeStartedWithPendingWork(Action closeAction)
		{
			var messageBoxTitle = _localization.Translate("{SampleChangerAdjustCanNotBeStartedTitle}");
			var text = _localization.Translate("{SampleChangerAdjustCanNotBeStartedWithPendingWorkMessage}");
			ShowSmallWarningMessageBox(messageBoxTitle, text, closeAction);
		}

		private void ShowSmallInformationMessageBox(string messageBoxTitle, string text, Action closeAction)
		{
			ShowSmallMessageBox(MessageBoxIcon.Information, messageBoxTitle, text, closeAction);
		}

		private void ShowSmallWarningMessageBox(string messageBoxTitle, string text, Action closeAction)
		{
			ShowSmallMessageBox(MessageBoxIcon.Warning, messageBoxTitle, text, closeAction);
		}

		private void ShowSmallMessageBox(MessageBoxIcon icon, string messageBoxTitle, string text, Action closeAction)
		{
			// A single Close button, so Close is the only action the callback below can receive.
			var buttons = new List<Workaction>(new[] { Workaction.Close});
			var textAreas = new[] { new TextArea(new TextElement(text, 1, TextStyle.Normal)) };

			// No image is passed. The close action runs only for Close and only when one was
			// given.
			_messageBoxGuiService.ShowSmallMessageBox(messageBoxTitle, icon, null, buttons, textAreas, workaction =>
				{
					if (workaction == Workaction.Close && closeAction != null)
					{
						closeAction();
					}
				});
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// The _disposed guard makes repeated calls do nothing. With disposing false nothing
		/// happens, since only event subscriptions are released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing && !_disposed)
			{
				_disposed = true;
				_applicationFacade.PositionAdjustmentStartRequested -= ApplicationFacadeOnPositionAdjustmentStartRequested;
				_applicationFacade.CheckPreconditions -= ApplicationFacadeCheckPreconditions;
				_applicationFacade.AdjustmentFinished -= ApplicationFacadeAdjustmentFinished;
			}
		}
	}
}
