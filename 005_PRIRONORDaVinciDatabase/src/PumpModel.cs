namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for PumpModel
   /// </summary>
   public enum PumpModel
   {
      /// <summary>
      /// Undefined is 0, so an unset PumpModel reads as Undefined.
      /// </summary>
      Undefined,
      QL3
   }
}
