using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts.Common;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Validation
{
    /// <summary>
    /// Validates target and tolerances; each method returns a string, apparently an error text.
    /// </summary>
    public interface ITargetValueAndTolerancesValidator
    {
        /// <summary>
        /// Target and threshold units are checked against separate allowed lists.
        /// </summary>
        string ValidateTargetValueAndTolerances(WeightWithUnit targetWeight, WeightWithUnit lowerTolerance, WeightWithUnit upperTolerance,
            IEnumerable<WeightUnit> availableTargetUnits, IEnumerable<WeightUnit> availableThresholdUnits, CustomUnitDefinition customUnitDefinition);

        string ValidateTargetWeight(WeightWithUnit targetWeight, CustomUnitDefinition customUnitDefinition);

        /// <summary>
        /// Validates the upper/lower tolerance for wether it is within the range (0 - weighing range)
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="tolerance">Tolerance value.</param>
        /// <param name="customUnitDefinition"></param>
        string ValidateTolerance(string parameterName, WeightWithUnit tolerance, CustomUnitDefinition customUnitDefinition);
    }
}
