using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXResultsView.xaml
	/// </summary>
	public class LabXResultsView : NavigatableView
	{
		public LabXResultsView()
		{
			/* nothing to do */
		}
	}
}
