using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardAlphanumericRussianContentSmall.xaml
	/// </summary>
	[XamlControl(Guid = "{F64B3A21-CC91-4B98-B9CE-D46A77630BA6}")]
	public class KeyboardAlphanumericRussianContentSmall : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines the key layout for this
		/// language.
		/// </summary>
		public KeyboardAlphanumericRussianContentSmall()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Handle-wrapping constructor; the base class does all the attachment, so this body stays
		/// empty.
		/// </summary>
		public KeyboardAlphanumericRussianContentSmall(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
