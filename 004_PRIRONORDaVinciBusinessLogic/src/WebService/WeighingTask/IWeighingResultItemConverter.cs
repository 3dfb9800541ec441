/*
 * Converts a business-layer weighing result item into the web service contract's WeighingItem, the
 * type the using alias above selects by that name.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.WebServiceContracts.WeighingTask;
using WeighingItem = PRIRONOR.DaVinci.WebServiceContracts.WeighingTask.WeighingItem;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.WeighingTask
{
    interface IWeighingResultItemConverter
    {
        WeighingItem Convert(IWeighingResultItem weighingResultItem);
    }
}
