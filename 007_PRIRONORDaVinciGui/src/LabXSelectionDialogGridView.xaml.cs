using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXSelectionDialogGridView.xaml
	/// </summary>
	public class LabXSelectionDialogGridView : NavigatableView
	{
		public LabXSelectionDialogGridView()
		{
			/* Nothing to do. */
		}
	}
}
