/*
 * Handles the XU0015 command, which takes no arguments and starts a touch functional test through
 * the base class. Any argument gets "L".
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
	public class XU0015Action : XUFunctionalTestBaseAction
	{
		#region Constants and Fields

		private static readonly SicsCommandDescriptor XU0015Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0015");

		private readonly IWorker _worker;

		#endregion

		#region Constructors and Destructors

		public XU0015Action(IWorker worker, IFunctionalTestService functionalTestService)
			: base(functionalTestService, XU0015Descriptor)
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
				responseSender.Invoke(XU0015Descriptor.CommandName, "L");
				return;
			}

			// The dead pixel test is attached to the touch test as its SubsequentTest. Only the
			// touch test is passed to StartFunctionalTest, so its State is the one the base class
			// watches.
			StartFunctionalTest(new TouchTest(responseSender, XU0015Descriptor.CommandName, _worker)
			{
				SubsequentTest = new DeadPixelTest(responseSender, XU0015Descriptor.CommandName, _worker)
			});
		}

		#endregion
	}
}
