/*
 * Two interceptors bracket one XP0304 exchange: the request interceptor sees the command on its
 * way to the device, and the response interceptor sees the device's reply. They share state
 * through the response interceptor's IsRequestInProgress and NewSerialNumber. The request side
 * sets these, and the response side reads them and always clears them. While a request is pending,
 * a second one is refused with "I". When a set request is answered with "A", the new bridge serial
 * number goes through an audited parameter and the paired bridge serial is cleared.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Settings;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    public class XP0304RequestCommandInterceptor : ICommandInterceptor
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
        public static readonly SicsCommandDescriptor XP0304Descriptor =
            SicsCommandDescriptor.FromPellaLixPCommand("XP0304");

        private readonly ISicsServer _sicsServer;
        private readonly XP0304ResponseCommandInterceptor _responseCommandInterceptor;

        public XP0304RequestCommandInterceptor(
            ISicsServer sicsServer,
            XP0304ResponseCommandInterceptor responseCommandInterceptor)
        {
            _sicsServer = sicsServer.ThrowIfNull("sicsServer");
            _responseCommandInterceptor = responseCommandInterceptor.ThrowIfNull("responseCommandInterceptor");
        }

        public void Intercept(SicsCommand command, CommandSender sender)
        {
            // A request that overlaps a pending one is answered "I" straight to the client through
            // the server and is not forwarded.
            if (_responseCommandInterceptor.IsRequestInProgress)
            {
                _sicsServer.TrySendCommandToClient(command.CommandName, "I");
                return;
            }

            string newSerialNumber = null;
            // Exactly one argument means a new serial number is being set. Any other count leaves
            // NewSerialNumber null, so the reply is passed on without auditing.
            if (command.ParseArgumentList().Count == 1)
            {
                command.TryGetString(0, null, out newSerialNumber);
            }

            // The state is set before forwarding so the response interceptor already sees it when
            // the reply arrives.
            _responseCommandInterceptor.IsRequestInProgress = true;
            _responseCommandInterceptor.NewSerialNumber = newSerialNumber;

            sender.Invoke(command.CommandName, command.CommandArguments);
        }

        public SicsCommandDescriptor InterceptedCommand
        {
            get { return XP0304Descriptor; }
        }
    }

    public class XP0304ResponseCommandInterceptor : ICommandInterceptor
    {
        /// <summary>
        /// Audited wrapper for the bridge serial number. Its getter reads the loadcell setting, its
        /// set delegate ignores the passed value and calls ReloadBridgeSerialNumber, and its format
        /// delegate passes the string unchanged.
        /// </summary>
        private readonly ServiceAuditTrailParameter<string> _bridgeSerialNumber;

        public XP0304ResponseCommandInterceptor(PRIRONOR.DaVinci.Devices.Loadcell.ILoadcellSettings loadcellSettings)
        {
            loadcellSettings.ThrowIfNull("loadcellSettings");
            _bridgeSerialNumber = new ServiceAuditTrailParameter<string>(
                "{ServiceAuditTrailActionBridgeSerialNumberChanged}",
                "{ServiceAuditTrailParameterBridgeSerialNumber}",
                () => loadcellSettings.BridgeSerialNumber,
                x => loadcellSettings.ReloadBridgeSerialNumber(),
                x => x);
        }

        internal bool IsRequestInProgress { get; set; }

        internal string NewSerialNumber { get; set; }

        public void Intercept(SicsCommand command, CommandSender sender)
        {
            try
            {
                // Auditing needs three things: a pending request, a set request (a non-null
                // serial), and a reply whose first argument is "A".
                if (IsRequestInProgress && NewSerialNumber != null && command.ParseArgumentList().FirstOrDefault() == "A")
                {
                    using (new ServiceAuditTrailUserScope())
                    {
                        // The paired bridge serial is cleared inside the same user scope, before
                        // the new value is recorded.
                        HistorySettings.General.PairedBridgeSerialNumber = string.Empty;
                        _bridgeSerialNumber.Value = NewSerialNumber;
                    }
                }

                // The reply is forwarded in every case, whether or not it was audited.
                sender.Invoke(command.CommandName, command.CommandArguments);
            }
            finally
            {
                // Reset in finally so that a failure in auditing or forwarding does not leave
                // later requests refused with "I".
                IsRequestInProgress = false;
                NewSerialNumber = null;
            }
        }

        public SicsCommandDescriptor InterceptedCommand
        {
            get { return XP0304RequestCommandInterceptor.XP0304Descriptor; }
        }
    }
}
