using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXConnectingView.xaml
	/// </summary>
	public class LabXConnectingView : NavigatableView
	{
		public LabXConnectingView()
		{
			/* nothing to do */
		}
	}
}
