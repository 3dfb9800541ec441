namespace PRIRONOR.DaVinci.Gui.GuiServices.ApplicationGuiService
{
	using System.ComponentModel;

	/// <summary />
	public interface IApplicationGuiStateProvider : INotifyPropertyChanged
	{
        /// <summary />
        StandaloneContentState StandaloneContentState { get; }

		/// <summary />
		bool IsLabXViewNavigated { get; }

		/// <summary />
		NavigatedLabXView NavigatedLabXView { get; }

		/// <summary />
		void Start();

		/// <summary />
		void RegisterServiceTransitionHandler(AsyncAction handler);

		/// <summary />
		bool UnregisterServiceTransitionHandler(AsyncAction handler);
	}
}
