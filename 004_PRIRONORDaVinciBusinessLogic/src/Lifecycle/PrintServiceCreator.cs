/*
 * Creates the print queue and the print service and registers them in the container; the class is
 * an ICreator only and has no activation step. The queue runs on the OutputWorker and the service
 * on the BlockableBusinessWorker. One print service object is registered under IPrintService,
 * IRoutineTestPrintService and IAdjustmentPrintService, so all three lookups share it. Dispose
 * removes these entries and disposes the queue.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  using System;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Domain;
  using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
  using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer;
  using PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode;
  using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
  using PRIRONOR.DaVinci.BusinessLogic.Printing;
  using PRIRONOR.DaVinci.Database;
  using PRIRONOR.DaVinci.Devices.Loadcell.Mocks;
  using PRIRONOR.DaVinci.Devices.Peripherals;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.BaseFramework.Ioc;
  using PRIRONOR.Spectra.BaseFramework.Threading;
  using PRIRONOR.Spectra.Printing;

  using log4net;

  /// <summary>
  ///   Implements a ICreator for the PrintService.
  /// </summary>
  [CreatorDependency(typeof(IWorker), Key = "OutputWorker")]
  [CreatorDependency(typeof(IWorker), Key = "BlockableBusinessWorker")]
  [CreatorRegistration(typeof(IPrintQueue))]
  [CreatorRegistration(typeof(IPrintService))]
  [CreatorRegistration(typeof(QualityManagement.RoutineTest.IRoutineTestPrintService))]
  [CreatorRegistration(typeof(QualityManagement.Adjustment.IAdjustmentPrintService))]
  public class PrintServiceCreator : ICreator
  {
    #region Static Fields

    /// <summary>
    ///   The logger.
    /// </summary>
    private static readonly ILog Log = LogManager.GetLogger(typeof(PrintServiceCreator));

    #endregion

    #region Fields

    /// <summary>
    ///   The IOC container reference.
    /// </summary>
    private readonly IocContainer _container;

    #endregion

    #region Constructors and Destructors

    /// <summary>
    ///   Initializes a new instance of the <see cref="PrintServiceCreator" /> class.
    /// </summary>
    public PrintServiceCreator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    /// <summary>
    ///   Creates the print queue and print service instances.
    /// </summary>
    public void Create()
    {
      Log.Debug("Creating print service");
      // Both workers are resolved by key and must already be registered, as the dependency
      // attributes declare.
      var outputWorker = _container.GetInstance<IWorker>("OutputWorker");
      var blockableBusinessWorker = _container.GetInstance<IWorker>("BlockableBusinessWorker");
      IAlibiMemoryService alibiMemoryService;
      _container.TryGetInstance(out alibiMemoryService);
      var printQueue = new PrintQueue(outputWorker);
      var printingService = new Printing.PrintService(blockableBusinessWorker);
      _container.RegisterStaticInstance<IPrintQueue>(printQueue);
      _container.RegisterStaticInstance<IPrintService>(printingService);
      _container.RegisterStaticInstance<QualityManagement.RoutineTest.IRoutineTestPrintService>(printingService);
      _container.RegisterStaticInstance<QualityManagement.Adjustment.IAdjustmentPrintService>(printingService);
    }

    #region Public Methods and Operators

    /// <summary>
    ///   Disposes the instance.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);

      // Dispose(bool) acts only when disposing is true, which this public method always passes.
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing print service");
        // Besides the three print service interfaces registered by Create, the weighing item and
        // weighing task print service entries are removed too.
        _container.UnregisterEntries<Methods.IWeighingItemPrintService>();
        _container.UnregisterEntries<Methods.IWeighingTaskPrintService>();
        _container.UnregisterEntries<QualityManagement.Adjustment.IAdjustmentPrintService>();
        _container.UnregisterEntries<QualityManagement.RoutineTest.IRoutineTestPrintService>();
        // The print service object is only unregistered here, not disposed.
        _container.UnregisterEntries<Printing.IPrintService>();

        IPrintQueue printQueue;
        // The queue is the only object disposed, and only when the container still yields one; it
        // is unregistered before Dispose is called on it.
        if (_container.TryGetInstance(out printQueue))
        {
          _container.UnregisterEntries<IPrintQueue>();
          printQueue.Dispose();
        }
      }
    }

    #endregion
  }
}
