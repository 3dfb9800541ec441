using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXMessageView.xaml
	/// </summary>
	public class LabXMessageView : NavigatableView
	{
		public LabXMessageView()
		{
			/* nothing to do */
		}
	}
}
