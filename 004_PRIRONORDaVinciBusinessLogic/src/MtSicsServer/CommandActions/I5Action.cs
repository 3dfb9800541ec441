namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// This SICS command returns the identification code of the software product. For guidelines on how your
    /// software product code must be designed please refer to page 335 of the SICS specification 3.11 or
    /// later.
    /// </summary>
    public class I5Action : ISicsCommandAction
    {
        /// <summary>
        ///   <see cref = "SicsCommandDescriptor" /> that describes this SICS command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I5Descriptor = new SicsCommandDescriptor("I5", 0);

        /// <summary>
        ///   Product software info injected on first request.
        /// </summary>
        private FirmwareUpdate.CommonWithUpdater.IProductSoftwareInfo _productSoftwareInfo;

        /// <summary>
        ///   Handles the SICS command.
        /// </summary>
        /// <param name="command"> The SICS command to handle. </param>
        /// <param name="responseSender"> Callback for sending responses. </param>
        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // Any argument at all is rejected; I5 takes none.
            var arguments = command.ParseArgumentList();

            // Illegal parameter
            if (arguments.Count != 0)
            {
                responseSender(I5Descriptor.CommandName, SynchronousResponse.L);
                return;
            }

            // The product software info is resolved lazily from the service locator on the first
            // valid request and then cached in the field for all later calls.
            if (_productSoftwareInfo == null)
            {
                _productSoftwareInfo =
                    Base.Ioc.ServiceLocator.Default.GetInstance
                        <FirmwareUpdate.CommonWithUpdater.IProductSoftwareInfo>();
            }

            // The id is sent wrapped in double quotes after the acknowledge code, so the host sees
            // one quoted argument even if the id contains spaces.
            responseSender(I5Descriptor.CommandName,
                SynchronousResponse.A + " \"" + _productSoftwareInfo.Id + "\"");
        }

        /// <summary>
        /// Gets the descriptor of this SICS command.
        /// </summary>
        public SicsCommandDescriptor Descriptor
        {
            get { return I5Descriptor; }
        }
    }
}
