using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Services;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  /// <summary>
  /// Provides methods for managing weighing methods.
  /// </summary>
  internal interface IInternalWeighingTaskService : IWeighingTaskService
  {
    // Starts the importing.
    void StartImporting(bool tryStartLastUsedMethod);

    // Ends the importing.
    void EndImporting();
  }
}
