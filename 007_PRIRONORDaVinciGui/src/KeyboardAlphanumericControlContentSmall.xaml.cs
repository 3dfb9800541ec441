using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardAlphanumericControlContentSmall.xaml
	/// </summary>
	[XamlControl(Guid = "{8B3709DE-CF04-48A4-98DD-BD812F369679}")]
	public class KeyboardAlphanumericControlContentSmall : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the keys and their
		/// bindings.
		/// </summary>
		public KeyboardAlphanumericControlContentSmall()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Handle-wrapping constructor; the base class does all the attachment to the existing
		/// native control.
		/// </summary>
		public KeyboardAlphanumericControlContentSmall(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
