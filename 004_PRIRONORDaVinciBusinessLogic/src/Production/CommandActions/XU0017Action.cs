/*
 * Handles the XU0017 command. A bare command starts a SoundTest through the base action's
 * StartFunctionalTest, and a command carrying any argument gets an immediate L reply instead.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class XU0017Action : XUFunctionalTestBaseAction
    {
        /// <summary>
        /// Kept only to pass to each new SoundTest; this class uses it for nothing else.
        /// </summary>
        private readonly IWorker _worker;

        private static readonly SicsCommandDescriptor XU0017Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0017");

        public XU0017Action(IWorker worker, IFunctionalTestService functionalTestService) : base(functionalTestService, XU0017Descriptor)
        {
            _worker = worker;
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Even one parsed argument rejects the call, so the test starts only for the bare
            // command.
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(XU0017Descriptor.CommandName, "L");
                return;
            }
            StartFunctionalTest(new SoundTest(responseSender, XU0017Descriptor.CommandName, _worker));
        }
    }
}
