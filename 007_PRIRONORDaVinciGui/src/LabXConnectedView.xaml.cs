using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXConnectedView.xaml
	/// </summary>
	public class LabXConnectedView : NavigatableView
	{
		public LabXConnectedView()
		{
			/* nothing to do */
		}
	}
}
