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
      LightBarrier,
      // Types reported to web service and LabX clients and the status light; no peripheral
      // class of this terminal stores them.
      StatusLight,
      Terminal,
      Badgereader,
      Balance,
      Dispenser,
      Externalscreen,
      HarnessController,
      StripPrinter,
      BarcodePrinter,
      StackLight,
      SampleBell,
      SolventDispenser,
      Microscope,
      // Other names callers use for the types above.
      None = Unknown,
      Sics = MtSicsClient,
      MetaSics = MtSicsClient,
      MtSicsClientSerial = MtSicsClient,
      PassThroughDevice = PassThrough,
      Ergosens = ErgoSens,
      // The generator creates ElectronicSwitch with the ErgoSens product id 0x2103 and LabelSwitch
      // with the light barrier's 0x210B.
      ElectronicSwitch = ErgoSens,
      LabelSwitch = LightBarrier,
      // The three switch peripherals as the system settings report names them (one SwitchReport).
      Relay = FootSwitch,
      OperatingMode = ErgoSens,
      DoorSwitch = LightBarrier,
      PumpPeripheral = Pump,
      AutomaticFeeder = Feeder,
      LabXFeederType = Feeder,
      // The USB device the sample changer initializer updates.
      DosingModuleUsb = SampleChanger,
      LabelPrinter = Printer
   }
}
