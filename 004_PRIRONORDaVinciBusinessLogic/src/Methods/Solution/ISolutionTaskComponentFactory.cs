/*
 * Creates items for a solution task, either from an item template or from a stored item entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    internal interface ISolutionTaskComponentFactory
    {
        IInternalWeighingResultItem CreateSolutionItemFromTemplate(
            ISolutionTask solutionTask, ISolutionItemTemplate solutionItemTemplate);

        /// <summary>
        /// The template path returns a result item; this entity path returns only the more general
        /// internal weighing item.
        /// </summary>
        IInternalWeighingItem CreateSolutionItemFromEntity(ItemEntity itemEntity, ISolutionTask solutionTask);
    }
}
