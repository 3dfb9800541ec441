namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.Printer
{
    /// <summary>
    /// Character set of a printer; stored as int in the peripheral entity. Ascii and Latin1 select
    /// the strip printer code pages, the settings page offers the seven bit sets and EightBit, its name of Latin1, Cp858 is a further code page.
    /// </summary>
    public enum CharacterSet
    {
        Default = 0,
        Ascii,
        Latin1,
        SevenBitA,
        SevenBitB,
        EightBit = Latin1,
        Cp858 = 6
    }
}
