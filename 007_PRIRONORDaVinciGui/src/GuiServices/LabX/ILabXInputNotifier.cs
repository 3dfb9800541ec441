namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
	using System;
	using PRIRONOR.DaVinci.LabXContracts.Midl;

	/// <summary />
	public interface ILabXInputNotifier : IDisposable
	{
		/// <summary>
		/// Increases the input notification count to block inactivity reset.
		/// </summary>
		bool SendInputNotification(InputNotification response, bool forceSend);

		/// <summary>
		/// Sends a notification about the login screen.
		/// </summary>
		bool SendLoginScreenNotification(string windowId, LogOnButton button, string userName, string password);
	}
}
