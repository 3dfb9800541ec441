/*
 * Creates SQC weighing items for an SQC task, either from an item template or from a stored item
 * entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    internal interface ISqcWeighingTaskComponentFactory
    {
        IInternalWeighingResultItem CreateSqcWeighingItemFromTemplate(
            ISqcWeighingTask sqcWeighingTask, ISqcWeighingItemTemplate sqcWeighingItemTemplate);

        /// <summary>
        /// The template path returns a result item; this entity path returns only the more general
        /// internal weighing item.
        /// </summary>
        IInternalWeighingItem CreateSqcWeighingItemFromEntity(ItemEntity itemEntity, ISqcWeighingTask sqcWeighingTask);
    }
}
