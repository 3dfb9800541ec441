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
      QL3,
      // The model the pump mock reports.
      WP99,
      // The high performance dosing unit of the terminal's own USB id.
      HighPerformance = QL3,
      Unknown = Undefined
   }
}
