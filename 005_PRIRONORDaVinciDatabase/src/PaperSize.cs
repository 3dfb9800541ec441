namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for PaperSize
   /// </summary>
   public enum PaperSize
   {
      /// <summary>
      /// A4 is 0 and Letter is 1; inserting or reordering members shifts both.
      /// </summary>
      A4,
      Letter
   }
}
