using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXLeftFlyInContentViewXsr.xaml
	/// </summary>
	public class LabXLeftFlyInContentViewXsr : NavigatableView
	{
		public LabXLeftFlyInContentViewXsr()
		{
			/* Nothing to do. */
		}
	}
}
