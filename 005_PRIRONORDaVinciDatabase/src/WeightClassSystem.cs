namespace PRIRONOR.DaVinci.Database
{
   /// <summary>
   /// Enumeration for WeightClassSystem
   /// </summary>
   public enum WeightClassSystem
   {
      /// <summary>
      /// None is 0; Own, OIML and ASTM take 1, 2 and 3 by declaration order.
      /// </summary>
      None = 0, 
      Own, 
      OIML,
      ASTM,
      // Names the weight class extensions use: EU classes are legal, ASTM classes commercial.
      NonSpecified = None,
      Block = Own,
      Legal = OIML,
      Commercial = ASTM,
   }
}
