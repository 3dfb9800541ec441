/*
 * Supplies the label, unit and displayed value of a concentration in percent, computed from each
 * net weight sample. At construction it caches the task's reference weight and the current item's
 * purity and subscribes to property changes on the task and that item, so later changes replace
 * the cached inputs under the service lock. Update parses the sample's net value and passes it,
 * with its unit and the cached reference weight and purity, to the concentration calculator; the
 * rounded result is kept and shown by InfoValue.
 */
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation
{
    internal class ConcentrationInPercentInfoValueProvider : IInfoValueProvider
    {
        private readonly IConcentrationCalculator _concentrationCalculator;
        private readonly ISimpleFormulationTask _simpleFormulationTask;

        private Weight _referenceWeight;
        private decimal _purity;

        private decimal? _concentrationInPercent;

        private ISimpleFormulationItem _simpleFormulationItem;

        public ConcentrationInPercentInfoValueProvider(IConcentrationCalculator concentrationCalculator, ISimpleFormulationTask simpleFormulationTask)
        {
            ParameterHelper.ThrowIfNull(concentrationCalculator, "concentrationCalculator");
            ParameterHelper.ThrowIfNull(simpleFormulationTask, "simpleFormulationTask");

            _concentrationCalculator = concentrationCalculator;
            _simpleFormulationTask = simpleFormulationTask;

            InitializeTaskParameters();
        }

        public string InfoLabel
        {
            get
            {
                // Spaces in the translated text become line breaks, so each word of the label
                // appears on its own line.
                var displayText = LocalizationHelper.Translate("{WeighingViewCalculatedConcentrationText}").Trim().Replace(' ', '\n');
                return displayText;
            }
        }

        public string InfoUnit
        {
            get
            {
                var unit = MethodsValueTranslator.Translate(ConcentrationUnit.Percent);
                return unit;
            }
        }

        public string InfoValue
        {
            get
            {
                // Until Update has received a non-null sample, no concentration exists and the
                // value shows as empty.
                if (_concentrationInPercent == null)
                {
                    return string.Empty;
                }

                var value = NumberHelper.ToString(_concentrationInPercent);
                return value;
            }
        }

        public bool IsInfoUnitChangeable
        {
            get { return false; }
        }

        public bool IsInfoValueSignedNegative
        {
            // Comparing a null nullable decimal yields false, so an empty value is never flagged
            // as negative.
            get { return _concentrationInPercent < 0m; }
        }

        public void Update(NetWeightSample netWeightSample, CustomUnitDefinition customUnit)
        {
            // A null sample leaves the previously calculated concentration unchanged.
            if (netWeightSample != null)
            {
                // If the net value cannot be parsed to a number, zero is passed as the weight
                // instead of skipping the calculation.
                var netValue = NumberHelper.ParseDecimalNormalized(netWeightSample.NetValue.Value) ?? 0;
                _concentrationInPercent = _concentrationCalculator.CalculateConcentrationInPercent(netValue, netWeightSample.Properties.Unit, _referenceWeight, _purity);
            }
        }

        public bool UseDisplayWeightAsSource
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Runs from the constructor, so the reference weight and purity are set before the first
        /// Update.
        /// </summary>
        private void InitializeTaskParameters()
        {
            _referenceWeight = _simpleFormulationTask.ReferenceWeight;
            _simpleFormulationTask.PropertyChanged += OnTaskPropertyChanged;
            UpdateCurrentItem();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a Purity change affects this provider; other item property changes are ignored.
            if (e.PropertyName == "Purity")
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    _purity = _simpleFormulationItem.Purity.Value;
                }
            }
        }

        private void OnTaskPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            using (new LockScope(ServiceLock.Instance))
            {
                // A new current item brings its own purity and needs its own subscription, so the
                // item is re-read.
                if (e.PropertyName == "CurrentItem")
                {
                    UpdateCurrentItem();
                }

                if (e.PropertyName == "ReferenceWeight")
                {
                    _referenceWeight = _simpleFormulationTask.ReferenceWeight;
                }
            }
        }

        private void UpdateCurrentItem()
        {
            // The cast throws if the task's current item is not an ISimpleFormulationItem.
            _simpleFormulationItem = (ISimpleFormulationItem)_simpleFormulationTask.CurrentItem;
            _simpleFormulationItem.PropertyChanged += OnItemPropertyChanged;
            _purity = _simpleFormulationItem.Purity.Value;
        }
    }
}
