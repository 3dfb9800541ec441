/*
 * Exposes the liquid controller operations as a service by forwarding each of the four calls
 * unchanged to an injected ILiquidController. Results and exceptions, including operation
 * refusals, come back exactly as the controller produces them.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Devices.Engineering
{
	public class LiquidControlService : ILiquidControlService
	{
		private readonly ILiquidController _liquidController;

		public LiquidControlService(ILiquidController liquidController)
		{
			// A null controller fails at construction, so the four forwarding methods need no null
			// checks.
			_liquidController = ParameterHelper.ThrowIfNull(liquidController, "liquidController");
		}

		public void SetLiquidControlSettings(LiquidControlSettings settings)
		{
			_liquidController.SetLiquidControlSettings(settings);
		}

		public LiquidControlSettings GetLiquidControlSettings()
		{
			return _liquidController.GetLiquidControlSettings();
		}

		public void SetLiquidControlMode(LiquidControlMode mode)
		{
			_liquidController.SetLiquidControlMode(mode);
		}

		public LiquidControlMode GetLiquidControlMode()
		{
			return _liquidController.GetLiquidControlMode();
		}
	}
}
