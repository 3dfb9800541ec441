/*
 * Translates the business-layer output result enum into the web service contract enum, mapping
 * each case to the member of the same name. It is written as an extension method on OutputResult,
 * and values without a case raise NotSupportedException.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Common
{
    using System;
    using System.Globalization;

    using PRIRONOR.DaVinci.BusinessLogic.Output.Common;
    using ContractOutputResult = PRIRONOR.DaVinci.WebServiceContracts.Common.OutputResult; 
    internal static class OutputResultConverter
    {
        /// <summary>
        /// The mapping goes by name, not numeric value, so the two enums may differ in numbering.
        /// Any OutputResult member without a case here, including one added later, fails at run
        /// time rather than at compile time.
        /// </summary>
        public static ContractOutputResult ToWebServiceContract(this OutputResult outputResult)
        {
            switch (outputResult)
            {
                // Unknown has its own case, so it converts like any other member instead of
                // reaching the default branch.
                case OutputResult.Unknown:
                    return ContractOutputResult.Unknown;
                case OutputResult.PrinterOffline:
                    return ContractOutputResult.PrinterOffline;
                case OutputResult.NoStripPrinterConfigured:
                    return ContractOutputResult.NoStripPrinterConfigured;
                case OutputResult.NoLabelPrinterConfigured:
                    return ContractOutputResult.NoLabelPrinterConfigured;
                case OutputResult.NoOfficePrinterConfigured:
                    return ContractOutputResult.NoOfficePrinterConfigured;
                case OutputResult.NoLabelPrinterTemplateConfigured:
                    return ContractOutputResult.NoLabelPrinterTemplateConfigured;
                case OutputResult.PrinterUnknownError:
                    return ContractOutputResult.PrinterUnknownError;
                case OutputResult.NoUsbDevicesFound:
                    return ContractOutputResult.NoUsbDevicesFound;
                case OutputResult.MultipleUsbDevicesFound:
                    return ContractOutputResult.MultipleUsbDevicesFound;
                case OutputResult.NotEnoughMemory:
                    return ContractOutputResult.NotEnoughMemory;
                case OutputResult.ExportUnknownError:
                    return ContractOutputResult.ExportUnknownError;
                case OutputResult.FileServerConnectionError:
                    return ContractOutputResult.FileServerConnectionError;
                // Completed is the one success result. Every other case carries a printer, export
                // or connection failure across unchanged.
                case OutputResult.Completed:
                    return ContractOutputResult.Completed;
                default:
                    // InvariantCulture keeps the message independent of the thread's culture. A
                    // defined value formats as its name, and an undefined cast integer formats as
                    // its number.
                    var exceptionMessage = string.Format(CultureInfo.InvariantCulture, "Output result {0} is not supported.", outputResult);
                    throw new NotSupportedException(exceptionMessage);
            }
        }
    }
}
