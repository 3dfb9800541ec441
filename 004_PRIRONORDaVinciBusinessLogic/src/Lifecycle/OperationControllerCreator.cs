/*
 * Creates the operation controller bound to the worker registered under the key "BusinessWorker",
 * registers it as IOperationController, and on Dispose removes that registration without disposing
 * the controller.
 */
using System;

using log4net;
using PRIRONOR.DaVinci.BusinessLogic.OperationController;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;


namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  /// <summary>
  /// This key must match the "BusinessWorker" key that Create resolves.
  /// </summary>
  [CreatorDependency(typeof(IWorker), Key = "BusinessWorker")]
  [CreatorRegistration(typeof(IOperationController))]
  public class OperationControllerCreator : ICreator
  {
    #region Fields

    private readonly IocContainer _container;
    private static readonly ILog Log = LogManager.GetLogger(typeof(OperationControllerCreator));

    #endregion

    #region Construction

    public OperationControllerCreator(IocContainer container)
    {
      _container = ParameterHelper.ThrowIfNull(container, "container");
    }

    #endregion

    #region ICreator implementation

    /// <summary>
    /// Creates the operation controller on the business worker.
    /// </summary>
    public void Create()
    {
      Log.Debug("Creating operation controller");

      IWorker worker = _container.GetInstance<IWorker>("BusinessWorker");
      // The class is qualified because, inside this namespace, the bare name OperationController
      // binds to the namespace PRIRONOR.DaVinci.BusinessLogic.OperationController rather than to
      // the class.
      _container.RegisterStaticInstance<IOperationController>(new OperationController.OperationController(worker));
    }

    #endregion
    
    #region IDisposable implementation

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Log.Debug("Disposing operation controller");

        _container.UnregisterEntries<IOperationController>();
      }
    }

    #endregion

  }
}
