using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXDialogView.xaml
	/// </summary>
	public class LabXDialogView : NavigatableView
	{
		public LabXDialogView()
		{
			/* nothing to do */
		}
	}
}
