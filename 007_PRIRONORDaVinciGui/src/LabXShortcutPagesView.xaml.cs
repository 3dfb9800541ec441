using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXShortcutPagesView.xaml
	/// </summary>
	public class LabXShortcutPagesView : NavigatableView
	{
		public LabXShortcutPagesView()
		{
			/* nothing to do */
		}
	}
}
