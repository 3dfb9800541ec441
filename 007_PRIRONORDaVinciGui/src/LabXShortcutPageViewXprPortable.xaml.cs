using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXShortcutPageViewXprPortable.xaml
	/// </summary>
	public class LabXShortcutPageViewXprPortable : NavigatableView
	{
		public LabXShortcutPageViewXprPortable()
		{
			/* nothing to do */
		}
	}
}
