/*
 * Handles the SICS ST command, which reads or switches whether weighing results are pushed to the
 * host automatically, and also does that push. The constructor subscribes to the facade's
 * ResultAdded event. Each new result must pass the send-enabled function and
 * DoSendWeighingResults, and is then sent either through the custom formatter or as standard
 * weighing-result arguments. Execute only reads or changes _currentTransferStatus, and
 * RequestCancel resets it to Method. Replies and pushed results go through the CommandSender given
 * to the constructor, not the one passed to Execute. Dispose removes the subscription and drops
 * that sender.
 */
using System;
using System.Linq;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>ST</c>.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ST", Justification = "ST is well known command name")]
    public class STAction : CancelableSicsCommandActionBase, IDisposable
    {
        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("ST", 0);

        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;

        private readonly ICommunicationSettings _communicationSettings;

        /// <summary>
        /// Built once from the communication settings passed to the constructor; used only when
        /// results go to the MtSicsCustom target in Method mode.
        /// </summary>
        private readonly CustomWeighingResultFormatter _weighingResultFormatter;

        /// <summary>
        /// Called on every result event, so its answer may change while the action lives.
        /// </summary>
        private readonly Func<bool> _isSendEnabled;

        /// <summary>
        /// Set to null by Dispose; while it is null the result handler returns before sending
        /// anything.
        /// </summary>
        private CommandSender _responseSender;

        /// <summary>
        /// Starts as Method and returns to Method on cancel; the host itself can only set Inactive
        /// or Active.
        /// </summary>
        private TransferStatus _currentTransferStatus;

        /// <summary>
        /// Initializes a new instance of the <see cref="STAction"/> class.
        /// </summary>
        /// <param name="weighingTaskApplicationFacade">The weighing application facade.</param>
        /// <param name="communicationSettings">The dialog communication settings.</param>
        /// <param name="responseSender">For sending response to host.</param>
        /// <param name="isSendEnabled">A function which determines if sending results to host is allowed.</param>
        public STAction(IWeighingTaskApplicationFacade weighingTaskApplicationFacade, ICommunicationSettings communicationSettings, CommandSender responseSender, Func<bool> isSendEnabled)
            : base(CommandDescriptor)
        {
            _weighingTaskApplicationFacade = ParameterHelper.ThrowIfNull(weighingTaskApplicationFacade, "weighingTaskApplicationFacade");
            _communicationSettings = ParameterHelper.ThrowIfNull(communicationSettings, "communicationSettings");
            _weighingResultFormatter = new CustomWeighingResultFormatter(new CustomWeighingResultFormatterSettings(communicationSettings));
            _responseSender = ParameterHelper.ThrowIfNull(responseSender, "responseSender");
            _isSendEnabled = ParameterHelper.ThrowIfNull(isSendEnabled, "isSendEnabled");
            _currentTransferStatus = TransferStatus.Method;

            // The event subscription keeps this instance referenced by the facade until Dispose
            // removes it.
            _weighingTaskApplicationFacade.ResultAdded += OnWeighingTaskApplicationFacadeResultAdded;
        }

        /// <inheritdoc />
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            var parameters = command.ParseArgumentList();

            // No argument reports the status, one argument sets it, and any other count is
            // answered with L.
            switch (parameters.Count)
            {
                case 0:
                    SendStatus();
                    break;

                case 1:
                    SetStatus(parameters[0]);
                    break;

                default:
                    SendParameterNotAcceptedResponse();
                    break;
            }
        }

        /// <inheritdoc />
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            // Cancel needs no waiting: it only puts the status back to Method and reports
            // completion at once.
            _currentTransferStatus = TransferStatus.Method;

            if (cancelCompletedCallback != null)
            {
                cancelCompletedCallback();
            }
        }

        /// <inheritdoc />
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Runs only on the first call; later calls go straight to the base Dispose.
                _weighingTaskApplicationFacade.ResultAdded -= OnWeighingTaskApplicationFacadeResultAdded;
                _responseSender = null;
            }

            base.Dispose(disposing);
        }

        private void OnWeighingTaskApplicationFacadeResultAdded(object sender, ResultAddedEventArgs resultAddedEventArgs)
        {
            // A disposed action, or a send function returning false, drops the result before the
            // transfer mode is looked at.
            if (_responseSender == null || _isSendEnabled() == false)
            {
                return;
            }

            if (!DoSendWeighingResults(resultAddedEventArgs.AutomaticResultTransfer))
            {
                return;
            }

            // Only Method mode with the MtSicsCustom target uses the custom format. Active mode
            // always uses the standard weighing-result arguments, even with that target.
            if (_communicationSettings.ResultTransferTarget == ResultTransferTarget.MtSicsCustom && _currentTransferStatus == TransferStatus.Method)
            {
                var sicsResponse = _weighingResultFormatter.Format(resultAddedEventArgs.WeighingResult, 0);
                _responseSender.Invoke(sicsResponse, null);
            }
            else
            {
                var arguments = SicsResponseArgument.CreateForWeighingResult(resultAddedEventArgs.WeighingResult, resultAddedEventArgs.CustomUnitDefinition);
                // Sent under SAction's command name, not ST, together with the custom unit
                // definition from the event.
                _responseSender.Invoke(SAction.CommandDescriptor.CommandName, arguments);
            }
        }

        /// <summary>
        /// Active always sends. Method sends only for automatic results that are not routed to the
        /// HID target. Inactive never sends. All of this applies only in Protocol output mode.
        /// </summary>
        private bool DoSendWeighingResults(bool automaticResultTransfer)
        {
            // Only output weighing results if automatic transfer of weighing results activity is only possible via SICS ST command
            return _communicationSettings.AutomaticWeightValueOutputMode == AutomaticWeightValueOutputMode.Protocol &&
                (
                    _currentTransferStatus == TransferStatus.Active ||
                    (
                        _currentTransferStatus == TransferStatus.Method &&
                        automaticResultTransfer != false &&
                        _communicationSettings.ResultTransferTarget != ResultTransferTarget.Hid
                    )
                );
        }

        private void SendStatus()
        {
            // The reply is the command name, A and the digit from StatusToString, so Method and
            // Inactive both read back as 0.
            string[] data = { "A", StatusToString(_currentTransferStatus) };
            _responseSender.Invoke(Descriptor.CommandName, string.Join(" ", data));
        }

        private void SetStatus(string newStatus)
        {
            TransferStatus transferStatus;
            // Text that does not parse, or that parses to Method, is refused with L; Method can
            // only be reached again through RequestCancel.
            if (!EnumHelper.TryParseStringNumber(newStatus, out transferStatus) || transferStatus == TransferStatus.Method)
            {
                SendParameterNotAcceptedResponse();
                return;
            }

            _currentTransferStatus = transferStatus;
            // A is sent only after the new status is stored, so results arriving afterwards
            // already follow it.
            _responseSender.Invoke(CommandDescriptor.CommandName, "A");
        }

        private void SendParameterNotAcceptedResponse()
        {
            _responseSender.Invoke(Descriptor.CommandName, "L");
        }

        private static string StatusToString(TransferStatus transferStatus)
        {
            switch (transferStatus)
            {
                case TransferStatus.Active:
                    return "1";
                case TransferStatus.Inactive:
                case TransferStatus.Method:
                    return "0";
            }

            // Reached only for a value outside the three declared members, such as an integer cast
            // to the enum.
            throw new ArgumentOutOfRangeException("transferStatus");
        }

        /// <summary>
        /// Underlying values follow declaration order: Inactive 0, Active 1, Method 2.
        /// </summary>
        private enum TransferStatus
        {
            Inactive,
            Active,
            Method,
        }
    }
}
