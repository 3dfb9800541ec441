using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Services;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides methods for managing weighing methods.
  /// </summary>
  internal interface IInternalWeighingMethodService : IWeighingMethodService
  {
    // Notified when the edit status occur.
    EvaluateMethodUsageCallback ExtensionToEvaluateMethodUsage { set; }
    // Notified when an weighing task switches to new method version.
    SwitchCurrentTaskToNewMethodVersionCallback ExtensionToSwitchCurrentTaskToNewMethodVersion { set; }
    // Notified when a method is deleted and the deletion must be prepared.
    PrepareDeletionOfMethodCallback ExtensionToPrepareDeletionOfMethod { set; }
    // Notified when method relationships must be tested.
    RetrieveMethodsOfTasksCallback ExtensionToRetrieveMethodsOfTasks { set; }

    // Indicates whether the method service is currently importing methods.
    bool IsImporting { get; set; }

    // Returns the method by the specified identifier.
    // methodId: The method identifier.
    // Returns: The method with the specified identifier.
    IWeighingMethod LookupMethod(long methodId);

    // Commits the modified methods.
    // removeObsoleteEntities: Indicates whether obsolete entities should be removed from the database or keep them.
    // methods: The modified methods.
    void SaveChanges(bool removeObsoleteEntities, params IWeighingMethod[] methods);

    // Gets a value indicating the reason why a method cannot be started.
    // weighingMethod: The weighing method to check.
    // Returns: A value indicating the reason why a method cannot be started.
    StartMethodPreventionReason? GetMethodStartPreventionReason(IWeighingMethod weighingMethod);

    // Ensures that the tasks are ready after importing.
    // This is necessary because JIT properties are not initializes during reconstructing of a ser
    void EnsureReadinessAfterImport();
  }
}
