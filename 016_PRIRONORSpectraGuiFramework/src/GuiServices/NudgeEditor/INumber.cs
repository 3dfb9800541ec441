/*
 * Describes one editable decimal value: its title, unit, whether it is signed, the digit counts of
 * its integer and fractional parts, its default, minimum and maximum, and its rollover behavior,
 * with a ValueChanged event.
 */
using System;

namespace PRIRONOR.Spectra.GuiFramework.GuiServices.NudgeEditor
{
    public interface INumber
    {
        event EventHandler<NumberChangedEventArgs> ValueChanged;

        string Title { get; }

        string UnitOfMeasure { get; }

        bool IsSigned { get; }

        /// <summary>
        /// The suppression keeps the name LengthOfIntegerPart even though the analyzer rule objects
        /// to type names inside identifiers.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute(
            "Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames",
            MessageId = "integer")]
        int LengthOfIntegerPart { get; }

        int LengthOfFractionalPart { get; }

        decimal Value { get; set; }

        decimal DefaultValue { get; }

        decimal MinimumValue { get; }

        decimal MaximumValue { get; }

        RolloverBehavior RolloverBehavior { get; }
    }
}
