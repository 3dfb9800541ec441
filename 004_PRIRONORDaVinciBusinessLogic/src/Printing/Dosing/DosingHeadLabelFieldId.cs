namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Dosing
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;

    /// <summary>
    /// The fields for dosing head test weight label.
    /// </summary>
    public enum DosingHeadLabelFieldId
    {
        #region fields

        /// <summary>
        /// is printed for empty fields.
        /// </summary>
        [EmptyLabelField]
        Empty = -1,

        /// <summary>
        /// insert current print date and time.
        /// </summary>
        [PrintDateTimeLabelField]
        PrintDateTime = 0,

        /// <summary>
        /// insert current logged on user.
        /// </summary>
        [CurrentUserLabelField]
        CurrentUser = 1,

        /// <summary>
        /// The dosing head type.
        /// </summary>
        HeadType = 10,

        /// <summary>
        /// The dosing head id.
        /// </summary>
        HeadId = 11,

        /// <summary>the substance</summary>
        Substance = 20,

        /// <summary>The lot id</summary>
        LotId = 21,

        /// <summary>The date on which the substance was put into this dosing head.</summary>
        [DateTimeLabelField]
        FillingDate = 22,

        /// <summary>The expiry date of the substance.</summary>
        [DateTimeLabelField]
        ExpiryDate = 23,

        /// <summary>layer 1 info</summary>
        InfoId1 = 24,

        /// <summary>layer 2 info</summary>
        InfoId2 = 25,

        /// <summary>layer 3 info</summary>
        InfoId3 = 26,

        /// <summary>The molecular mass of the substance.</summary>
        MolMass = 27,

        /// <summary>The purity of the substance.</summary>
        Purity = 28,

        /// <summary>The density of the substance.</summary>
        Density = 29,

        #endregion
    }
}
