using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXShortcutPageViewXsrPortable.xaml
	/// </summary>
	public class LabXShortcutPageViewXsrPortable : NavigatableView
	{
		public LabXShortcutPageViewXsrPortable()
		{
			/* nothing to do */
		}
	}
}
