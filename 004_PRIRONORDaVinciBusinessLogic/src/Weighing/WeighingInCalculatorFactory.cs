/*
 * Creates weighing-in calculators with a maximum weight taken from the load cell's total range,
 * converted to grams and worked out once on first use.
 */
using System;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public class WeighingInCalculatorFactory
    {
        private readonly ILoadcellSettings _settings;
        private bool _initialized;
        private decimal? _maximumWeight;

        public WeighingInCalculatorFactory(ILoadcellSettings loadcellSettings)
        {
            _settings = loadcellSettings;
        }

        public virtual IWeighingInCalculator Create()
        {
            return new WeighingInCalculator(MaximumWeight);
        }

        protected decimal? MaximumWeight
        {
            get
            {
                if (!_initialized)
                {
                    decimal? weighingMinimum = null;
                    if (_settings.TotalRange.Range.Minimum != decimal.MinValue)
                        weighingMinimum = _settings.DefinitionUnit.ConvertTo(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit.Gram, _settings.TotalRange.Range.Minimum, null).Value;

                    decimal? weighingMaximum = null;
                    if (_settings.TotalRange.Range.Maximum != decimal.MaxValue)
                        weighingMaximum = _settings.DefinitionUnit.ConvertTo(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit.Gram, _settings.TotalRange.Range.Maximum, null).Value;

                    // A range end equal to decimal.MinValue or decimal.MaxValue counts as
                    // unbounded and makes the result null; otherwise the larger of the maximum and
                    // the absolute minimum is used, e.g. −500 to 2000 g gives 2000 and −3000 to
                    // 2000 g gives 3000.
                    _maximumWeight = weighingMaximum != null && weighingMinimum != null ? Math.Max(weighingMaximum.Value, Math.Abs(weighingMinimum.Value)) : (decimal?)null;
                    // The flag, not a null check, marks the work as done, because null is a valid
                    // stored result.
                    _initialized = true;
                }

                return _maximumWeight;
            }
        }
    }
}
