/*
 * Answers the I3 request. With no arguments it replies with the accepted code, followed by the
 * product software version, a space and TypeDataSettings.TerminalTdnr, which are passed together
 * to AddQuotedArgument. With any argument it replies with the parameter-not-accepted code instead.
 * The software-info service is looked up from the service locator on the first valid request and
 * kept in a field for every later one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Implements the SICS command I3 (software version and type definition number).
    /// </summary>
    public class I3Action : ISicsCommandAction
    {
        #region Fields

        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor I3Descriptor = new SicsCommandDescriptor("I3", 0);

        /// <summary>
        /// Stays null until the first argument-free Execute call resolves it; later calls reuse
        /// that same instance.
        /// </summary>
        private IProductSoftwareInfo _productSoftwareInfo;

        #endregion

        #region ISicsCommandAction implementation

        public void Execute(SicsCommand command, CommandSender responseSender)
        {
            // I3 takes no parameters, so a request with one or more parsed arguments gets the L
            // reply in the else branch.
            if (command.ParseArgumentList().Count == 0)
            {
                if (_productSoftwareInfo == null)
                {
                    // Resolved lazily here, so the service only has to be registered by the time a
                    // valid I3 request arrives, not when the action is constructed.
                    _productSoftwareInfo = ServiceLocator.Default.GetInstance<IProductSoftwareInfo>();
                }

                SicsCommandBuilder builder = new SicsCommandBuilder().AddArgument(PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.SicsResponseArgument.Accepted);
                string response = builder
                    .AddQuotedArgument(_productSoftwareInfo.Version, " ", TypeDataSettings.TerminalTdnr)
                    .BuildArguments();

                responseSender(I3Descriptor.CommandName, response);
            }
            else
            {
                // The reply carries only the L code; no version text is sent for a rejected
                // request.
                responseSender(I3Descriptor.CommandName, PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions.SicsResponseArgument.ParameterNotAccepted);
            }
        }

        public SicsCommandDescriptor Descriptor
        {
            get
            {
                return I3Descriptor;
            }
        }

        #endregion

        #region Constructors

        public I3Action()
        {
        }

        #endregion
    }
}
