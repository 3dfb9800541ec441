/*
 * Lists the attributes of a liquid head RFID tag, numbered from HeadId 0 to PumpPressure 20.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    public enum LiquidHeadRfidAttribute
    {
        HeadId = 0,
        /// <summary>
        /// The members after HeadId get implicit values, so inserting or reordering one shifts
        /// every later value.
        /// </summary>
        HeadTypeName,
        GeneralVersion,
        InitialPeakLength,
        Pwm,
        SubstanceName,
        LotId,
        FillingDate,
        ExpiryDate,
        Id1Name,
        Id1Value,
        Id2Name,
        Id2Value,
        Id3Name,
        Id3Value,
        MolarMass,
        Purity,
        FilledUpQuantity,
        RemainingQuantity,
        Density,
        PumpPressure
    }
}
