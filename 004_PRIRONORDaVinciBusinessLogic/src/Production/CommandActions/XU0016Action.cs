using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
	/// <summary>
	/// Handles XU0016: starts the backlight test and accepts no arguments.
	/// </summary>
	public class XU0016Action : XUFunctionalTestBaseAction
	{
		#region Constants and Fields

		private static readonly SicsCommandDescriptor XU0016Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0016");

		private readonly IWorker _worker;

		#endregion

		#region Constructors and Destructors

		public XU0016Action(IWorker worker, IFunctionalTestService functionalTestService)
			: base(functionalTestService, XU0016Descriptor)
		{
			_worker = worker;
		}

		#endregion

		#region Public Methods

		public override void Execute(SicsCommand command, CommandSender responseSender)
		{
			IList<string> commandArguments = command.ParseArgumentList();
			// Any argument is rejected with "L" before a test starts, so a running test is not
			// replaced.
			if (commandArguments.Any())
			{
				responseSender.Invoke(XU0016Descriptor.CommandName, "L");
				return;
			}

			StartFunctionalTest(new BacklightTest(responseSender, XU0016Descriptor.CommandName, _worker));
		}

		#endregion
	}
}
