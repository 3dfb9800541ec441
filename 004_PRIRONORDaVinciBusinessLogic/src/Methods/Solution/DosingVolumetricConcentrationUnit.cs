/*
 * Lists the volume-based concentration units a solution method can select, two molar and the rest
 * mass per volume.
 */
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Solution
{
    /// <summary>
    /// Defines the enumeration "DosingVolumetricConcentrationUnit".
    /// </summary>
    public enum DosingVolumetricConcentrationUnit
    {
        /// <summary>
        /// None is the zero value, so a default-initialized field of this type reads as None.
        /// </summary>
        None,
        MolPerLiter,
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Millimol")]
        MillimolPerLiter,
        MicrogramPerMilliliter,
        MilligramPerMilliliter,
        GramPerMilliliter,
        GramPerLiter
    }
}
