/*
 * Abstract base for UI jobs that run a unit of work only when the GUI is free. Derived classes
 * supply Execute and Cancel, and call FireFinished to raise Finished with a termination reason.
 * The constructor resolves the application and the service-mode controller from the service
 * locator and builds a default list of blocking checks. CanExecute returns true only when none of
 * those checks reports a visible overlay, keyboard, picker, selection, message box or unaccepted
 * license terms. The remaining protected checks (block state, user mode, service mode, login,
 * adjustment, routine test, leveling aid, progress bar) are outside that list, so derived classes
 * combine them as they need.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Keyboard;
using PRIRONOR.Spectra.GuiFramework.GuiServices.Picker;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	public abstract class UiJob : IUiJob
	{
		private readonly IServiceModeController _serviceModeController;
		private readonly IDaVinciApplication _application;
		/// <summary>
		/// Each entry returns true when the GUI shows something a job must not interrupt.
		/// </summary>
		private readonly List<Func<bool>> _conditions;

		protected UiJob()
		{
			_application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();
			_serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();

			_conditions = new List<Func<bool>>
			{
				IsOverlayShown,
				IsKeyboardShown,
				IsDateTimePickerShown,
				IsSelectionShown,
				IsMessageBoxShown,
				IsAcceptTermsShown
			};
		}

		public abstract void Execute();
		public abstract void Cancel();
		public event EventHandler<JobFinishedEventArgs> Finished;

		public virtual void PostponedExecution()
		{
		}

		public virtual bool CanExecute()
		{
			// All stops at the first condition that returns true, so later services are not
			// queried once one check blocks.
			return _conditions.All(condition => !condition());
		}

		[SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Firing an event")]
		protected void FireFinished(JobTerminationReason reason)
		{
			// The delegate is copied to a local so a handler removed between the null check and
			// the call cannot cause a null invocation.
			EventHandler<JobFinishedEventArgs> handler = Finished;
			if (handler != null)
			{
				handler(this, new JobFinishedEventArgs(reason));
			}
		}

		protected bool IsBlocked()
		{
			return _application.BlockState != BlockState.Unblocked;
		}

		protected bool IsOverlayShown()
		{
			// An overlay that is only the system settings host does not block, but any
			// second-level overlay does, even one over that host.
			string activeContextKey = NavigationRoot.Instance.GetActiveContextKey(ScopeKeys.Overlay);
			return (activeContextKey != null && activeContextKey != ContextKeys.SystemSettingsHost)
				|| NavigationRoot.Instance.GetActiveContextKey(ScopeKeys.OverlayLevel2) != null;
		}

		protected bool IsKeyboardShown()
		{
			return ServiceLocator.Default.GetInstance<IKeyboardService>().IsKeyboardShown;
		}

		protected bool IsDateTimePickerShown()
		{
			return ServiceLocator.Default.GetInstance<IPickerService>().IsAnyPickerShown;
		}

		protected bool IsAcceptTermsShown()
		{
			// True whenever the license terms are not agreed, whether or not a dialog is actually
			// on screen.
			return !ServiceLocator.Default.GetInstance<ILicenseService>().IsEulaAgreed;
		}

		protected bool IsSelectionShown()
		{
			ISelectionService selectionService = ServiceLocator.Default.GetInstance<ISelectionService>();
			return selectionService.IsSelectionShown || selectionService.IsWizardSelectionShown || selectionService.IsToleranceProfileSelectionShown;
		}

		protected bool IsMessageBoxShown()
		{
			IMessageBoxGuiService messageBoxGuiService = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();
			return messageBoxGuiService.IsMessageBoxShown;
		}

		protected bool IsProgressBarShown()
		{
			// Resolves the named standalone registration rather than the default status bar
			// service.
			IStatusBarService statusBarServiceStandalone = ServiceLocator.Default.GetInstance<IStatusBarService>("StatusBarServiceStandalone");
			return statusBarServiceStandalone.IsProgressShown;
		}

		protected bool IsApplicationNotInUserMode()
		{
			return _application.OperationState != OperationState.User;
		}

		protected bool IsServiceActive()
		{
			return _serviceModeController.IsServiceActive;
		}

		protected bool IsLoggedOut()
		{
			// Without user management there is no login, so this never reports logged out.
			if (SystemSettings.Security.UserManagementEnabled && _application.GuiUser == null)
			{
				return true;
			}

			return false;
		}

		protected static bool IsAdjustmentRunning()
		{
			return ServiceLocator.Default.GetInstance<IAdjustmentGuiService>().IsAdjustmentRunning;
		}

		protected static bool IsAdjustmentRunningOrPending()
		{
			// Also true when the monitor holds a postponed adjustment that is not yet running.
			return IsAdjustmentRunning()
				|| ServiceLocator.Default.GetInstance<IAdjustmentMonitor>().IsPostponed;
		}

		protected static bool IsRoutineTestRunning()
		{
			return ServiceLocator.Default.GetInstance<IRoutineTestService>().ExecutingTest != null;
		}

		protected static bool IsLevelingAidShown()
		{
			return ServiceLocator.Default.GetInstance<ILevelingAidGuiService>().IsLevelingAidShown;
		}
	}
}
