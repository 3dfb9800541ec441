using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXPropertyEditorView.xaml
	/// </summary>
	public class LabXPropertyEditorView : NavigatableView
	{
		public LabXPropertyEditorView()
		{
			/* Nothing to do. */
		}
	}
}
