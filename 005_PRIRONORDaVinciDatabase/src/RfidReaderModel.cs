namespace PRIRONOR.DaVinci.Database
{

   /// <summary>
   /// Enumeration for RfidReaderModel
   /// </summary>
   public enum RfidReaderModel
   {
      /// <summary>
      /// Undefined is 0, so an unset RfidReaderModel reads as Undefined.
      /// </summary>
      Undefined = 0, 
      EasyScanUsb = 1,
      PeripheralMock = 2,
      // The reader the peripheral factory creates for the RFID reader USB id.
      Default = EasyScanUsb
   }
}
