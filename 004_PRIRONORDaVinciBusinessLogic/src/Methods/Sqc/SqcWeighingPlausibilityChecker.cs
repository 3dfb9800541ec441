/*
 * Decides whether an SQC weighing's net weight, with packaging tare removed, lies inside a
 * percentage band around the template's target weight. Both public overloads reduce their input to
 * a template and a net weight, then call one private range test; they differ in where that
 * template and weight come from.
 */
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Helper;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcWeighingPlausibilityChecker : IAutomaticFeederPlausibilityChecker, IWeighingTaskPlausibilityChecker
    {
        /// <summary>
        /// Read only by the single-argument overload; the parameterless constructor leaves it
        /// unset.
        /// </summary>
        private readonly ISqcWeighingItemTemplate _itemTemplate;

        public SqcWeighingPlausibilityChecker(ISqcWeighingItemTemplate itemTemplate)
        {
            _itemTemplate = itemTemplate;
        }

        public SqcWeighingPlausibilityChecker()
        {
        }

        /// <summary>
        /// Uses the net weight already stored on the item together with the constructor's template,
        /// and returns false for non-SQC items or a missing net value.
        /// </summary>
        public bool CheckPlausibility(IWeighingResultItem item)
        {
            var sqcItem = item as ISqcWeighingItem;
            if (sqcItem == null || sqcItem.NetExcludingPackagingTare == null)
            {
                return false;
            }

            return CheckPlausibility(_itemTemplate, (Weight)sqcItem.NetExcludingPackagingTare);
        }

        /// <summary>
        /// Derives the net weight from the scale result, using the display unit, custom unit and
        /// packaging tare, and uses the item's own template rather than the stored one.
        /// </summary>
        public bool CheckPlausibility(IWeighingResultItem item, IWeighingResult result)
        {
            var sqcItem = item as ISqcWeighingItem;
            if (sqcItem == null || result == null)
            {
                return false;
            }

            var netExcludingPackagingTare = SqcWeightHelper.CalculateNetExcludingPackagingTare(result.NetWeight,
                                                                                               item.ItemTemplate.DisplayUnit,
                                                                                               item.CustomUnit,
                                                                                               sqcItem.PackagingTare);

            return CheckPlausibility((ISqcWeighingItemTemplate)sqcItem.ItemTemplate, netExcludingPackagingTare);
        }

        private static bool CheckPlausibility(ISqcWeighingItemTemplate itemTemplate,
                                              Weight netExcludingPackagingTare)
        {
            decimal target = itemTemplate.TargetWeight.Value;
            int limits = itemTemplate.PlausibilityLimits;
            // The percentage is applied in decimal arithmetic, so target 250 with limits 3 gives
            // delta 7.5 and the inclusive band 242.5 to 257.5.
            decimal delta = (target * limits / 100);
            decimal min = target - delta;
            decimal max = target + delta;
            decimal val = netExcludingPackagingTare.Value;
            return (val >= min) && (val <= max);
        }
    }
}
