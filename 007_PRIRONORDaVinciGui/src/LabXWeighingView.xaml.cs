using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXWeighingView.xaml
	/// </summary>
	public class LabXWeighingView : NavigatableView
	{
		public LabXWeighingView()
		{
			/* nothing to do */
		}
	}
}
