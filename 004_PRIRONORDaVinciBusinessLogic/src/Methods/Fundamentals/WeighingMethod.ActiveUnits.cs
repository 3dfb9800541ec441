using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    internal abstract partial class WeighingMethod
    {
        /// <summary>
        /// Whether the method can keep working with only <paramref name="activeUnits"/> active: every
        /// item template that is not deleted must accept them. Methods with unit-bearing
        /// configurations extend this check.
        /// </summary>
        public virtual bool ValidateActiveUnits(IEnumerable<WeightUnit> activeUnits)
        {
            var units = activeUnits.ThrowIfNull("activeUnits").ToArray();
            return AllItemTemplates
                .Where(template => !template.IsDeleted)
                .Cast<IInternalWeighingItemTemplate>()
                .All(template => template.ValidateActiveUnits(units));
        }

        /// <summary>
        /// Tolerances are given in one of the display units of the method or in percent; the custom
        /// unit only where the method defines it.
        /// </summary>
        private IEnumerable<WeightUnit> BuildToleranceUnits()
        {
            return AvailableDisplayUnits.Where(unit => unit != WeightUnit.Custom1 || CurrentCustomUnitDefinition != null)
                .Concat(new[] { WeightUnit.Percent }).Distinct();
        }
    }
}
