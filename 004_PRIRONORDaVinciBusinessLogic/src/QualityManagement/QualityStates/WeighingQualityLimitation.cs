/*
 * Tracks the weighing monitor's below-minimum, underload and overload flags and turns them into a
 * quality limitation. The limitation is met when any of the three flags is set. The status light
 * goes to Error and the balance approval to NotApproved only on underload or overload. The
 * constructor sets defaults, subscribes to the monitor's PropertyChanged and runs Update once.
 * Every later monitor property change reruns Update, which raises OnChanged only when IsMet, the
 * light or the balance approval actually changed. ReleaseResources unsubscribes and drops the
 * monitor.
 */
using System.ComponentModel;
using JetBrains.Annotations;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates
{
	public class WeighingQualityLimitation : BaseQualityLimitation
	{
		[NotNull] private IWeighingMonitor _weighingMonitor;

		public WeighingQualityLimitation()
		{
			StatusLightState = StatusLightState.Ok;
			GwpApprovedBalanceState = GwpApprovedState.Approved;
			// Update never touches the weighing indicator approval, so it stays NotApproved for
			// the object's whole life.
			GwpApprovedWeighingIndicatorState = GwpApprovedState.NotApproved;

			_weighingMonitor = ServiceLocator.Default.GetInstance<IWeighingMonitor>();
			_weighingMonitor.PropertyChanged += OnWeighingMonitorPropertyChanged;

			// init
			Update();
		}


		/// <summary>
		/// Determines if the weight is below the minimum weight.
		/// </summary>
		public bool IsBelowMinWeigh { get; private set; }

		/// <summary>
		/// Determines if device is in underload.
		/// </summary>
		public bool IsUnderload { get; private set; }

		/// <summary>
		/// Determines if device is in overload.
		/// </summary>
		public bool IsOverload { get; private set; }

		private void Update()
		{
			bool raiseChangedEvent = false;
			IsBelowMinWeigh = _weighingMonitor.IsBelowMinWeigh;
			IsUnderload = _weighingMonitor.IsUnderload;
			IsOverload = _weighingMonitor.IsOverload;
			bool isMet = IsBelowMinWeigh || IsUnderload || IsOverload;
			if (IsMet != isMet)
			{
				IsMet = isMet;
				raiseChangedEvent = true;
			}
			StatusLightState state = (IsUnderload || IsOverload) ? StatusLightState.Error : StatusLightState.Ok;
			if (StatusLightState != state)
			{
				StatusLightState = state;
				raiseChangedEvent = true;
			}
            // Below-minimum weight on its own makes the limitation met but keeps the light Ok and
            // the balance approved. For example, IsBelowMinWeigh true with no underload or
            // overload gives IsMet true, Ok and Approved.
            GwpApprovedState balanceApprovedState = (IsUnderload || IsOverload) ? GwpApprovedState.NotApproved : GwpApprovedState.Approved;
            if (GwpApprovedBalanceState != balanceApprovedState)
            {
                GwpApprovedBalanceState = balanceApprovedState;
                raiseChangedEvent = true;
            }
			if (raiseChangedEvent)
			{
				OnChanged();
			}
		}

		private void OnWeighingMonitorPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			Update();
		}

		protected override void ReleaseResources()
		{
			_weighingMonitor.PropertyChanged -= OnWeighingMonitorPropertyChanged;
			_weighingMonitor = null;
		}
	}
}
