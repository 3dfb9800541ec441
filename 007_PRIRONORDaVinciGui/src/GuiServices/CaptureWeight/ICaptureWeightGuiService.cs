/*
 * Captures a weight for keyboard input in a requested unit with optional decimal places, can
 * cancel, and sets or removes a custom unit provider.
 */
namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight {
    public interface ICaptureWeightGuiService {
        void SetCurrentCustomUnitProvider(ICurrentCustomUnitProvider currentCustomUnitProvider);

        void RemoveCustomUnitProvider(ICurrentCustomUnitProvider currentCustomUnitProvider);

        void Cancel();

        void CaptureWeightForKeyboardInput(string requestedUnit, int? allowedDecimalPlaces);
    }
}
