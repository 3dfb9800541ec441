/*
 * Parameterless factory building the web service contract's adjustment-strategy response.
 */
using PRIRONOR.DaVinci.WebServiceContracts.Adjustment;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Adjustment
{
    internal interface IGetAdjustmentStrategyResponseFactory
    {
        GetAdjustmentStrategyResponse CreateGetAdjustmentStrategyResponse();
    }
}
