using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXUserMessageView.xaml
	/// </summary>
	public class LabXUserMessageView : NavigatableView
	{
		public LabXUserMessageView()
		{
			/* nothing to do */
		}
	}
}
