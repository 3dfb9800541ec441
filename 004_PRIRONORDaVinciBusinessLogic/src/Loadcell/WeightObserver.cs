using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
    /// <summary>
    /// Weight oberserver of a loadcell device
    /// </summary>
    public class WeightObserver : IWeightObserver
    {
        #region Private fields

        private decimal? _baseWeight;
        private decimal? _upperLimit;
        private decimal? _lowerLimit = 0m;
        private readonly ILoadcellSettings _loadcellSettings;
        private int _upperDeflectionLimit;
        private decimal? _previousWeight;
        private int _lowerDeflectionLimit;

        #endregion

        public WeightObserver()
        {
            _loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
        }

        #region Properties - IWeightObserver

        /// <summary>
        /// Event is fires after the weight falls below the lower limit or exceeds the upper limit
        /// </summary>
        public event EventHandler WeightDeflection;

        /// <summary>
        /// Upper deflection limit
        /// </summary>
        public int UpperDeflectionLimit
        {
            get { return _upperDeflectionLimit; }
            set
            {
                // Setting 0 before any other value returns here and leaves _upperLimit null.
                if (value == _upperDeflectionLimit)
                    return;

                _upperDeflectionLimit = value;
                // The band width is the resolution times the step count. For example, 0.01 g × 5 =
                // 0.05 g above the base. It is computed only here, so a later change of
                // BalanceResolution is not picked up.
                _upperLimit = _loadcellSettings.BalanceResolution * _upperDeflectionLimit;
            }
        }

        /// <summary>
        /// Lower deflection limit
        /// </summary>
        public int LowerDeflectionLimit
        {
            get { return _lowerDeflectionLimit; }
            set
            {
                // Setting 0 before any other value returns here and leaves _lowerLimit at zero.
                if (value == _lowerDeflectionLimit)
                    return;

                _lowerDeflectionLimit = value;
                _lowerLimit = _loadcellSettings.BalanceResolution * _lowerDeflectionLimit;
            }
        }

        #endregion

        #region IWeightObserver's API

        /// <summary>
        /// Analyzes the weight value
        /// </summary>
        public bool AnalyzeWeightValue(FullWeightSample value, CustomUnitDefinition customUnit)
        {
            var weight = value.Properties.Unit
                              .ConvertTo(WeightUnit.g, NumberHelper.ParseDecimalNormalized(value.NetValue.Value), 
                              customUnit, false);

            // A repeated reading is accepted without checking it against the band.
            if (weight == _previousWeight)
                return true;

            _previousWeight = weight;

            // The first distinct reading only sets the base weight and never raises the event.
            if (_baseWeight == null)
            {
                _baseWeight = weight;
                return true;
            }

            // If the upper deflection limit was never set to a non-zero value, its limit stays null, this
            // nullable comparison is false, and every changed reading counts as a deflection.
            if (_baseWeight - _lowerLimit <= weight && weight <= _baseWeight + _upperLimit)
                return true;

            // The out-of-band reading becomes the new centre of the band before listeners run.
            _baseWeight = weight;
            RaiseWeightDeflectionEvent();
            return false;
        }


        #endregion

        private void RaiseWeightDeflectionEvent()
        {
            if (WeightDeflection != null)
                WeightDeflection(this, new EventArgs());
        }
    }
}
