namespace PRIRONOR.DaVinci.Database
{
    /// <summary>
    /// Line ending a peripheral uses; stored as int in PeripheralEntity.EndOfLine. Callers name the
    /// same endings in several ways (Cr, CR, CarriageReturn, Carriage...); those names are aliases.
    /// Belongs to 005 (PRIRONOR.DaVinci.Database) where it is not declared; written here from the
    /// 004 and 007 callers until 005 holds it.
    /// </summary>
    public enum EndOfLine
    {
        None = 0,
        Cr = 1,
        CrLf = 2,
        Lf = 3,
        CR = Cr,
        CRLF = CrLf,
        LF = Lf,
        CarriageReturn = Cr,
        CarriageReturnLineFeed = CrLf,
        LineFeed = Lf,
        Carriage = Cr,
        CarriageLine = CrLf,
        Windows = CrLf
    }
}
