using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Contains settings for the WR command.
    /// </summary>
    public class CustomWeighingResultFormatterSettings : IWeighingResultFormatterSettings
    {
        /// <summary>
        /// Weight, sign, delimiter, net and unit settings come from the communication settings;
        /// result ids, date and time are always off, and the field and end-of-line characters are
        /// always NoCharacter.
        /// </summary>
        private readonly ICommunicationSettings _communicationSettings;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomWeighingResultFormatterSettings"/> class.
        /// </summary>
        /// <param name="communicationSettings">Communication settings.</param>
        public CustomWeighingResultFormatterSettings(ICommunicationSettings communicationSettings)
        {
            _communicationSettings = ParameterHelper.ThrowIfNull(communicationSettings, "communicationSettings");
        }

        /// <summary>
        /// Gets the length of the weight value field.
        /// </summary>
        /// <value>
        /// The length of the weight value field.
        /// </value>
        public int WeightValueFieldLength { get { return _communicationSettings.SicsWeightFieldLength; } }

        /// <summary>
        /// Gets a value indicating whether plus sign is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable plus sign; otherwise, <b>false</b>.
        /// </value>
        public bool IsPlusSignEnabled { get { return _communicationSettings.SicsIsPlusSignEnabled; } }

        /// <summary>
        /// Gets a value indicating whether sign position is detached.
        /// </summary>
        /// <value>
        /// <b>true</b> if we detach sign position; otherwise, <b>false</b>.
        /// </value>
        public bool IsSignPositionDetached { get { return _communicationSettings.SicsIsSignPositionDetached; } }

        /// <summary>
        /// Gets decimal delimiter.
        /// </summary>
        /// <value>
        /// The decimal delimiter.
        /// </value>
        public HidSpecialCharacter DecimalDelimiter { get { return _communicationSettings.SicsDecimalDelimiter; } }

        /// <summary>
        /// Gets a value indicating whether net indicator is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable net indicator; otherwise, <b>false</b>.
        /// </value>
        public bool IsNetIndicatorEnabled { get { return _communicationSettings.SicsIsNetIndicatorEnabled; } }

        /// <summary>
        /// Gets the length of the net indicator field.
        /// </summary>
        /// <value>
        /// The length of the net indicator field.
        /// </value>
        public int NetIndicatorFieldLength { get { return _communicationSettings.SicsNetIndicatorFieldLength; } }

        /// <summary>
        /// Gets a value indicating whether unit field is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable unit field; otherwise, <b>false</b>.
        /// </value>
        public bool IsUnitFieldEnabled { get { return _communicationSettings.SicsIsUnitFieldEnabled; } }

        /// <summary>
        /// Gets the length of the unit field.
        /// </summary>
        /// <value>
        /// The length of the unit field.
        /// </value>
        public int UnitFieldLength { get { return _communicationSettings.SicsUnitFieldLength; } }

        /// <summary>
        /// Gets a value indicating whether result id 1 is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable result id 1; otherwise, <b>false</b>.
        /// </value>
        public bool IsResultId1Enabled { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether result id 2 is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable result id 2; otherwise, <b>false</b>.
        /// </value>
        public bool IsResultId2Enabled { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether date is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable date; otherwise, <b>false</b>.
        /// </value>
        public bool IsDateEnabled { get { return false; } }

        /// <summary>
        /// Gets a value indicating whether time is enabled.
        /// </summary>
        /// <value>
        /// <b>true</b> if we enable time; otherwise, <b>false</b>.
        /// </value>
        public bool IsTimeEnabled { get { return false; } }

        /// <summary>
        /// Gets field delimiter.
        /// </summary>
        /// <value>
        /// The field delimiter.
        /// </value>
        public HidSpecialCharacter FieldDelimiter { get { return HidSpecialCharacter.NoCharacter; } }

        /// <summary>
        /// Gets end of line character.
        /// </summary>
        /// <value>
        /// The end of line character
        /// </value>
        public HidSpecialCharacter EndOfLineCharacter { get { return HidSpecialCharacter.NoCharacter; } }
    }
}
