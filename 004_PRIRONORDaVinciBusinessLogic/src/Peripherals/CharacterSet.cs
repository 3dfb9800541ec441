namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Character set of a serial peripheral (pass-through device, terminal printers); stored as int
    /// in PeripheralEntity.CharacterSet. Belongs to 005 (PRIRONOR.DaVinci.Database) where it is not
    /// declared; written here from the 004 and 007 callers until 005 holds it.
    /// </summary>
    public enum CharacterSet
    {
        Ascii = 0,
        Cp858,
        IBM850,
        IBM860,
        ISOLatin1,
        Uk,
        Multilanguage,
        Multilanguage2
    }
}
