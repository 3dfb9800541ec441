/*
 * Clears the custom display text by setting the display's DisplayText to an empty string, then
 * reports Success. No field of the request is read.
 */
using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class ClearCustomTextOnDisplayCommand : SyncCommand<ClearCustomTextOnDisplayRequest, ClearCustomTextOnDisplayResponse>
    {
        private readonly IDisplay _display;

        public ClearCustomTextOnDisplayCommand(IDisplay display)
        {
            _display = ParameterHelper.ThrowIfNull(display, "display");
        }

        public override ClearCustomTextOnDisplayResponse Execute(ClearCustomTextOnDisplayRequest request)
        {
            // The text is replaced without first checking what is currently shown, so clearing an
            // already empty display also succeeds.
            _display.DisplayText = string.Empty;

            return CreateResponse();
        }

        private static ClearCustomTextOnDisplayResponse CreateResponse()
        {
            // The response carries only the outcome; no error message is set, because this command
            // has no failure path of its own.
            return new ClearCustomTextOnDisplayResponse {Outcome = Outcome.Success};
        }
    }
}
