namespace PRIRONOR.DaVinci.Gui
{
	/// <summary>
	/// The LabXPagingUpButtonViewModel class.
	/// </summary>
	public class LabXPagingUpButtonViewModel : LabXButtonBaseViewModel
	{
		/// <summary>
		/// The type descriptor.
		/// </summary>
		private static readonly Spectra.XamlBridge.Framework.Base.ITypeDescriptor<LabXPagingUpButtonViewModel> TypeDescriptor = GetTypeDescriptor<LabXPagingUpButtonViewModel>();

		/// <summary>
		/// Initializes a new instance of the <see cref="LabXPagingUpButtonViewModel"/> class.
		/// </summary>
		/// <param name="index">The button index.</param>
		/// <param name="buttonGroup">The button group.</param>
		public LabXPagingUpButtonViewModel(int index, LabXContracts.Midl.ButtonGroup buttonGroup)
			: base(TypeDescriptor, index, buttonGroup)
		{
		}
	}
}
