namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using log4net;

    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.DaVinci.BusinessLogic.Communication;
    using PRIRONOR.DaVinci.Devices.Loadcell;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtSics.Core;
    using PRIRONOR.Spectra.MtSics.Server;

    /// <summary>
    /// SAction class
    /// </summary>
    public class SAction : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        /// <summary>
        /// Log instance
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(typeof(SAction));

        /// <summary>
        ///   <see cref="SicsCommandDescriptor" /> that describes this SICS command.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("S", 0);

        /// <summary>
        /// The host result strategy
        /// </summary>
        private readonly IHostResultStrategy _resultStrategy;

        /// <summary>
        /// The weighing service
        /// </summary>
        private readonly IBasicRemoteWeighingService _weighingService;

        /// <summary>
        /// The loadcell settings
        /// </summary>
        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// a list of dependent commands
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// Indicator whether command is already running
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Indicator whether the command should be canceled
        /// </summary>
        private bool _isCancelRequested;

        /// <summary>
        /// Indicator whether weight state is checked
        /// </summary>
        private bool _checkIfNotInUnderloadOrOverloadPending;

        /// <summary>
        /// Callback from cancel completed
        /// </summary>
        private Action _cancelCompletedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="SAction" /> class.
        /// </summary>
        /// <param name="resultStrategy">The result strategy.</param>
        /// <param name="weighingService">The weighing service used to create a snapshot host weight.</param>
        /// <param name="loadcellSettings">The loadcell settings.</param>
        /// <exception cref="ArgumentNullException">
        /// An object is null reference
        /// </exception>
        public SAction(IHostResultStrategy resultStrategy, IBasicRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings)
            : base(CommandDescriptor)
        {
            // Dependent commands are bound to this descriptor; they are cancelled before each
            // weight request so only one weight source answers at a time.
            _resultStrategy = ParameterHelper.ThrowIfNull(resultStrategy, "resultStrategy");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _dependentCommands = new CancelableCommandList(Descriptor);
        }

        /// <summary>
        /// Registers dependent commands
        /// </summary>
        /// <param name="dependentCommandActions">dependent commands</param>
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            _dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <summary>
        /// The handling of the SICS command is canceled and returned back with <see cref="CommandSender"/>
        /// </summary>
        /// <param name="cancelCompletedCallback">Callback to invoke after handling has stopped</param>
        public override void RequestCancel(Action cancelCompletedCallback)
        {
            EnsureNotDisposed();
            // The flag is set before the cancel is forwarded, so any result arriving afterwards is
            // dropped instead of sent.
            _isCancelRequested = true;
            _cancelCompletedCallback = cancelCompletedCallback;

            // While a host result is running, the cancel completes through SendResponse; if the
            // strategy refuses to cancel, it completes here instead.
            if (_isExecuting)
            {
                try
                {
                    _resultStrategy.CancelHostResult();
                }
                catch (OperationRefusedException)
                {
                    CompletePendingCancel();
                }
            }
            else if (!_checkIfNotInUnderloadOrOverloadPending)
            {
                CompletePendingCancel();
            }
        }

        /// <summary>
        /// Executes the specified Sics command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="responseSender">The responseSender.</param>
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            if (command.ParseArgumentList().Any())
            {
                responseSender.Invoke(Descriptor.CommandName, SynchronousResponse.L);
                return;
            }

            // A second S while one is running is ignored silently; the first request's response is
            // the only one sent.
            if (_isExecuting)
            {
                return;
            }

            _isExecuting = true;
            // Dependent commands must finish cancelling before the weight check starts, otherwise
            // they could still send weights in between.
            _dependentCommands.RequestCancelAndContinueWith(() => CreateHostResultIfNotInUnderloadOrOverload(responseSender));
        }

        /// <summary>
        /// Creates the host result if not in underload or overload.
        /// </summary>
        /// <param name="responseSender">The responseSender.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General catch needed to reset _isExecuting flag")]
        private void CreateHostResultIfNotInUnderloadOrOverload(CommandSender responseSender)
        {
            _checkIfNotInUnderloadOrOverloadPending = true;
            UnderloadOverloadPrecondition.CheckHostWeight(_weighingService, responseSender, CommandDescriptor.CommandName, weightCondition =>
            {
                // The pending flag is cleared first so that a cancel arriving after this point
                // completes immediately instead of waiting for a callback.
                _checkIfNotInUnderloadOrOverloadPending = false;
                if (_isCancelRequested)
                {
                    _isExecuting = false;
                    CompletePendingCancel();
                }
                else
                {
                    if (weightCondition == WeightCondition.InRange)
                    {
                        try
                        {
                            // A null result-with-state is passed on as a null host result, which
                            // SendResponse answers with I.
                            _resultStrategy.CreateHostResult(0, -1, true, hostResultWithState => SendResponse(responseSender, hostResultWithState.WhenNotNull(x => x.HostResult)));
                        }
                        catch (Exception exception)
                        {
                            Log.Error("CreateHostResult failed.", exception);
                            // Any failure still goes through SendResponse so that _isExecuting is
                            // reset and a pending cancel completes.
                            SendResponse(responseSender, null);
                        }
                    }
                    else
                    {
                        // Out of range, the precondition check answers the host itself, so only
                        // the running flag is reset here.
                        _isExecuting = false;
                    }
                }
            });
        }

        /// <summary>
        /// Sends the response to host.
        /// </summary>
        /// <param name="responseSender">The response sender.</param>
        /// <param name="hostResult">The host result.</param>
        private void SendResponse(CommandSender responseSender, HostResult hostResult)
        {
            // The flag is cleared before sending so a new S can start even if the send callback
            // throws.
            _isExecuting = false;
            if (!_isCancelRequested)
            {
                // Only the two OK result states count as a valid weight; a missing result, weight,
                // properties or any other state answers I.
                if (hostResult == null ||
                    hostResult.HostWeight == null ||
                    hostResult.Properties == null ||
                    (hostResult.Properties.State != ResultState.RESULT_OK_MAX_CAPACITY &&
                    hostResult.Properties.State != ResultState.RESULT_OK_CAPACITY_RESTRICTED))
                {
                    responseSender(CommandDescriptor.CommandName, SynchronousResponse.I);
                }
                else
                {
                    responseSender(
                        CommandDescriptor.CommandName,
                        SicsResponseArgument.CreateForFullWeightSample(hostResult.HostWeight, _loadcellSettings.GetCustomUnit(CustomUnit.CustomUnitHost), hostResult.Properties.State));
                }
            }

            CompletePendingCancel();
        }

        /// <summary>
        /// Completes pending cancel request.
        /// </summary>
        private void CompletePendingCancel()
        {
            // The callback is called at most once per cancel request and then cleared.
            if (_isCancelRequested)
            {
                _isCancelRequested = false;
                if (_cancelCompletedCallback != null)
                {
                    _cancelCompletedCallback();
                    _cancelCompletedCallback = null;
                }
            }
        }
    }
}
