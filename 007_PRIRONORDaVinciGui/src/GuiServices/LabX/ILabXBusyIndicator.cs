namespace PRIRONOR.DaVinci.Gui.GuiServices.LabX
{
	/// <summary />
	public interface ILabXBusyIndicator : System.IDisposable
	{
		/// <summary />
		bool Show();

		/// <summary />
		void BeginUpdate();

		/// <summary />
		void EndUpdate();

		/// <summary />
		bool AreInputNotificationsEnabled { get; set; }
	}
}
