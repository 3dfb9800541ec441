/*
 * Handles the XU0019 command like XU0017. A bare command starts a HardKeyLedTest through the base
 * action's StartFunctionalTest, and a command carrying any argument is answered with L and starts
 * nothing.
 */
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
    public class XU0019Action : XUFunctionalTestBaseAction
    {
        private readonly IWorker _worker;

        private static readonly SicsCommandDescriptor XU0019Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0019");

        public XU0019Action(IWorker worker, IFunctionalTestService functionalTestService)
            : base(functionalTestService, XU0019Descriptor)
        {
            _worker = worker;
        }

        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            // A single argument is enough to refuse, and the early return keeps any test from
            // starting.
            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(XU0019Descriptor.CommandName, "L");
                return;
            }

            // A new test object is built on each accepted call, with the sender, the XU0019 name
            // and the injected worker.
            StartFunctionalTest(new HardKeyLedTest(responseSender, XU0019Descriptor.CommandName, _worker));
        }
    }
}
