/*
 * Validates a loadcell capture result and shows error messages for an invalid weight, a generic
 * capture failure or given text; two methods take a legal-for-trade flag.
 */
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;

namespace PRIRONOR.DaVinci.Gui.GuiServices.CaptureWeight
{
    public interface ICapturedWeightErrorMessageHandler {
        void ValidateCapturedWeightAndShowErrorMessage(MainResult result, bool isLegalForTrade);
        void ShowCapturedWeightInvalidWeightErrorMessage(FullWeightSample displayWeight, bool isLegalForTrade);
        void ShowCapturedWeightErrorMessage();
        void ShowErrorMessage(string errorMessage);
    }
}
