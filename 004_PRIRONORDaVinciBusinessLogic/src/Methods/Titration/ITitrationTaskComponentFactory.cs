/*
 * Internal factory contract that turns a titration item template into a result item of a titration
 * task, and rebuilds a weighing item of that task from a stored item entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    internal interface ITitrationTaskComponentFactory
    {
        IInternalWeighingResultItem CreateTitrationItemFromTemplate(
            ITitrationTask titrationTask,
            ITitrationItemTemplate titrationItemTemplate);

        IInternalWeighingItem CreateTitrationItemFromEntity(ItemEntity itemEntity, ITitrationTask titrationTask);
    }
}
