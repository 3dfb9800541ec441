/*
 * Shows the net weight of each sample, with the packaging tare of the task's first item template
 * taken into account, as a text value, a unit string and a sign flag. The constructor reads the
 * display unit and packaging tare once. Each Update call recomputes all three outputs from the new
 * sample, or clears them when the sample can't be used, so callers read the properties after
 * Update.
 */
using System.Globalization;
using System.Linq;

using PRIRONOR.DaVinci.BusinessLogic.Helpers.Nox;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc.Helper;
using PRIRONOR.DaVinci.BusinessLogic.Utilities;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcInfoValueProvider : IInfoValueProvider
    {
        private readonly WeightUnit _targetUnit;
        private readonly Weight _packaging;

        public SqcInfoValueProvider(ISqcWeighingTask sqcWeighingTask)
        {
            ParameterHelper.ThrowIfNull(sqcWeighingTask, nameof(sqcWeighingTask));

            // First() throws when the method has no item templates, and the cast throws when the
            // first template isn't an ISqcWeighingItemTemplate; any later templates are ignored.
            var sqcWeighingItemTemplate = (ISqcWeighingItemTemplate) sqcWeighingTask.Method.ItemTemplates.First();
            _targetUnit = sqcWeighingItemTemplate.DisplayUnit;
            _packaging = sqcWeighingItemTemplate.PackagingTare;

            // Empty strings rather than null, so the display stays blank until the first usable
            // sample arrives.
            InfoValue = string.Empty;
            InfoUnit = string.Empty;
        }

        public string InfoLabel => BlUtilities.Localization.Translate("{SqcInfoValueProviderNetExclusivePackagingLabel}");

        public string InfoValue { get; private set; }

        public string InfoUnit { get; private set; }

        public bool IsInfoValueSignedNegative { get; private set; }

        public bool IsInfoUnitChangeable => false;

        /// <summary>
        /// Always calculate based on the net weight as it is shown in the display of the scale.
        /// </summary>
        public bool UseDisplayWeightAsSource => true;

        public void Update(NetWeightSample netWeightSample, CustomUnitDefinition customUnit)
        {
            // Only an available or inexact weight yields a value. A missing sample or any other
            // status clears all three outputs, so a stale reading is never left on screen.
            if (netWeightSample == null
                || (netWeightSample.NetValue.Status != WeightStatus.Available && netWeightSample.NetValue.Status != WeightStatus.Inexact))
            {
                InfoValue = string.Empty;
                InfoUnit = string.Empty;
                IsInfoValueSignedNegative = false;

                return;
            }

            // The raw value is split into a normalized value and its precision and then rebuilt as
            // a Weight in the sample's own unit, so the tare calculation receives the reading's
            // precision along with its value.
            var value = WeightHelper.GetWeightValueNormalized(netWeightSample.NetValue.Value);
            var precision = WeightHelper.GetWeightPrecision(netWeightSample.NetValue.Value);
            var unitFromWeight = netWeightSample.Properties.Unit;

            var weightWithPrecision = Weight.Create(value, precision, unitFromWeight);
            var result = SqcWeightHelper.CalculateNetExcludingPackagingTare(weightWithPrecision, _targetUnit, customUnit, _packaging);
            // A formatted result of 12.3 becomes "* 12.3"; the asterisk and space are part of the
            // value text itself.
            InfoValue = string.Format(CultureInfo.InvariantCulture, "* {0}", result.GetFormattedValue());
            InfoUnit = WeightUnitStringMapper.GetStringValue(result.Unit, customUnit);
            // The sign is taken from the computed result rather than the raw sample, so it matches
            // the value actually shown.
            IsInfoValueSignedNegative = result.Value < 0;
        }
    }
}
