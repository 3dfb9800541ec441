using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXRightFlyInContentView.xaml
	/// </summary>
	public class LabXRightFlyInContentView : NavigatableView
	{
		public LabXRightFlyInContentView()
		{
			/* nothing to do */
		}
	}
}
