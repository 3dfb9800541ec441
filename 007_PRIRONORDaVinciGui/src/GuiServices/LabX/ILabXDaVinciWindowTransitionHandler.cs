namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
	using System;
	using System.Diagnostics.CodeAnalysis;
	using PRIRONOR.DaVinci.Gui.Screens.LabXInterface;
	using PRIRONOR.DaVinci.LabXContracts.Midl;

	/// <summary />
	public interface ILabXDaVinciWindowTransitionHandler : IDisposable
	{
		/// <summary />
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Not a getter, but more complex implementation.")]
		ShowLabXWindowReply GetReplyForVisibleWindow();

		/// <summary />
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification="Not a getter, but more complex implementation.")]
		Action GetVisibleDaVinciScreenExitActionAndCleanup();

		/// <summary />
		void ResetVisibleLabXWindow();

		/// <summary />
		string ScopeKeyOfVisibleDaVinciScreen { get; }

		/// <summary />
		ShowLabXWindowReply SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(string windowId);

		/// <summary />
		ShowLabXWindowReply SetDaVinciWindowVisibleAndGetReplyForPreviousWindow(string windowId, string scopeKey, Action screenExitAction);

		/// <summary />
		ShowLabXWindowReply SetEditingDaVinciWindowVisibleAndGetReplyForPreviousWindow(string windowId, string scopeKey, Action screenExitAction);

		/// <summary />
		ShowLabXWindowReply SetLabXWindowVisibleAndGetReplyForPreviousWindow(ILabXWindowViewModel labXWindowViewModel);
	}
}
