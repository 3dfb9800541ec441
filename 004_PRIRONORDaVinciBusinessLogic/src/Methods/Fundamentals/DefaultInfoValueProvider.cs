/*
 * Supplies the text for the weighing view's info field from the most recent net weight sample.
 * Update stores the sample and the custom unit definition, and the properties read them on every
 * access. Until Update has been called with a sample, the unit and value are empty strings and the
 * negative flag is false.
 */
using System;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.Utilities;


namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public class DefaultInfoValueProvider
          : IInfoValueProvider
    {
        #region IInfoValueSource Members

        public string InfoLabel
        {
            get
            {
                var label = LocalizationHelper.Translate("{WeighingViewInfoWeightText}");
                // Trimming first drops leading and trailing blanks, then each remaining space
                // becomes a line break, so a two-word label "a b" is shown as "a" and "b" on
                // separate lines.
                var labelWithNewlines = label.Trim().Replace(' ', '\n');
                return labelWithNewlines;
            }
        }

        public string InfoUnit
        {
            get 
            {
                if (_netWeightSample == null)
                    return String.Empty;

                // Information shall not contain the (optional) 'active' sign, 
                // so if our unit setting = g_au or lb_au, we change it to the
                // "normal" unit (in the example above: g or lb).
                //
                var infoUnit = WeightUnitStringMapper.GetStringValue(_netWeightSample.Properties.Unit,_customUnit);
                return infoUnit;
            }
        }

        public string InfoValue
        {
            get
            {
                if (_netWeightSample == null)
                    return String.Empty;

                // Returns the sample's net value string as it stands; no formatting or calculation
                // happens here.
                return _netWeightSample.NetValue.Value;
            }
        }

        public bool IsInfoUnitChangeable
        {
            get { return true; }
        }

        public bool IsInfoValueSignedNegative
        {
            get 
            {
                if (_netWeightSample == null)
                    return false;

                return _netWeightSample.Properties.GrossWeightNegative;
            }
        }

        public void Update(NetWeightSample netWeightSample, CustomUnitDefinition customUnit)
        {
            // The custom unit is kept alongside the sample because InfoUnit passes it to
            // WeightUnitStringMapper when it maps the sample's unit.
            _customUnit = customUnit;
            _netWeightSample = netWeightSample;
        }

        public bool UseDisplayWeightAsSource
        {
            get { return false; }
        }

        #endregion

        #region Fields

        private PRIRONOR.DaVinci.Devices.Loadcell.Generated.NetWeightSample _netWeightSample = null;
        private PRIRONOR.DaVinci.Devices.Helpers.CustomUnitDefinition _customUnit = null;

        #endregion
    }
}
