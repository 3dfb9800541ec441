/*
 * Internal factory contract that builds titration weighing item templates for a titration method,
 * either new or from a stored item template entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Titration
{
    internal interface ITitrationMethodComponentFactory
    {
        IInternalWeighingItemTemplate CreateTitrationItemTemplate(ITitrationMethod titrationMethod);

        IInternalWeighingItemTemplate CreateTitrationItemTemplate(
            ItemTemplateEntity itemTemplateEntity,
            ITitrationMethod titrationMethod);
    }
}
