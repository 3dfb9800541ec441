/*
 * Numbers the solid head RFID attributes explicitly, so each value stays fixed if members are
 * moved.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum SolidHeadRfidAttribute
    {
        HeadId = 0,
        HeadTypeName = 1,
        GeneralVersion = 2,
        RecommendedGearNumber = 3,
        RecommendedGearNumberFastMode = 4,
        TargetWeightInG = 5,
        LowerToleranceInG = 6,
        UpperToleranceInG = 7,
        /// <summary>
        /// The numbering jumps from 7 to 10, so 8 and 9 are unassigned and casting either to this
        /// type yields an unnamed value.
        /// </summary>
        SubstanceName = 10,
        LotId = 11,
        FillingDate = 12,
        ExpiryDate = 13,
        Id1Name = 14,
        Id1Value = 15,
        Id2Name = 16,
        Id2Value = 17,
        Id3Name = 18,
        Id3Value = 19,
        MolarMass = 20,
        Purity = 21,
        TapWhileDosing = 22,
        TapBeforeDosing = 23,
        FilledUpQuantity = 24,
        RemainingQuantity = 25,
        DosingLimit = 26,
        NumberOfDosages = 27,
        QuantosDosingLimit = 28,
        QuantosRemainingDosages = 29
    }
}
