using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXDosingView.xaml
	/// </summary>
	public class LabXDosingView : NavigatableView
	{
		public LabXDosingView()
		{
			/* nothing to do */
		}
	}
}
