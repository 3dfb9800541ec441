/*
 * Prints the request text on the strip printer. The response starts as Success and is switched to
 * Error with a message when a check fails. The printer check runs first, so a missing or
 * unattached strip printer is reported even when the text is also invalid. The text is only
 * printed when ValidateMandatoryValue returns null, and otherwise its message becomes the error.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class PrintTextOnStripPrinterCommand : SyncCommand<PrintTextOnStripPrinterRequest, PrintTextOnStripPrinterResponse>
    {
        private readonly IPrintService _printService;

        public PrintTextOnStripPrinterCommand(IPrintService printService)
        {
            _printService = printService.ThrowIfNull("printService");
        }

        public override PrintTextOnStripPrinterResponse Execute(PrintTextOnStripPrinterRequest request)
        {
            // Defaulting to Success means only the failure branches need to set Outcome and
            // ErrorMessage.
            PrintTextOnStripPrinterResponse response = CreateResponse();
            if (_printService.IsPrinterConfiguredAndAttached(PrinterCategory.StripPrinter))
            {
                var text = request.Text;
                // The "Text" field name is passed in so the returned validation message can name
                // the offending field.
                var validationMessage = WebServiceValidation.ValidateMandatoryValue("Text", request.Text);
                if (validationMessage == null)
                {
                    _printService.PrintText(PrinterCategory.StripPrinter, text);
                }
                else
                {
                    response.Outcome = WebServiceContracts.Responses.Outcome.Error;
                    response.ErrorMessage = validationMessage;
                }
            }
            else
            {
                response.Outcome = WebServiceContracts.Responses.Outcome.Error;
                response.ErrorMessage = WebServiceValidationResources.NoPrinterActivatedOrConfigured;
            }

            return response;
        }

        /// <summary>
        /// Success with no error message is the initial state that Execute overwrites on failure.
        /// </summary>
        private static PrintTextOnStripPrinterResponse CreateResponse()
        {
            return new PrintTextOnStripPrinterResponse
            {
                Outcome = WebServiceContracts.Responses.Outcome.Success
            };
        }
    }
}
