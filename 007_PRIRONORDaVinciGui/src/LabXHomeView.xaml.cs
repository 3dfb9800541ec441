using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXHomeView.xaml
	/// </summary>
	public class LabXHomeView : NavigatableView
	{
		public LabXHomeView()
		{
			/* nothing to do */
		}
	}
}
