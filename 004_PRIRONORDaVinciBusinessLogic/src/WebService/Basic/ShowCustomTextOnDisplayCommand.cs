namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    using PRIRONOR.DaVinci.BusinessLogic.SystemIntegration;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
    using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
    using PRIRONOR.DaVinci.WebServiceContracts.Basic;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;
    using PRIRONOR.Spectra.BaseFramework;

    /// <summary>
    /// Command to execute ShowCustomTextOnDisplay web service call.
    /// </summary> 
    internal class ShowCustomTextOnDisplayCommand : SyncCommand<ShowCustomTextOnDisplayRequest, ShowCustomTextOnDisplayResponse>
    {
        /// <summary>
        /// Display to use.
        /// </summary>
        private readonly IDisplay _display;

        /// <summary>
        /// Initializes a new instance of the ShowCustomTextOnDisplayCommand
        /// </summary>
        /// <param name="display">Display to use.</param>
        public ShowCustomTextOnDisplayCommand(IDisplay display)
        {
            // A null display fails here at construction rather than on the first request.
            _display = display.ThrowIfNull("display");
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="request">The validated request.</param>
        /// <returns>The command response.</returns>  
        public override ShowCustomTextOnDisplayResponse Execute(ShowCustomTextOnDisplayRequest request)
        {
            // The response starts as Success and is only downgraded when validation fails, so the
            // text is written to the display only on success.
            ShowCustomTextOnDisplayResponse response = CreateResponse();

            string text = request.Text;
            // A null return means the text passed the mandatory check; any other value is the
            // message sent back to the client.
            string error = WebServiceValidation.ValidateMandatoryValue("Text", text);
            if (error == null)
            {
                // The display is left unchanged when validation fails.
                _display.DisplayText = text;
            }
            else
            {
                response.Outcome = Outcome.Error;
                response.ErrorMessage = error;
            }

            return response;
        }

        private static ShowCustomTextOnDisplayResponse CreateResponse()
        {
            return new ShowCustomTextOnDisplayResponse() { Outcome = Outcome.Success };
        }
    }
}
