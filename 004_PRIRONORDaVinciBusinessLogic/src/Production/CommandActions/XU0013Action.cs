/*
 * Handles the XU0013 command, which starts one of two loopback functional tests chosen by its
 * single argument: "0" for the serial line and "1" for USB. The chosen test is built with the
 * response sender, the command name and the worker. It is then handed to the base class, which
 * tracks it and starts it through the functional test service.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Production.FunctionalTests;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.Production.CommandActions
{
	public class XU0013Action : XUFunctionalTestBaseAction
	{
		#region Constants and Fields

		private static readonly SicsCommandDescriptor XU0013Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0013");

		private readonly IDaVinciApplication _daVinciApplication;
		private readonly IWorker _worker;

		#endregion

		#region Constructors and Destructors

		public XU0013Action(IDaVinciApplication daVinciApplication,
			IWorker worker,
			IFunctionalTestService functionalTestService)
			: base(functionalTestService, XU0013Descriptor)
		{
			_daVinciApplication = daVinciApplication;
			_worker = worker;
		}

		#endregion

		#region Public Methods

		public override void Execute(SicsCommand command, CommandSender responseSender)
		{
			IList<string> commandArguments = command.ParseArgumentList();
			if (commandArguments.Count != 1)
			{
				responseSender.Invoke(XU0013Descriptor.CommandName, "L");
				return;
			}

			string arg = commandArguments[0];
			// The argument is compared as text, so "00" falls through to "L" like any other value
			// besides "0" and "1".
			switch (arg)
			{
				case "0":
					ExecuteSerialLineLoopbackTest(responseSender);
					return;
				case "1":
					ExecuteUsbLoopbackTest(responseSender);
					return;
			}

			responseSender.Invoke(XU0013Descriptor.CommandName, "L");
		}

		private void ExecuteSerialLineLoopbackTest(CommandSender responseSender)
		{
			// The serial loopback test starts only while the application is in the BridgeError
			// operation state; in any other state the reply is "I".
			if (_daVinciApplication.OperationState != OperationState.BridgeError)
			{
				responseSender.Invoke(XU0013Descriptor.CommandName, "I");
				return;
			}

			StartFunctionalTest(new SerialLineLoopbackTest(responseSender, XU0013Descriptor.CommandName, _worker));
		}

		private void ExecuteUsbLoopbackTest(CommandSender responseSender)
		{
			StartFunctionalTest(new UsbLoopbackTest(responseSender, XU0013Descriptor.CommandName, _worker));
		}

		#endregion
	}
}
