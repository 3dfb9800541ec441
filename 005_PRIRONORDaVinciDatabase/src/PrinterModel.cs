namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for PrinterModel
   /// </summary>
   public enum PrinterModel
   {
      Undefined = 0, 
      /// <summary>
      /// Each value equals the number in its name, for example P42 is 42.
      /// </summary>
      P42 = 42, 
      P52 = 52, 
      P56 = 56, 
      P58 = 58, 
      ClS631 = 631
   }
}
