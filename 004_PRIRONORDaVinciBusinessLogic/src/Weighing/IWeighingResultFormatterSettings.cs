/*
 * Read-only settings for formatting a weighing result line: field lengths for value, net indicator
 * and unit, sign handling, optional result ids, date and time, and the decimal, field and
 * end-of-line characters.
 */
using PRIRONOR.DaVinci.BusinessLogic.Settings;

namespace PRIRONOR.DaVinci.BusinessLogic.Weighing
{
    public interface IWeighingResultFormatterSettings
    {
        int WeightValueFieldLength { get; }

        bool IsPlusSignEnabled { get; }

        bool IsSignPositionDetached { get; }

        HidSpecialCharacter DecimalDelimiter { get; }

        bool IsNetIndicatorEnabled { get; }

        int NetIndicatorFieldLength { get; }

        bool IsUnitFieldEnabled { get; }

        int UnitFieldLength { get; }

        bool IsResultId1Enabled { get; }

        bool IsResultId2Enabled { get; }

        bool IsDateEnabled { get; }

        bool IsTimeEnabled { get; }

        HidSpecialCharacter FieldDelimiter { get; }

        HidSpecialCharacter EndOfLineCharacter { get; }
    }
}
