/*
 * Creates the dosing head data services, registers them in the IoC container and drives their
 * lifetime. Create builds five head data services that share the same RFID, system message, dosing
 * module and worker services. It also builds a validator and a reserver factory over the powder,
 * powder test and liquid services, then registers all of these. The powder and liquid services are
 * registered a second time as keyed head data event sources. The same instances are kept in fields
 * so that Activate and Deactivate can start and stop them when dosing is available, and Dispose
 * unregisters and disposes them.
 */
using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
    /// <summary>
    /// The keyed event source registrations here must use exactly the same key strings as Create
    /// and Dispose, including the trailing space in the liquid key.
    /// </summary>
    [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
	[CreatorRegistration(typeof(IServiceHeadDataService))]
	[CreatorRegistration(typeof(IPowderDosingHeadDataService))]
	[CreatorRegistration(typeof(IDosingHeadDataEventSource), Key = "LiquidHeadEventSource ")]
	[CreatorDependency(typeof(IRfidReaderService))]
	[CreatorDependency(typeof(IRfidTagEventSource))]
	[CreatorDependency(typeof(ISystemMessageService))]
	[CreatorRegistration(typeof(ILiquidDosingHeadDataService))]
	[CreatorDependency(typeof(IDosingModuleService))]
	[CreatorRegistration(typeof(IPowderDosingTestHeadDataService))]
	[CreatorRegistration(typeof(IMinWeighTestHeadDataService))]
	[CreatorRegistration(typeof(IDosingHeadDataValidator))]
	[CreatorRegistration(typeof(IDosingHeadReserverFactory))]
	[CreatorRegistration(typeof(IDosingHeadDataEventSource), Key = "PowderHeadEventSource")]
	public class DosingHeadDataServicesCreatorAndActivator: CreatorAndActivatorBase, ICreatorAndActivator
	{
        /// <summary>
        /// Create uses this container to resolve and register services, and Dispose uses it to
        /// unregister them.
        /// </summary>
        private readonly IocContainer _container;
		private static readonly ILog Log = LogManager.GetLogger(typeof(DosingHeadDataServicesCreatorAndActivator));

		public DosingHeadDataServicesCreatorAndActivator(IocContainer container)
		{
			_container = ParameterHelper.ThrowIfNull(container, "container");
		}

	    /// <summary>
	    /// These concrete instances are kept after Create so that Activate, Deactivate and Dispose
	    /// act on the very objects that were registered; they stay null until Create runs.
	    /// </summary>
	    private PowderDosingHeadDataService _powderDosingHeadDataService;
		private PowderDosingTestHeadDataService _powderDosingTestHeadDataService;
	    private LiquidDosingHeadDataService _liquidDosingHeadDataService;
	    private MinWeighTestHeadDataService _minWeighTestHeadDataService;
		private ServiceHeadDataService _serviceHeadDataService;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Is a consequence of this class being a factory.")]
        public void Create()
		{
			Log.Debug("Creating dosing head data services.");
			var dosingModuleService = _container.GetInstance<IDosingModuleService>();
			var rfidReaderService = _container.GetInstance<IRfidReaderService>();
			var rfidTagEventSource = _container.GetInstance<IRfidTagEventSource>();
			var worker = _container.GetInstance<IWorker>("BusinessWorker");
			var systemMessageService = _container.GetInstance<ISystemMessageService>();
			var sampleChangerService = _container.GetInstance<ISampleChangerService>();
			// The validator is built here with no dependencies; this class only registers it and
			// never activates or disposes it.
			var headDataValidator = new DosingHeadDataValidator();
			
            // All five services are constructed before any registration, and only the service head
            // service also receives the sample changer service.
            _liquidDosingHeadDataService =
                new LiquidDosingHeadDataService(rfidReaderService, rfidTagEventSource, systemMessageService, dosingModuleService, worker);
		    _powderDosingTestHeadDataService = 
                new PowderDosingTestHeadDataService(rfidReaderService, rfidTagEventSource, systemMessageService, 
                dosingModuleService, worker);
			_powderDosingHeadDataService =
                new PowderDosingHeadDataService(rfidReaderService, rfidTagEventSource, systemMessageService, 
                dosingModuleService, worker);
			_minWeighTestHeadDataService =
				new MinWeighTestHeadDataService(rfidReaderService, rfidTagEventSource, systemMessageService, dosingModuleService,worker);
			_serviceHeadDataService =
                new ServiceHeadDataService(rfidReaderService, rfidTagEventSource, systemMessageService, 
                dosingModuleService, sampleChangerService, worker);

			// Only the powder, powder test and liquid services are passed to the reserver factory;
			// the min-weigh test and service head services are not.
			var dosingHeadReserverFactory = new DosingHeadReserverFactory(_powderDosingHeadDataService, _powderDosingTestHeadDataService, _liquidDosingHeadDataService);
			_container.RegisterStaticInstance<IDosingHeadDataValidator>(headDataValidator);
			_container.RegisterStaticInstance<IPowderDosingHeadDataService>(_powderDosingHeadDataService);
			_container.RegisterStaticInstance<IPowderDosingTestHeadDataService>(_powderDosingTestHeadDataService);
			// The powder service is registered twice, under its own interface and as the
			// "PowderHeadEventSource" event source, so consumers of either get the same instance.
			// The liquid service below is registered the same way.
			_container.RegisterStaticInstance<IDosingHeadDataEventSource>(_powderDosingHeadDataService, "PowderHeadEventSource");
			_container.RegisterStaticInstance<ILiquidDosingHeadDataService>(_liquidDosingHeadDataService);
			_container.RegisterStaticInstance<IDosingHeadDataEventSource>(_liquidDosingHeadDataService, "LiquidHeadEventSource ");
			_container.RegisterStaticInstance<IMinWeighTestHeadDataService>(_minWeighTestHeadDataService);
			_container.RegisterStaticInstance<IServiceHeadDataService>(_serviceHeadDataService);
			_container.RegisterStaticInstance<IDosingHeadReserverFactory>(dosingHeadReserverFactory);
		}


		/// <summary>
		/// The base class helper ExecuteSyncActivate runs the private Activate and is given the
		/// callback.
		/// </summary>
		public void Activate(PRIRONOR.DaVinci.Base.Threading.AsyncCallback callback)
		{
			ExecuteSyncActivate(Activate, callback);
		}

		/// <summary>
		/// Services start only when FeatureFlags.IsDosingAvailable is set; otherwise they are built
		/// and registered but never activated.
		/// </summary>
		private void Activate()
		{
			if (FeatureFlags.IsDosingAvailable)
			{
				Log.Debug("Activating dosing head data services");
				_powderDosingHeadDataService.Activate();
				_powderDosingTestHeadDataService.Activate();
				_liquidDosingHeadDataService.Activate();
				_minWeighTestHeadDataService.Activate();
				_serviceHeadDataService.Activate();
			}
		}

		public void Deactivate()
		{
			// This uses the same flag check as Activate, so as long as the flag has not changed,
			// only services that were activated get deactivated.
			if (FeatureFlags.IsDosingAvailable)
			{
				Log.Debug("Deactivating dosing head data services");

				_powderDosingHeadDataService.Deactivate();
				_powderDosingTestHeadDataService.Deactivate();
				_liquidDosingHeadDataService.Deactivate();
				_minWeighTestHeadDataService.Deactivate();
				_serviceHeadDataService.Deactivate();
			}		
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing)
		{
			if (disposing)
			{
                Log.Debug("Disposing dosing head data services");

				// Each service is unregistered and disposed only if the container still resolves
				// its interface; otherwise its field is left alone.
				if (_container.TryGetInstance<ILiquidDosingHeadDataService>(out _))
				{
					_container.UnregisterEntries<ILiquidDosingHeadDataService>();
					_liquidDosingHeadDataService.Dispose();
				}
			    // The keyed event source entries are removed unconditionally, right after the
			    // service they refer to, and the key must match the one used at registration.
			    _container.UnregisterEntry<IDosingHeadDataEventSource>("LiquidHeadEventSource ");
                if (_container.TryGetInstance<IPowderDosingHeadDataService>(out _))
                {
                    _container.UnregisterEntries<IPowderDosingHeadDataService>();
                    _powderDosingHeadDataService.Dispose();
                }
			    if (_container.TryGetInstance<IPowderDosingTestHeadDataService>(out _))
			    {
			        _container.UnregisterEntries<IPowderDosingTestHeadDataService>();
			        _powderDosingTestHeadDataService.Dispose();
			    }
                _container.UnregisterEntry<IDosingHeadDataEventSource>("PowderHeadEventSource");
			    if (_container.TryGetInstance<IMinWeighTestHeadDataService>(out _))
			    {
			        _container.UnregisterEntries<IMinWeighTestHeadDataService>();
			        _minWeighTestHeadDataService.Dispose();
			    }
				if (_container.TryGetInstance<IServiceHeadDataService>(out _))
				{
					_container.UnregisterEntries<IServiceHeadDataService>();
					_serviceHeadDataService.Dispose();
				}
				// The reserver factory holds references to three of the head services, but here it
				// is only unregistered, not disposed.
				if (_container.TryGetInstance<IDosingHeadReserverFactory>(out _))
				{
					_container.UnregisterEntries<IDosingHeadReserverFactory>();
				}
			}
		}
	}
}
