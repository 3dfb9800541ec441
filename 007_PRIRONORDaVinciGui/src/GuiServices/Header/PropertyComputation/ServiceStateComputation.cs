using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.GuiServices.Header.PropertyComputation
{
	/// <summary>
	/// Fixed header content for the service screen: a translated title and a collapsed right
	/// fly-in.
	/// </summary>
	internal class ServiceStateComputation : PropertyComputationBase
	{
		public ServiceStateComputation(PropertyComputationBaseConfiguration propertyComputationBaseConfiguration, IWorker worker) : base(propertyComputationBaseConfiguration, worker)
		{
			// Set once here; OnUpdateProperties reapplies the same values on every refresh.
			UpdateFixedProperties();

			// there is no css defined for open right fly in collapsed => base viewmodel computation can be disabled for this computation
			IsRightFlyInCollapsedEventBasedUpdateDisabled = true;
		}

		private void UpdateFixedProperties()
		{
			Line2 = LocalizationHelper.Translate("{ServiceWorkscreenMethodName}");
			IsRightFlyInCollapsed = true;
		}

		protected override void OnUpdateProperties()
		{
			UpdateFixedProperties();
		}
	}
}
