/*
 * Handles a beep request by sounding the terminal speaker with the double-beep variant and a fixed
 * duration, then reporting success.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    using PRIRONOR.DaVinci.Devices.TerminalSpeaker;
    using PRIRONOR.DaVinci.WebServiceContracts.Basic;
    using PRIRONOR.DaVinci.WebServiceContracts.Responses;

    using PRIRONOR.Spectra.BaseFramework;

    using WebServiceCommand = PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution.SyncCommand<WebServiceContracts.Basic.BeepRequest, WebServiceContracts.Basic.BeepResponse>;

    internal class BeepCommand : WebServiceCommand
    {
        /// <summary>
        /// The beep length in milliseconds, passed to the speaker on every request.
        /// </summary>
        private const int DurationInMilliseconds = 200;
        private readonly ITerminalSpeaker _terminalSpeaker;

        public BeepCommand(ITerminalSpeaker terminalSpeaker)
        {
            _terminalSpeaker = terminalSpeaker;
        }

        /// <summary>
        /// Nothing in the request is read, because the variant and duration are fixed. Outcome is
        /// set to Success whenever Beep returns without throwing.
        /// </summary>
        public override BeepResponse Execute(BeepRequest request)
        {
            var beepVariant = BeepVariant.BeepBeep;
            _terminalSpeaker.Beep(beepVariant, DurationInMilliseconds);

            var result = new BeepResponse();

            result.Outcome = Outcome.Success;

            return result;
        }
    }
}
