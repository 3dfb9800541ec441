using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXTopFlyInContentView.xaml
	/// </summary>
	public class LabXTopFlyInContentView : NavigatableView
	{
		public LabXTopFlyInContentView()
		{
			/* nothing to do */
		}
	}
}
