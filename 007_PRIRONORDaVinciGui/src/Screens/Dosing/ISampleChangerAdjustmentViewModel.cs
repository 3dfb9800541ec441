/*
 * Sample changer adjustment view model contract, exposing only its close command.
 */
using PRIRONOR.Spectra.XamlBridge.Framework.Input;

namespace PRIRONOR.DaVinci.Gui.Screens.Dosing {
    public interface ISampleChangerAdjustmentViewModel {
        ICommand CloseCommand { get; }
    }
}
