using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXContainerScreenUserMessageView.xaml
	/// </summary>
	public class LabXContainerScreenUserMessageView : NavigatableView
	{
		public LabXContainerScreenUserMessageView()
		{
			/* nothing to do */
		}
	}
}
