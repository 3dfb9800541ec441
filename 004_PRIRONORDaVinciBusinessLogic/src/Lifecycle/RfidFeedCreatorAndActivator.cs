/*
 * Builds the dosing-head feed and the RFID tag feed from services resolved out of the IoC
 * container, and ties both to the container lifecycle. Create must run first: it resolves the
 * dependencies, builds a DosingHeadFeed and registers it so others can resolve it, then builds an
 * RfidTagFeed that stays private to this class. Activate and Deactivate always start and stop the
 * RFID tag feed, but the dosing head feed only while FeatureFlags.IsDosingAvailable is set.
 * Dispose unregisters container entries and disposes both feeds, so it relies on Create having
 * run.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using log4net;

  using PRIRONOR.DaVinci.BusinessLogic.Client.DosingHead;
  using PRIRONOR.DaVinci.BusinessLogic.Client.RfidTag;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
  using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
  using PRIRONOR.DaVinci.BusinessLogic.Methods;
  using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DosingService;
  using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
  using PRIRONOR.DaVinci.BusinessLogic.Rfid;
  using PRIRONOR.DaVinci.BusinessLogic.Service;
  using PRIRONOR.DaVinci.BusinessLogic.SystemConfiguration.SystemSettings;
  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Threading;
  using PRIRONOR.Spectra.BaseFramework;

  using PRIRONOR.Spectra.BaseFramework.Ioc;

  using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;

  /// <summary>
  /// The CreatorDependency attributes name container types that Create resolves, and
  /// CreatorRegistration names the DosingHeadFeed it registers; keep them in step when Create
  /// changes.
  /// </summary>
  [CreatorDependency(typeof(IRfidTagEventSource))]
  [CreatorRegistration(typeof(DosingHeadFeed))]
  [CreatorDependency(typeof(IDosingHeadConfigurationService))]
  [CreatorDependency(typeof(ILabXDosingHeadDisconnectListener))]
  [CreatorDependency(typeof(ILiquidDosingHeadDataService))]
  [CreatorDependency(typeof(IPowderDosingHeadDataService))]
  [CreatorDependency(typeof(IPowderDosingTestHeadDataService))]
  [CreatorDependency(typeof(IMinWeighTestHeadDataService))]
  [CreatorDependency(typeof(IServiceHeadDataService))]
  [CreatorDependency(typeof(IWeighingTaskService))]
  [CreatorDependency(typeof(IRoutineTestService))]
  [CreatorDependency(typeof(IPowderDosingTestFactory))]
  [CreatorDependency(typeof(IStandbyService))]
  [CreatorDependency(typeof(ISampleChangerAdjustmentApplicationFacade))]
  [CreatorDependency(typeof(IDosingHeadPurgeService))]
  [CreatorDependency(typeof(IServiceModeController))]
  [CreatorDependency(typeof(ISystemSettingsService))]
  public class RfidFeedCreatorAndActivator : CreatorAndActivatorBase, ICreatorAndActivator
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(RfidFeedCreatorAndActivator));

    /// <summary>
    /// Used both to resolve dependencies in Create and to register and unregister the dosing feed.
    /// </summary>
    private readonly IocContainer _container;

    /// <summary>
    /// Set in Create and registered in the container, but still owned here: only Dispose below
    /// disposes it.
    /// </summary>
    private DosingHeadFeed _dosingFeed;

    /// <summary>
    /// Never registered, so it is reachable only through this class's Activate, Deactivate and
    /// Dispose.
    /// </summary>
    private RfidTagFeed _rfidTagFeed;

    public RfidFeedCreatorAndActivator(IocContainer container)
    {
      _container = container.ThrowIfNull("container");
    }

    public void Create()
    {
      var weighingTaskService = _container.GetInstance<IWeighingTaskService>();

      var liquidHeadDataService = _container.GetInstance<ILiquidDosingHeadDataService>();
      var powderHeadDataService = _container.GetInstance<IPowderDosingHeadDataService>();
      var powderTestHeadDataService = _container.GetInstance<IPowderDosingTestHeadDataService>();
      var minWeightTestDataService = _container.GetInstance<IMinWeighTestHeadDataService>();
      var serviceHeadDataService = _container.GetInstance<IServiceHeadDataService>();
      var headConfigurationService = _container.GetInstance<IDosingHeadConfigurationService>();
      var dosingService = _container.GetInstance<IDosingService>();
      var routineTestService = _container.GetInstance<IRoutineTestService>();
      var testFactory = _container.GetInstance<IPowderDosingTestFactory>();
      var standbyService = _container.GetInstance<IStandbyService>();
      var sampleChangerAdjustmentFacade = _container.GetInstance<ISampleChangerAdjustmentApplicationFacade>();
      var feedPurgeService = _container.GetInstance<IDosingHeadPurgeService>();
      var serviceModeController = _container.GetInstance<IServiceModeController>();
      var labXDosingHeadDisconnectListener = _container.GetInstance<ILabXDosingHeadDisconnectListener>();
      // The arguments are positional and do not follow the resolve order above (powder services
      // come before liquid), so the order must match the DosingHeadFeed constructor.
      _dosingFeed = new DosingHeadFeed(
        powderHeadDataService, powderTestHeadDataService, liquidHeadDataService, minWeightTestDataService, serviceHeadDataService, 
        headConfigurationService, dosingService, weighingTaskService, routineTestService, testFactory, standbyService, sampleChangerAdjustmentFacade, feedPurgeService, serviceModeController, labXDosingHeadDisconnectListener);
      // The generic type is inferred from the field, so the entry is keyed by the concrete
      // DosingHeadFeed type, matching the CreatorRegistration attribute.
      _container.RegisterStaticInstance(_dosingFeed);

      var rfidTagEventSource = _container.GetInstance<IRfidTagEventSource>();
      var systemSettings = _container.GetInstance<ISystemSettingsService>();
      // Built only after the dosing feed is registered; its two dependencies are resolved just
      // before it.
      _rfidTagFeed = new RfidTagFeed(rfidTagEventSource, systemSettings);
    }

    public void Activate(AsyncCallback callback)
    {
      // Hands the parameterless Activate below to the base class helper together with the
      // callback.
      ExecuteSyncActivate(Activate, callback);
    }

    private void Activate()
    {
      Log.Debug("Activating clients");
      // The RFID tag feed is activated first and independently of the dosing feature flag.
      _rfidTagFeed.Activate();

      // The flag is read again on every call, so Activate and Deactivate each decide separately
      // whether the dosing feed takes part.
      if (FeatureFlags.IsDosingAvailable)
      {
        Log.Debug("Activating dosing head feed");
        _dosingFeed.Activate();
      }
    }

    public void Deactivate()
    {
      Log.Debug("Deactivating clients");
      // Deactivation follows the same order as activation: RFID tag feed first, then the dosing
      // feed if the flag is set.
      _rfidTagFeed.Deactivate();

      if (FeatureFlags.IsDosingAvailable)
      {
        Log.Debug("Deactivating dosing head feed");
        _dosingFeed.Deactivate();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      // Only the explicit Dispose path does work; with disposing false nothing is released.
      if (!disposing) return;

      Log.Debug("Disposing clients");

      // The entry is removed before the feed is disposed, so the container stops handing out the
      // feed before it is torn down.
      _container.UnregisterEntries<DosingHeadFeed>();
      // Disposed whether or not the dosing feature flag is set, unlike Activate and Deactivate.
      _dosingFeed.Dispose();

      // Removes the purge service entry as well, although Create only resolved that service and
      // did not register it.
      _container.UnregisterEntries<IDosingHeadPurgeService>();

      _rfidTagFeed.Dispose();

    }
  }
}
