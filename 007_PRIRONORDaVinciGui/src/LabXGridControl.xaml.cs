/*
 * XAML user control whose code-behind adds nothing; its parameterless constructor does no work.
 */
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXGridControl : UserControl
	{
		public LabXGridControl()
		{
			/* nothing to do */
		}
	}
}
