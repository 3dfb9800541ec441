/*
 * Builds the SICS servers and the writable serial port used for instrument communication,
 * resolving every collaborator from an IocContainer by type or by string key when the method is
 * called. CreateMtSicsServer and CreateProductionMtSicsServer share one pattern: build a
 * ForwardingSicsServerWithActivityNotifier that may forward to the "DlcDevice" SICS port, register
 * it with the general exception handler, and hand the handler's unregister method to the server
 * they construct. CreateContinuousModeServer builds a continuous-mode server from communication
 * settings and weighing, load cell and adjustment services. CreateWritableSicsPort wraps a serial
 * port and sets its line ending from an EndOfLine value.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.BusinessLogic.Hoovering;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
using PRIRONOR.DaVinci.BusinessLogic.Production;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.UserManagement;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.Communication.Serial;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
	/// <summary>
	/// Holds no state of its own, so each call depends only on its arguments, the container's
	/// contents and the static communication settings.
	/// </summary>
	public static class CommunicationServicesFactory
	{
		public static IMtSicsServer CreateMtSicsServer(string serverDescription,
			IocContainer container, MtSicsServerOperatingMode operatingMode, IWritableSicsPort writableSicsPort)
		{
			// A null client port marks the customer server, which then takes its output worker
			// from the "CustomerMtSicsOutputWorker" key. Any non-null port selects "OutputWorker".
			bool isCustomer = (writableSicsPort == null);

			string outputWorkerKey = isCustomer ? "CustomerMtSicsOutputWorker" : "OutputWorker";
			IWorker serverWorker = container.GetInstance<IWorker>(outputWorkerKey);

			// The device is fetched by key. Only its State and SicsPort are read below, when
			// choosing the forwarding port.
			ISerialRpcDevice dlcDevice = container.GetInstance<ISerialRpcDevice>("DlcDevice");

			IWorker businessWorker = container.GetInstance<IWorker>("BusinessWorker");
			IDoorService doorService = container.GetInstance<IDoorService>();
			IHooveringService hooveringService = container.GetInstance<IHooveringService>();
			IDaVinciWeighingService weighingServiceService = container.GetInstance<IDaVinciWeighingService>();
			IRemoteWeighingService remoteWeighingService = container.GetInstance<IRemoteWeighingService>();
			IWeighingMethodService methodService = container.GetInstance<IWeighingMethodService>();
			IWeighingTaskApplicationFacade weighingService = container.GetInstance<IWeighingTaskApplicationFacade>();
			IPermissionService permissionService = container.GetInstance<IPermissionService>();
			IDaVinciApplication daVinciApplication = container.GetInstance<IDaVinciApplication>();
			IServiceModeController serviceModeController = container.GetInstance<IServiceModeController>();
			IStandbyService standbyService = container.GetInstance<IStandbyService>();
			IRoutineTestApplicationFacade routineTestService = container.GetInstance<IRoutineTestApplicationFacade>();
			ITimerFactory timerFactory = container.GetInstance<ITimerFactory>();
			IInactivityService inactivityService = container.GetInstance<IInactivityService>();

			// The forwarding port is chosen once, here: if the device is not Running at
			// creation, ForwardingPort stays null for this server even if the device comes up
			// later.
			ForwardingSicsServerWithActivityNotifier forwardingSicsServer =
				new ForwardingSicsServerWithActivityNotifier(businessWorker, serverWorker, inactivityService)
				{
					ForwardingPort = (dlcDevice.State == SerialRpcDeviceState.Running) ? dlcDevice.SicsPort : null
				};

			// The forwarding server's events are registered here, before the MtSicsServer exists.
			// The matching UnregisterSicsServerEvents method is then passed to the server's
			// constructor as a delegate.
			IGeneralExceptionHandler exceptionHandler = container.GetInstance<IGeneralExceptionHandler>();
			exceptionHandler.RegisterSicsServerEvents(forwardingSicsServer);

			// The client port is set through an object initializer, after the constructor has run.
			// For a customer server it stays null.
			MtSicsServer.MtSicsServer server = new MtSicsServer.MtSicsServer(serverDescription,
				forwardingSicsServer, daVinciApplication, serviceModeController, standbyService,
				hooveringService, weighingServiceService, remoteWeighingService,
				methodService, weighingService, permissionService, doorService, routineTestService, timerFactory, businessWorker,
				exceptionHandler.UnregisterSicsServerEvents, operatingMode){ClientPort = writableSicsPort};

			return server;
		}

		public static IWritableSicsPort CreateWritableSicsPort(ISerialPort serialPort, EndOfLine endOfLine)
		{
			// Wraps the given serial port and passes the fixed value 1024 to the constructor for
			// every port created here.
			WritableSerialSicsPort mtSicsSerialPort = new WritableSerialSicsPort(serialPort, 1024);

			// Maps each known EndOfLine to the matching NewLine one to one. Any other value, such
			// as an undefined integer cast to EndOfLine, throws InvalidOperationException, so no
			// port is returned with an unset line ending.
			switch (endOfLine)
			{
				case EndOfLine.CR:
					mtSicsSerialPort.NewLine = NewLine.Cr;
					break;

				case EndOfLine.LF:
					mtSicsSerialPort.NewLine = NewLine.Lf;
					break;

				case EndOfLine.CRLF:
					mtSicsSerialPort.NewLine = NewLine.CrLf;
					break;

				default:
					throw new InvalidOperationException("Unknown EndOfLine: " + endOfLine);
			}

			return mtSicsSerialPort;
		}

		public static IContinuousModeServer CreateContinuousModeServer(IocContainer container, IWritableSicsPort writableSicsPort, bool isNetwork)
		{
			// Here a port is not the only test. A network server with a null port is not a
			// customer: isCustomer is false and "OutputWorker" is used. The same flag is also
			// passed into the ContinuousModeServer constructor.
			bool isCustomer = (writableSicsPort == null && !isNetwork);

			string outputWorkerKey = isCustomer ? "CustomerMtSicsOutputWorker" : "OutputWorker";
			IWorker serverWorker = container.GetInstance<IWorker>(outputWorkerKey);

			// Settings come from the static SystemSettings.Communication, not from the container,
			// so they reflect whatever that property returns at creation time.
			ICommunicationSettings settings = SystemSettings.Communication;
			IDaVinciWeighingService weighingService = container.GetInstance<IDaVinciWeighingService>();
			IWorker businessWorker = container.GetInstance<IWorker>("BusinessWorker");
			IDaVinciApplication application = container.GetInstance<IDaVinciApplication>();
			IServiceModeController serviceModeController = container.GetInstance<IServiceModeController>();
			IStandbyService standbyService = container.GetInstance<IStandbyService>();
			ILoadcell loadcell = container.GetInstance<ILoadcell>();
			IAdjustmentService adjustmentService = container.GetInstance<IAdjustmentService>();
			ILevelingMonitor levelingMonitor = container.GetInstance<ILevelingMonitor>();
			IDateTimeAccess dateTimeAccess = container.GetInstance<IDateTimeAccess>();

			ContinuousModeServer server = new ContinuousModeServer(isCustomer, settings, weighingService, businessWorker, serverWorker,
				application, serviceModeController, standbyService, loadcell, adjustmentService, levelingMonitor, dateTimeAccess);
			// The client port, which may be null, is attached through SetClientPort only after
			// construction, not through a constructor argument.
			server.SetClientPort(writableSicsPort);

			return server;
		}

		/// <summary>
		/// Unlike the other two builders, this has no customer branch. It always resolves the
		/// "OutputWorker" worker, whatever port is passed.
		/// </summary>
		public static IProductionMtSicsServer CreateProductionMtSicsServer(IocContainer container, IWritableSicsPort writableSerialSicsPort)
		{
			ISerialRpcDevice dlcDevice = container.GetInstance<ISerialRpcDevice>("DlcDevice");

			IWorker businessWorker = container.GetInstance<IWorker>("BusinessWorker");
			IWorker serverWorker = container.GetInstance<IWorker>("OutputWorker");
			IDoorService doorService = container.GetInstance<IDoorService>();
			IDaVinciApplication daVinciApplication = container.GetInstance<IDaVinciApplication>();
			IStandbyService standbyService = container.GetInstance<IStandbyService>();
			IHooveringService hooveringService = container.GetInstance<IHooveringService>();
			IInactivityService inactivityService = container.GetInstance<IInactivityService>();

			// Same forwarding setup as in CreateMtSicsServer: the port is taken only when the
			// device is Running at this moment, otherwise null.
			ForwardingSicsServerWithActivityNotifier forwardingSicsServer =
				new ForwardingSicsServerWithActivityNotifier(businessWorker, serverWorker, inactivityService)
				{
					ForwardingPort =
						(dlcDevice.State == SerialRpcDeviceState.Running) ? dlcDevice.SicsPort : null
				};

			// Registration and unregistration follow the same order as in CreateMtSicsServer:
			// register on the forwarding server first, then pass the unregister delegate to the
			// new server.
			IGeneralExceptionHandler exceptionHandler = container.GetInstance<IGeneralExceptionHandler>();
			exceptionHandler.RegisterSicsServerEvents(forwardingSicsServer);

			// Receives a smaller set of services than MtSicsServer: forwarding, hoovering,
			// business worker, application, standby and door. The client port is assigned in the
			// initializer.
			ProductionMtSicsServer server = new ProductionMtSicsServer(forwardingSicsServer, hooveringService,
				businessWorker, daVinciApplication, standbyService, doorService, exceptionHandler.UnregisterSicsServerEvents)
			{ClientPort = writableSerialSicsPort};

			return server;
		}
	}
}
