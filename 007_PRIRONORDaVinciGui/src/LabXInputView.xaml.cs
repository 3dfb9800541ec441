using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for LabXInputView.xaml
	/// </summary>
	public class LabXInputView : NavigatableView
	{
		public LabXInputView()
		{
			/* nothing to do */
		}
	}
}
