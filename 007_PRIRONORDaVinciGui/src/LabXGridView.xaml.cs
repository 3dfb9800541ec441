using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXGridView.xaml
	/// </summary>
	public class LabXGridView : NavigatableView
	{
		public LabXGridView()
		{
			/* Nothing to do. */
		}
	}
}
