using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXLeftFlyInContentViewXpr.xaml
	/// </summary>
	public class LabXLeftFlyInContentViewXpr : NavigatableView
	{
		public LabXLeftFlyInContentViewXpr()
		{
			/* nothing to do */
		}
	}
}
