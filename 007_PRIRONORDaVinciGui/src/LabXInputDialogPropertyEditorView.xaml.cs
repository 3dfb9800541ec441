using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXInputDialogPropertyEditorView.xaml
	/// </summary>
	public class LabXInputDialogPropertyEditorView : NavigatableView
	{
		public LabXInputDialogPropertyEditorView()
		{
			/* nothing to do */
		}
	}
}
