namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// The label template id.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1008:EnumsShouldHaveZeroValue")]
    public enum LabelTemplateId
    {
        #region fields

        /// <summary>The type 1.</summary>
        Type1 = 1,

        /// <summary>The type 2.</summary>
        Type2 = 2,

        /// <summary>The type 3.</summary>
        Type3 = 3,

        /// <summary>The type 4.</summary>
        Type4 = 4,

        /// <summary>The type 5.</summary>
        Type5 = 5,

        /// <summary>The type 6.</summary>
        Type6 = 6,

        /// <summary>The type 7.</summary>
        Type7 = 7,

        /// <summary>The type 8.</summary>
        Type8 = 8,

        /// <summary>The type 9.</summary>
        Type9 = 9,

        /// <summary>The type 10.</summary>
        Type10 = 10,

        #endregion
        Equals1 = 11,
        Equals3 = 12,
        Qualitative6 = 13,
        Equals6 = 14,
        Equals9 = 15,
        ImmunAss6 = 16,
        IndirectIse3 = 17,
        IndirectIse6 = 18,
        IndirectIse9 = 19,
        Qualitative3 = 20,
    }
}
