/*
 * Turns unit strings into weight units against one custom unit definition fixed at construction.
 * Any string the mapper rejects with ArgumentOutOfRangeException becomes WeightUnit.OutOfRange
 * instead of escaping to the caller.
 */
using System;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.Gui
{
    public class DefaultWeightUnitStringConverter : IWeightUnitStringConverter
    {
        private readonly CustomUnitDefinition _customUnit;

        public DefaultWeightUnitStringConverter(CustomUnitDefinition customUnit)
        {
            _customUnit = customUnit;
        }

        public WeightUnit ConvertToWeightUnit(string weightUnit)
        {
            try
            {
                return WeightUnitStringMapper.GetWeightUnit(weightUnit, _customUnit);
            }
            catch (ArgumentOutOfRangeException)
            {
                return WeightUnit.OutOfRange;
            }
        }

        /// <summary>
        /// Ignores the string and returns the stored definition, the same one
        /// InitialCustomUnitDefinition returns.
        /// </summary>
        public CustomUnitDefinition ConvertToCustomUnitDefinition(string weightUnit)
        {
            return _customUnit;
        }

        public CustomUnitDefinition InitialCustomUnitDefinition
        {
            get
            {
                return _customUnit;
            }
        }
    }
}
