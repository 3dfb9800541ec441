using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui.GuiServices.ApplicationGuiService
{
    /// <summary>
    /// Represents DaVinciStandalone.
    /// </summary>
    public interface IApplicationGuiService : INotifyPropertyChanged
    {
        /// <summary>
        /// Is there an input control shown? 
        /// </summary>
        bool IsAnyInputControlShown { get; }

        /// <summary>
        /// Is any standalone fly in open?
        /// </summary>
        bool IsAnyStandaloneFlyInOpen { get; }

        /// <summary>
        /// Is there any generic dialog opened?
        /// </summary>
        bool IsAnyGenericDialogOpen { get; }

        /// <summary>
        /// Is there any standalone settings dialog opened?
        /// </summary>
        bool IsAnyStandaloneSettingsDialogOpen { get; }

        /// <summary>
        /// Is any message shown?
        /// </summary>
        bool IsAnyMessageShown { get; }

        /// <summary>
        /// Is any workflow shown?
        /// </summary>
        bool IsUserWorkflowShown { get; }

        /// <summary>
        /// Resets standalone UI
        /// </summary>
        /// <param name="trigger">Reset ui trigger</param>
        /// <param name="forcedCancel">Is done forcely/by user?</param>
        /// <param name="callback">Result callback</param>
        void ResetStandaloneUi(ResetUiTrigger trigger, bool forcedCancel, ResetCallback callback);

        /// <summary>
        /// Resets standalone UI
        /// </summary>
        /// <param name="trigger">Reset ui trigger</param>
        /// <param name="forcedCancel">Is done forcely/by user?</param>
        void ResetStandaloneUi(ResetUiTrigger trigger, bool forcedCancel);


        /// <summary>
        /// Validates given contexts
        /// </summary>
        /// <param name="whiteList">whitelisted contexts</param>
        /// <returns>TRUE if all given contexts are active</returns>
        bool GetContextsActive(string[] whiteList);
    }
} 
