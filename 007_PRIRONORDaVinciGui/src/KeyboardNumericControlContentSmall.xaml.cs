using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardNumericControlContentSmall.xaml
	/// </summary>
	[XamlControl(Guid = "{5CFC1A55-F9AF-4001-A3A0-05FCAA1B4077}")]
	public class KeyboardNumericControlContentSmall : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the control keys.
		/// </summary>
		public KeyboardNumericControlContentSmall()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does the attachment, so nothing else is
		/// needed here.
		/// </summary>
		public KeyboardNumericControlContentSmall(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
