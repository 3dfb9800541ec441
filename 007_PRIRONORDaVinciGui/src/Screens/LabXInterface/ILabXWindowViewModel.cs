using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface {
    /// <summary>
    /// Base interface for a specific LabX window view model.
    /// </summary>
    public interface ILabXWindowViewModel : ILabXWindowBaseViewModel {
        /// <summary>
        /// Creates a response message that reflects how the window has been closed.
        /// </summary>
        /// <returns>Window specific response message.</returns>
        ShowLabXWindowReply CreateReply();
    }

    /// <summary>
    /// Base interface for a message specific LabX window view model.
    /// </summary>
    public interface ILabXWindowViewModel<T> : ILabXWindowViewModel where T : ShowLabXWindowRequestBase {
        /// <summary>
        /// T must derive from ShowLabXWindowRequestBase; ILabXWeighingViewModel uses
        /// ShowWeighingScreenRequest.
        /// </summary>
        void Update(T message);

        /// <summary>
        /// The caller supplies the NavigationTicket used to show the window.
        /// </summary>
        void Show(NavigationTicket navigationTicket);
    }
}
