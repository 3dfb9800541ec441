namespace PRIRONOR.Spectra.Printing.StripPrinter.Label
{
    using System;

    /// <summary>
    /// Label control languages a printer understands.
    /// </summary>
    [Flags]
    public enum PrinterControlLanguages
    {
        None = 0,
        Epl2 = 1,
        Clp = 2,
    }
}
