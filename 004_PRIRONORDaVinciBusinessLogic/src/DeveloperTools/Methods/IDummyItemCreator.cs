using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools.Methods
{
    /// <summary>
    /// Used for creating dummy method/test result items.
    /// </summary>
    internal interface IDummyItemCreator
    {
        /// <summary>
        /// Creates a dummy result item for the given task.
        /// </summary>
        IInternalWeighingResultItem CreateWeighingItem(IInternalWeighingTask task);
        IEnumerable<IInternalWeighingResult> CreateWeighingResults(IInternalWeighingResultItem item);
    }
}
