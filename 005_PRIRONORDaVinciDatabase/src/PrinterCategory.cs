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
      OfficePrinter 
   }
}
