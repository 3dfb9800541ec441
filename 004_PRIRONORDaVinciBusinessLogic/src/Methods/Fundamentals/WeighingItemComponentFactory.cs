/*
 * Creates weighing result objects behind IInternalWeighingResult. Each call returns a new plain or
 * dosing result, either empty or built from stored database entities together with the result item
 * it belongs to. The dosing variant also takes a dosing head result entity.
 */
using PRIRONOR.DaVinci.BusinessLogic.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Dosing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
	internal class WeighingItemComponentFactory : IWeighingItemComponentFactory
	{
        public IInternalWeighingResult CreateResult()
        {
            var weighingResult = new WeighingResult();
            return weighingResult;
        }

        public IInternalWeighingResult CreateResult(
            IWeighingResultItem weighingResultItem,
            PRIRONOR.DaVinci.Database.ResultEntity resultEntity)
        {
            var weighingResult = new WeighingResult(resultEntity, weighingResultItem);
            return weighingResult;
        }

        public IInternalWeighingResult CreateDosingWeighingResult()
        {
            var dosingWeighingResult = new DosingWeighingResult();
            return dosingWeighingResult;
        }

        public IInternalWeighingResult CreateDosingWeighingResult(
            IWeighingResultItem weighingResultItem,
            PRIRONOR.DaVinci.Database.ResultEntity resultEntity,
            PRIRONOR.DaVinci.Database.DosingHeadResultEntity dosingHeadResultEntity)
        {
            // Arguments are passed in the order the dosing result's constructor takes them, with
            // the result item last, which differs from this method's parameter order.
            var dosingWeighingResult = new DosingWeighingResult(resultEntity, dosingHeadResultEntity, weighingResultItem);
            return dosingWeighingResult;
        }
	}
}
