using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXShortcutPageViewXpr.xaml
	/// </summary>
	public class LabXShortcutPageViewXpr : NavigatableView
	{
		public LabXShortcutPageViewXpr()
		{
			/* nothing to do */
		}
	}
}
