using PRIRONOR.Spectra.GuiFramework;
using PRIRONOR.Spectra.XamlBridge;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// Interaction logic for KeyboardAlphanumericContentSmall.xaml
	/// </summary>
	[XamlControl(Guid = "{694D7866-E3F4-4E23-8402-5EEB1EF6BDCF}")]
	public class KeyboardAlphanumericContentSmall : UserControl
	{
		/// <summary>
		/// Parameterless constructor for XAML creation; the markup defines all the key layout.
		/// </summary>
		public KeyboardAlphanumericContentSmall()
		{
			/* Nothing to do */
		}

		/// <summary>
		/// Wraps an existing native handle; the base class does the attachment, so nothing else is
		/// set up here.
		/// </summary>
		public KeyboardAlphanumericContentSmall(object handle)
			: base(handle)
		{
			/* Nothing to do */
		}
	}
}
