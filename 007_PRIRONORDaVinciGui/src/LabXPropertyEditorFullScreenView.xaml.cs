using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXPropertyEditorFullScreenView.xaml
	/// </summary>
	public class LabXPropertyEditorFullScreenView : NavigatableView
	{
		public LabXPropertyEditorFullScreenView()
		{
			/* Nothing to do. */
		}
	}
}
