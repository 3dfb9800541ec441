using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for PeripheralType
   /// </summary>
   public enum PeripheralType
   {
      /// <summary>
      /// Unknown is 0, the default; all later values follow declaration order, so add new members
      /// only at the end.
      /// </summary>
      Unknown, 
      MtSicsClient, 
      PassThrough, 
      Printer, 
      BarcodeScanner, 
      FootSwitch, 
      ErgoSens, 
      AntiStaticKit, 
      [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rfid")]
      RfidReader, 
      Feeder, 
      SampleChanger, 
      Pump,
      LightBarrier
   }
}
