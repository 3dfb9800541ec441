using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXInputMessageView.xaml
	/// </summary>
	public class LabXInputMessageView : NavigatableView
	{
		public LabXInputMessageView()
		{
			/* nothing to do */
		}
	}
}
