namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for PrinterLanguage
   /// </summary>
   public enum PrinterLanguage
   {
      /// <summary>
      /// Plain text
      /// </summary>
      PlainText, 
      /// <summary>
      /// HP PCL
      /// </summary>
      HpPcl,
      /// <summary>
      /// Epson ESC P2
      /// </summary>
      EpsonEscP2,
      /// <summary>
      /// Zebra ZPL
      /// </summary>
      ZebraZpl
   }
}
