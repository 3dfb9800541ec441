/*
 * Builds the dosing engine's process factories at start-up, registers them in the IoC container
 * and removes them again on disposal. Create resolves device, head data, timing, worker and
 * resource services from the container. It wires them into a shared step factory, three process
 * factories and a process builder factory, then registers those four factories as static
 * instances. Each process factory gets a delegate that turns steps, abort steps and reservers into
 * a Process run on the blockable worker. Activate completes at once and Deactivate does nothing,
 * so all the work happens in Create and Dispose.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.GoToHomeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Door;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using log4net;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
	/// <summary>
	/// The registration attributes name the four factory interfaces that Create registers. The
	/// dependency attributes name services it reads from the container, and the keyed worker
	/// dependency matches the "BusinessWorker" key resolved in Create.
	/// </summary>
	[CreatorRegistration(typeof(IPurgeProcessFactory))]
	[CreatorDependency(typeof(IWeighingService))]
    [CreatorRegistration(typeof(IGoToHomeProcessFactory))]
	[CreatorDependency(typeof(IDosingLiftService))]
	[CreatorDependency(typeof(IDosingModuleService))]
	[CreatorDependency(typeof(IPumpService))]
	[CreatorDependency(typeof(IPowderDosingHeadDataService))]
	[CreatorDependency(typeof(ILiquidDosingHeadDataService))]
	[CreatorDependency(typeof(IDosingHeadReserverFactory))]
	[CreatorDependency(typeof(IDoorAutomationService))]
	[CreatorDependency(typeof(ILoadcellSettings))]
	[CreatorDependency(typeof(ITimerFactory))]
	[CreatorDependency(typeof(IDateTimeAccess))]
	[CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
	[CreatorDependency(typeof(IResourceManager<IAntistaticService>))]
    [CreatorDependency(typeof(IResourceManager<IStaticDetectionService>))]
    [CreatorDependency(typeof(ISampleChangerService))]
    [CreatorRegistration(typeof(IDosingProcessBuilderFactory))]
	[CreatorRegistration(typeof(IDosingProcessFactory))]
	public class DosingEngineCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
	{
		private static readonly ILog Log = LogManager.GetLogger(typeof(DosingEngineCreatorAndActivator));
		/// <summary>
		/// Create uses this container to resolve dependencies and register the factories, and
		/// Dispose uses it to unregister them.
		/// </summary>
		private readonly IocContainer _container;

		public DosingEngineCreatorAndActivator(IocContainer container)
		{
			// The field gets the value returned by the null check, so later methods use it without
			// checking it again.
			_container = ParameterHelper.ThrowIfNull(container, "container");
		}

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		public void Create()
		{
			Log.Debug("Creating dosing engine");
			// Every dependency is resolved here, before any object is built or any registration is
			// made.
			var loadcellSettings = _container.GetInstance<ILoadcellSettings>();
			var dosingLiftService = _container.GetInstance<IDosingLiftService>();
			var dosingModuleService = _container.GetInstance<IDosingModuleService>();
			var pumpService = _container.GetInstance<IPumpService>();
			var powderHeadDataService = _container.GetInstance<IPowderDosingHeadDataService>();
		    var testHeadDataService = _container.GetInstance<IPowderDosingTestHeadDataService>();
			var liquidHeadDataService = _container.GetInstance<ILiquidDosingHeadDataService>();
			var dosingHeadReserverFactory = _container.GetInstance<IDosingHeadReserverFactory>();
			var doorAutomationService = _container.GetInstance<IDoorAutomationService>();
			var loadcellService = _container.GetInstance<IWeighingService>();
			var timerFactory = _container.GetInstance<ITimerFactory>();
			var dateTimeAccess = _container.GetInstance<IDateTimeAccess>();
			// Two workers are resolved. The "BusinessWorker" goes to the step factory, while the
			// "BlockableBusinessWorker" goes to the builder factory and runs every Process created
			// below.
			var worker = _container.GetInstance<IWorker>("BusinessWorker");
			var onDemandWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
			var antistaticServiceResourceManager = _container.GetInstance<IResourceManager<IAntistaticService>>();
            var staticDetectionServiceResourceManager = _container.GetInstance<IResourceManager<IStaticDetectionService>>();
            // The antistatic manager's ReadOnlyResource goes to the dosing process factory along
            // with the manager itself; the go-to-home factory gets only the manager.
            var antistaticReservableService = antistaticServiceResourceManager.ReadOnlyResource;
			var sampleChangerService = _container.GetInstance<ISampleChangerService>();
            var alibiMemoryService = _container.GetInstance<IAlibiMemoryService>();
			var dosingProcessBuilderFactory = new DosingProcessBuilderFactory(dosingLiftService, sampleChangerService, BlUtilities.Resources, onDemandWorker);
			// The dosing and purge process factories share this one step factory, so both build
			// their steps from the same services.
			var dosingStepFactory = new DosingStepFactory(loadcellSettings, dosingLiftService,  dosingModuleService, pumpService,
                                                         powderHeadDataService, testHeadDataService, liquidHeadDataService, 
                                                         doorAutomationService, loadcellService, timerFactory, dateTimeAccess,
                                                         worker, alibiMemoryService);
            // The last argument is a delegate that the factory calls with its steps, abort steps
            // and reservers. The reservers are copied to an array and merged through
            // BlUtilities.Resources.CreateResourcesReserverForUserProcess, and the resulting
            // Process runs on the blockable worker. The go-to-home and purge factories below
            // follow the same pattern with their own abort reason and step identifier types.
            var dosingProcessFactory = new DosingProcessFactory(dosingStepFactory, pumpService, dosingModuleService, 
                dosingLiftService, dosingHeadReserverFactory, antistaticReservableService, antistaticServiceResourceManager, staticDetectionServiceResourceManager,
                (steps, abortSteps, reservers) => new Process<DosingProcessAbortReason, DosingProcessStepIdentifier>(
					steps,
					abortSteps,
					BlUtilities.Resources.CreateResourcesReserverForUserProcess(reservers.ToArray()),
					onDemandWorker));
			// Go-to-home steps come from their own step factory, built only from door, lift and
			// module services.
			var goToHomeStepFactory = new GoToHomeStepsFactory(doorAutomationService, dosingLiftService, 
                dosingModuleService);
            var goToHomeProcessFactory = new GoToHomeProcessFactory(goToHomeStepFactory, dosingModuleService, 
                dosingLiftService, antistaticServiceResourceManager,
                (steps, abortSteps, reservers) => new Process<GoToHomeProcessAbortReason, GoToHomeProcessStepIdentifier>(
					steps,
					abortSteps,
					BlUtilities.Resources.CreateResourcesReserverForUserProcess(reservers.ToArray()),
					onDemandWorker));
			var purgeProcessFactory = new PurgeProcessFactory(dosingStepFactory, pumpService, liquidHeadDataService,
                dosingModuleService, dosingHeadReserverFactory, 
                (steps, abortSteps, reservers) => new Process<PurgeProcessAbortReason, PurgeProcessStepIdentifier>(
					steps,
					abortSteps,
					BlUtilities.Resources.CreateResourcesReserverForUserProcess(reservers.ToArray()),
					onDemandWorker));

			// Registration starts only once all four objects exist; Dispose removes these same
			// four interface types.
			_container.RegisterStaticInstance<IDosingProcessBuilderFactory>(dosingProcessBuilderFactory);
			_container.RegisterStaticInstance<IDosingProcessFactory>(dosingProcessFactory);
			_container.RegisterStaticInstance<IGoToHomeProcessFactory>(goToHomeProcessFactory);
			_container.RegisterStaticInstance<IPurgeProcessFactory>(purgeProcessFactory);
		}

		/// <summary>
		/// There is nothing to start, so the callback is signalled complete immediately.
		/// </summary>
		public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
		{
			AsyncResult.NotifyCompleted(callback);
		}

		/// <summary>
		/// Empty: the registered factories stay in the container until Dispose.
		/// </summary>
		public void Deactivate()
		{
			
		}

		/// <summary>
		/// All cleanup runs through Dispose(true), and finalization is suppressed.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			// Container entries are removed only on the disposing path; with false, nothing is
			// touched.
			if (disposing)
			{
				Log.Debug("Disposing dosing engine");
				// Entries are removed in the reverse of the order in which Create registered them.
				_container.UnregisterEntries<IPurgeProcessFactory>();
				_container.UnregisterEntries<IGoToHomeProcessFactory>();
				_container.UnregisterEntries<IDosingProcessFactory>();
				_container.UnregisterEntries<IDosingProcessBuilderFactory>();
			}
		}
	}
}
