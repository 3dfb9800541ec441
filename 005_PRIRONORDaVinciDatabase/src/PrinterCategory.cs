namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for PrinterCategory
   /// </summary>
   public enum PrinterCategory
   {
      /// <summary>
      /// Values follow declaration order from 0; add new categories only at the end.
      /// </summary>
      StripPrinter, 
      LabelPrinter, 
      OfficePrinter,
      // Reported to LabX apart from label printers.
      MonitorPrinter,
      // Short names the printer code uses; reports go to the strip printer.
      Tp = StripPrinter,
      Report = StripPrinter,
      // The default category (0); task protocols and statistics print on it like reports.
      Undefined = StripPrinter,
      Lp = LabelPrinter,
      Pp = OfficePrinter,
      Strip = StripPrinter,
      Label = LabelPrinter,
      Puc = 4,
      Scroll = 5,
      Draft = 6,
      HumanReadable = 7,
      Manual = 8,
      Plain = 9,
      Print = 10,
      Receipt = 11,
      Standard = 12,
   }
}
