/*
 * Handles the XU0014 command, which takes no arguments and starts a status light functional test
 * through the base class. Any argument makes it reply "L" instead.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
	public class XU0014Action : XUFunctionalTestBaseAction
	{
		#region Constants and Fields

		private static readonly SicsCommandDescriptor XU0014Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0014");

		private readonly IWorker _worker;

		#endregion

		#region Constructors and Destructors

		public XU0014Action(IWorker worker, IFunctionalTestService functionalTestService)
			: base(functionalTestService, XU0014Descriptor)
		{
			_worker = worker;
		}

		#endregion

		#region Public Methods

		public override void Execute(SicsCommand command, CommandSender responseSender)
		{
			IList<string> commandArguments = command.ParseArgumentList();
			if (commandArguments.Any())
			{
				responseSender.Invoke(XU0014Descriptor.CommandName, "L");
				return;
			}

			// No reply is sent from here; the test is given the response sender and the XU0014
			// command name.
			StartFunctionalTest(new StatusLightTest(responseSender, XU0014Descriptor.CommandName, _worker));
		}

		#endregion
	}
}
