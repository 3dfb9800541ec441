using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXLoginView.xaml
	/// </summary>
	public class LabXLoginView : NavigatableView
	{
		public LabXLoginView()
		{
			/* nothing to do */
		}
	}
}
