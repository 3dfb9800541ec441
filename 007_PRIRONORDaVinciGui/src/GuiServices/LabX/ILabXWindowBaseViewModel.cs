namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
	using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;

	/// <summary />
	public interface ILabXWindowBaseViewModel : ILabXBaseViewModel
	{
		/// <summary />
		ILabXInputNotifier InputNotifier { get; set; }
	}
}
