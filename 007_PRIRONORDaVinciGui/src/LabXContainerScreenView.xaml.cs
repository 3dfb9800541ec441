using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXContainerScreenView.xaml
	/// </summary>
	public class LabXContainerScreenView : NavigatableView
	{
		public LabXContainerScreenView()
		{
			/* nothing to do */
		}
	}
}
