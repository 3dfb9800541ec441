/*
 * Exposes the USB HID output format settings through the result formatter settings interface. Each
 * property forwards to the matching UsbHid-prefixed value of the injected communication settings
 * at every read. Nothing is cached, so a change in those settings shows up on the next read. The
 * class holds no state besides the settings reference.
 */
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.UsbHid
{
    public class HidWeighingResultFormatterSettings : IWeighingResultFormatterSettings
    {
        private readonly ICommunicationSettings _communicationSettings;

        public HidWeighingResultFormatterSettings(ICommunicationSettings communicationSettings)
        {
            // A null settings object fails here at construction rather than at the first property
            // read.
            ParameterHelper.ThrowIfNull(communicationSettings, "communicationSettings");

            _communicationSettings = communicationSettings;
        }

        /// <summary>
        /// Field lengths are passed through unchanged. No range is enforced here, so any bounds
        /// depend on the communication settings.
        /// </summary>
        public int WeightValueFieldLength
        {
            get
            {
                return _communicationSettings.UsbHidWeightValueFieldLength;
            }
        }

        public bool IsPlusSignEnabled
        {
            get
            {
                return _communicationSettings.UsbHidIsPlusSignEnabled;
            }
        }

        public bool IsSignPositionDetached
        {
            get
            {
                return _communicationSettings.UsbHidIsSignPositionDetached;
            }
        }

        /// <summary>
        /// Delimiters and the end-of-line value are HidSpecialCharacter values rather than raw
        /// characters, so they need converting before any output is written.
        /// </summary>
        public HidSpecialCharacter DecimalDelimiter
        {
            get
            {
                return _communicationSettings.UsbHidDecimalDelimiter;
            }
        }

        public bool IsNetIndicatorEnabled
        {
            get
            {
                return _communicationSettings.UsbHidIsNetIndicatorEnabled;
            }
        }

        public int NetIndicatorFieldLength
        {
            get
            {
                return _communicationSettings.UsbHidNetIndicatorFieldLength;
            }
        }

        public bool IsUnitFieldEnabled
        {
            get
            {
                return _communicationSettings.UsbHidIsUnitFieldEnabled;
            }
        }

        public int UnitFieldLength
        {
            get
            {
                return _communicationSettings.UsbHidUnitFieldLength;
            }
        }

        public HidSpecialCharacter FieldDelimiter
        {
            get
            {
                return _communicationSettings.UsbHidFieldDelimiter;
            }
        }

        public HidSpecialCharacter EndOfLineCharacter
        {
            get
            {
                return _communicationSettings.UsbHidEndOfLineCharacter;
            }
        }

        /// <summary>
        /// Each optional field has its own flag, and no combination is checked here.
        /// </summary>
        public bool IsResultId1Enabled
        {
            get
            {
                return _communicationSettings.UsbHidIsResultId1Enabled;
            }
        }

        public bool IsResultId2Enabled
        {
            get
            {
                return _communicationSettings.UsbHidIsResultId2Enabled;
            }
        }

        public bool IsDateEnabled
        {
            get
            {
                return _communicationSettings.UsbHidIsDateEnabled;
            }
        }

        public bool IsTimeEnabled
        {
            get
            {
                return _communicationSettings.UsbHidIsTimeEnabled;
            }
        }
    }
}
