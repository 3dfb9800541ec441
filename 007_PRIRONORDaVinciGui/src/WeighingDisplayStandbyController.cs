/*
 * Keeps the weighing display suspended or resumed according to the application's state. Initialize
 * resolves the loadcell and four services from the service locator, subscribes to their change
 * events and evaluates the state once. Every event handler and the LabX standby setter then re-run
 * the same evaluation under one lock. The id returned by a suspend is kept so a later resume can
 * target it and a second suspend is skipped. Dispose detaches all handlers and drops the
 * references.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.License;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Suspends the weighing display if the GUI is not in a valid state (e.g. when no GUI user is logged in)
	/// </summary>
	public class WeighingDisplayStandbyController : IDisposable
	{
		/// <summary>
		/// Guards the fields and the suspend/resume decision; Monitor locks are reentrant, so
		/// Initialize can call UpdateWeighingDisplayStandby while already holding it.
		/// </summary>
		private readonly object _lock = new object();

		private IDaVinciApplication _daVinciApplication;

		private ILoadcell _loadcell;

		private IStandbyService _standbyService;

		private ILevelingMonitor _levelingMonitor;

		private ILicenseService _licenseService;

		/// <summary>
		/// Consulted only while the operation state is SmartViewResources.
		/// </summary>
		private bool _labXIsSmartViewStandbyActive;

		/// <summary>
		/// The id of the last weighing display that has been resumed
		/// </summary>
		private Guid? _resumedWeighingDisplayId;

		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "XIs")]
		public bool LabXIsSmartViewStandbyActive
		{
			get
			{
				return _labXIsSmartViewStandbyActive;
			}

			set
			{
				// Skipping equal values avoids re-evaluating the standby state when the value does
				// not change.
				if (_labXIsSmartViewStandbyActive == value)
				{
					return;
				}

				_labXIsSmartViewStandbyActive = value;
				// Re-evaluates at once; for example, setting true while in SmartViewResources
				// suspends the display unless it is already suspended.
				UpdateWeighingDisplayStandby();
			}
		}

		/// <summary>
		/// Initializes the instance immediately before the first use
		/// </summary>
		public void Initialize()
		{
			lock (_lock)
			{
				_loadcell = Base.Ioc.ServiceLocator.Default.GetInstance<ILoadcell>();
				_loadcell.InitializeWeighingDisplayWeightStream();

				_daVinciApplication = Base.Ioc.ServiceLocator.Default.GetInstance<IDaVinciApplication>();
				_daVinciApplication.BlockStateChanged += ApplicationOnBlockStateChanged;
				_daVinciApplication.GuiUserChanged += ApplicationOnGuiUserChanged;
				_daVinciApplication.OperationStateChanged += ApplicationOnOperationStateChanged;

				_standbyService = Base.Ioc.ServiceLocator.Default.GetInstance<IStandbyService>();
				_standbyService.Standby += StandbyServiceOnStandby;

				_levelingMonitor = Base.Ioc.ServiceLocator.Default.GetInstance<ILevelingMonitor>();
				_levelingMonitor.PropertyChanged += LevelingMonitorOnPropertyChanged;

				_licenseService = Base.Ioc.ServiceLocator.Default.GetInstance<ILicenseService>();
				_licenseService.PropertyChanged += LicenseServiceOnPropertyChanged;

				// Applies the current state once, because the handlers only fire on later changes.
				UpdateWeighingDisplayStandby();
			}
		}

		private void UpdateWeighingDisplayStandby()
		{
			lock (_lock)
			{
				// leave the system block out since it is handled by the core runtime.
				OperationState operationState = _daVinciApplication.OperationState;
				// In a hardware error state nothing changes: a suspended display stays suspended
				// and a resumed one stays resumed.
				if (operationState.IsHardwareErrorState())
				{
					return;
				}

				bool suspend;
				// In SmartViewResources only the LabX flag decides, and the GUI user, standby,
				// leveling and licence conditions are ignored.
				if (operationState == OperationState.SmartViewResources)
				{
					suspend = LabXIsSmartViewStandbyActive;
				}
				else
				{
					// Any one failing condition is enough to suspend; for example, a logged-in
					// user with the EULA agreed but leveling disallowed still suspends.
					suspend = _daVinciApplication.GuiUser == null
					       || _standbyService.IsStandbyActive
					       || !_levelingMonitor.MethodOrTestExecutionAllowed
					       || !_licenseService.IsEulaAgreed;
				}

				if (suspend)
				{
					// suspend the currently active zone
					if (_resumedWeighingDisplayId == null)
					{
						// A non-null id marks the display as suspended, so repeated suspend
						// decisions do not call SuspendWeighingDisplay again.
						_resumedWeighingDisplayId = _loadcell.SuspendWeighingDisplay();
					}
				}
				else
				{
					if (_resumedWeighingDisplayId != null)
					{
						// resume the suspended zone
						_loadcell.ResumeWeighingDisplay(_resumedWeighingDisplayId.Value);
						// Clearing the id lets the next suspend decision suspend the display
						// again.
						_resumedWeighingDisplayId = null;
					}
				}
			}
		}

		private void ApplicationOnBlockStateChanged(object sender, EventArgs args)
		{
			UpdateWeighingDisplayStandby();
		}

		private void ApplicationOnGuiUserChanged(object sender, GuiUserChangedEventArgs args)
		{
			UpdateWeighingDisplayStandby();
		}

		private void ApplicationOnOperationStateChanged(object sender, OperationStateChangedEventArgs e)
		{
			// only write the initial weight at the end of GUI initialization
			if (e.PreviousState == OperationState.GuiInitWait && e.CurrentState == OperationState.Idle ||
			    e.PreviousState == OperationState.GuiInitWait && e.CurrentState == OperationState.InstrumentStatusCheck)
			{
				// This call is necessary because of the 100 TSE hardware error state.
				// After 100 TSE error state has been deleted, weighing display may show an error. 
				_loadcell.InitializeWeighingDisplayWeightStream();
			}

			// Runs on every operation state change, not only on the GUI-init transitions above.
			UpdateWeighingDisplayStandby();
		}

		private void LevelingMonitorOnPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			UpdateWeighingDisplayStandby();
		}

		private void StandbyServiceOnStandby(object sender, StandbyEventArgs args)
		{
			UpdateWeighingDisplayStandby();
		}

		private void LicenseServiceOnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateWeighingDisplayStandby();
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				lock (_lock)
				{
					// The release runs under the lock so it cannot interleave with an evaluation
					// in progress. No disposed flag is set, so a second Dispose finds the fields
					// null and skips the unsubscribes.
					ReleaseResources();
				}
			}
		}

		private void ReleaseResources()
		{
			_loadcell = null;

			if (_daVinciApplication != null)
			{
				_daVinciApplication.BlockStateChanged -= ApplicationOnBlockStateChanged;
				_daVinciApplication.GuiUserChanged -= ApplicationOnGuiUserChanged;
				_daVinciApplication.OperationStateChanged -= ApplicationOnOperationStateChanged;
				_daVinciApplication = null;
			}

			if (_standbyService != null)
			{
				_standbyService.Standby -= StandbyServiceOnStandby;
				_standbyService = null;
			}

			if (_levelingMonitor != null)
			{
				_levelingMonitor.PropertyChanged -= LevelingMonitorOnPropertyChanged;
				_levelingMonitor = null;
			}

			if (_licenseService != null)
			{
				_licenseService.PropertyChanged -= LicenseServiceOnPropertyChanged;
				_licenseService = null;
			}
		}
	}
}
