using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.Spectra.OperatingSystemInterface;

// ReSharper disable CheckNamespace
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
// ReSharper restore CheckNamespace
{
    /// <summary>
    /// Requests the printer firmware version numbers (application and bootloader).
    /// </summary>
    /// <remarks>
    /// Prototype: XU0006
    /// Type of command: S
    /// Description: Requests the printer firmware version numbers.
    ///
    /// First accessory list item:
    /// A "<hardware identification>" "<application version number>" "<bootloader version number>"
    ///
    /// </remarks>
    public class XU0006Action : ISicsCommandAction
    {
        /// <summary>
        /// Command description.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor XU0006Descriptor = SicsCommandDescriptor.FromPellaLixPCommand("XU0006");

        /// <summary>
        /// Resolved on first execution and then kept for the lifetime of this action instance.
        /// </summary>
        private IProductSoftwareInfo _productSoftwareInfo;

        /// <summary>
        /// Runs a PRIRONOR-SICS primitive command.
        /// </summary>
        /// <param name="command">PRIRONOR-SICS command.</param>
        /// <param name="responseSender">Delegate to send the response.</param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            IList<string> givenArguments = command.ParseArgumentList();
            // No parameters are allowed. The request is rejected before any service lookup, so a
            // malformed command never reaches the service locators.
            if (givenArguments.Count > 0)
            {
                responseSender(XU0006Descriptor.CommandName, Responses.Illegal);
                return;
            }

            // Looked up on every call, unlike the product software info, which is fetched only
            // once.
            IDeviceInfoService deviceInfoService = OperatingSystemServicesLocator.Current.GetInstance<IDeviceInfoService>();
            // Only the first successful execution pays for the service locator lookup.
            if (_productSoftwareInfo == null)
            {
                _productSoftwareInfo = Base.Ioc.ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
            }
            string xldrVersion = deviceInfoService.XldrVersion.ToString();

            // The argument order is fixed: status, identification, bootloader version from product
            // info, then XLDR version from device info. Clients parse by position, so reordering
            // changes what each value means.
            string arguments =
                new SicsCommandBuilder()
                    .AddArgument(Responses.Ok)
                    .AddArgument("77003021")
                    .AddArgument(_productSoftwareInfo.TerminalBootloaderVersion)
                    .AddArgument(xldrVersion)
                .BuildArguments();

            responseSender(XU0006Descriptor.CommandName, arguments);
        }

        public SicsCommandDescriptor Descriptor
        {
            get { return XU0006Descriptor; }
        }
    }
}
