namespace PRIRONOR.DaVinci.Gui.GuiServices.Header
{
	/// <summary>
	/// To be implemented by View Model.
	/// </summary>
	public interface IGuiContentSetter
	{
        /// <summary />
		void HideLabXContent();

        /// <summary />
		void ShowLabXContent(NavigatedLabXView view);

        /// <summary />
		void SetCurrentlyShownContent(StandaloneContentState state);

        /// <summary />
		void UpdateStandaloneContentState();
	}
}
