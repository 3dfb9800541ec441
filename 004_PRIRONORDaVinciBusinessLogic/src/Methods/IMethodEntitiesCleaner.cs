using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods
{
  // Extends the method service by cleaning operations.
  internal interface IMethodEntitiesCleaner
  {
    // Removes all entities of weighing tasks which are not included in the cache(weighing methods or weighing tasks) any longer.
    void RemoveFinishedTasks();

    // Deletes entities of obsolete weighing methods from database.
    // weighingMethods: Contains all method which are finished but not yet removed from the database.
    void RemoveObsoleteEntities(IEnumerable<IInternalWeighingMethod> weighingMethods);

    // Deletes entities of obsolete weighing tasks from database.
    // weighingTasks: Contains all tasks which are finished but not yet removed from the database.
    void RemoveObsoleteEntities(IEnumerable<IWeighingTask> weighingTasks);
  }
}
