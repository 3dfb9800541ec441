using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXShortcutPageViewXsr.xaml
	/// </summary>
	public class LabXShortcutPageViewXsr : NavigatableView
	{
		public LabXShortcutPageViewXsr()
		{
			/* nothing to do */
		}
	}
}
