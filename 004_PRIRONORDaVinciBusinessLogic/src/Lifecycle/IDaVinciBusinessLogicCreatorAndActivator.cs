using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.Lifecycle
{
  /// <summary>
  /// Definition for services that take care of the creation, activation and deactivation of the business logic layer services.
  /// </summary>
  /// <remarks>
  /// The implementation of this type is used to create all services of the business logic framework for Davinci troughout the lifecycle of the application.
  /// 
  /// It takes care of instantiating all services in the procedure of <see cref="ICreator.Create"/> and provides a method <see cref="ICreatorAndActivator.Activate"/>
  /// to activate all services in an order that ensures services are started that only depends on services that are already started.<br/>
  /// If deactivated all services will be deactivated in a inverted order of the activation.
  /// <br/>
  /// Then the all disposable services will be disposed in the same order again.
  /// </remarks>
  public interface IDaVinciBusinessLogicCreatorAndActivator : ICreator
  {
    /// <summary>
    /// Tests the status light of the terminal.
    /// </summary>
    /// <param name="worker">The worker.</param>
    void BeginTestStatusLight(IWorker worker);

    /// <summary>
    /// Activates the business logic services.
    /// </summary>
    /// <param name="callback">The service callback.</param>
    void ActivateBusinessLogicServices(AsyncCallback callback);

    /// <summary>
    /// Activates the services for loadcell communication.
    /// </summary>
    /// <param name="callback">The service callback.</param>
    void ActivateServicesForLoadcellCommunication(AsyncCallback callback);

    /// <summary>
    /// It takes care of deactivating all services in another method <see cref="ICreatorAndActivator.Deactivate"/> to avoid sideeffects when a service that depends
    /// on other services is deactivated before the one that depends on it.
    /// </summary>
    void Deactivate();
  }
}
