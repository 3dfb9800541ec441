namespace PRIRONOR.Spectra.Printing.StripPrinter
{
    public enum StripPrinterModel
    {
        Unknown,
        P25,
        P26,
        P28,
        P42,
        P45,
        P52,
        P56,
        P58,
        Clp631,
    }

    public enum StripPrinterFamily
    {
        Compact,
        Excellence,
        Gutenberg,
        Citizen,
    }

    /// <summary>
    /// Code pages of the printers. The numeric value is what the code page command (ESC "CS" n)
    /// sends, so the values must not be renumbered.
    /// </summary>
    public enum StripPrinterCodePage
    {
        /// <summary>IBM PC (code page 437).</summary>
        IbmDos = 0,
        /// <summary>Windows Latin 1 (code page 1252).</summary>
        AnsiWinLatin = 1,
        /// <summary>Windows Cyrillic (code page 1251).</summary>
        AnsiWinCyrillic = 2,
        /// <summary>IBM Multilingual Latin 1 (code page 850).</summary>
        Ibm850 = 3,
        Utf8 = 4,
        /// <summary>ASCII.</summary>
        CWA00 = 5,
        /// <summary>ISO Latin 1.</summary>
        CWL100 = 6,
        /// <summary>International: Windows Latin 1.</summary>
        CWI100 = 7,
        /// <summary>The ClS631 label code page: its Citizen driver takes IBM 850 only (the test page selects PC-850, ySPM).</summary>
        CWU100 = Ibm850,
    }

    /// <summary>
    /// Unicode blocks a printer can print whatever its code page.
    /// </summary>
    public enum UnicodeBlock
    {
        BasicLatin,
        Latin_1Supplement,
        Cyrillic,
        Arabic,
        Katakana,
        CJKUnifiedIdeographs,
    }
}
