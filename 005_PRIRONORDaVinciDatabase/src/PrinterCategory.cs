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
      // Names 007's report prints use (dosing head, alibi memory, adjustments, routine tests, histories, users).
      Puc = StripPrinter,
      Draft = StripPrinter,
      HumanReadable = StripPrinter,
      Manual = StripPrinter,
      Plain = StripPrinter,
      Print = StripPrinter,
      Receipt = StripPrinter,
      Standard = StripPrinter,
      // The second category offered beside Strip; a printer is either a strip or a label printer.
      Scroll = LabelPrinter,
   }
}
