/*
 * Converts the database peripheral type into the web-service contract's peripheral type by mapping
 * each member to the contract member of the same name. A database member without a case here makes
 * the conversion throw.
 */
using System;
using PRIRONOR.DaVinci.WebServiceContracts.Basic;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Basic
{
    internal class BasicServiceTypeConverter
    {
        /// <summary>
        /// Thirteen named values are mapped one to one. For example,
        /// Database.PeripheralType.StripPrinter returns PeripheralType.StripPrinter, and
        /// Database.PeripheralType.Badgereader returns PeripheralType.Badgereader.
        /// </summary>
        public static PeripheralType ToContract(Database.PeripheralType peripheralType)
        {
            switch (peripheralType)
            {
                case Database.PeripheralType.Terminal:
                    return PeripheralType.Terminal;
                case Database.PeripheralType.Printer:
                    return PeripheralType.Printer;
                case Database.PeripheralType.Badgereader:
                    return PeripheralType.Badgereader;
                case Database.PeripheralType.Balance:
                    return PeripheralType.Balance;
                case Database.PeripheralType.Dispenser:
                    return PeripheralType.Dispenser;
                case Database.PeripheralType.Externalscreen:
                    return PeripheralType.Externalscreen;
                case Database.PeripheralType.HarnessController:
                    return PeripheralType.HarnessController;
                case Database.PeripheralType.BarcodeScanner:
                    return PeripheralType.BarcodeScanner;
                case Database.PeripheralType.StripPrinter:
                    return PeripheralType.StripPrinter;
                case Database.PeripheralType.BarcodePrinter:
                    return PeripheralType.BarcodePrinter;
                case Database.PeripheralType.StackLight:
                    return PeripheralType.StackLight;
                case Database.PeripheralType.SampleBell:
                    return PeripheralType.SampleBell;
                case Database.PeripheralType.SolventDispenser:
                    return PeripheralType.SolventDispenser;
                default:
                    // Any other value throws ArgumentOutOfRangeException, with "peripheralType" as
                    // the parameter name and the value's text as the message. For a cast integer
                    // that has no named member, ToString gives the number itself, so that number
                    // is the message.
                    throw new ArgumentOutOfRangeException("peripheralType", peripheralType.ToString());
            }
        }
    }
}
