/*
 * XAML user control with an empty code-behind; its only constructor is parameterless and does no
 * work.
 */
using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	public class LabXWorkactionAreaControl : UserControl
	{
		public LabXWorkactionAreaControl()
		{
			/* nothing to do */
		}
	}
}
