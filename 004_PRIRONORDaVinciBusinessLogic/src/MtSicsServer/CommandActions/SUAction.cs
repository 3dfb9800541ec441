/*
 * Handles the SICS SU command, which creates a main result and returns its display weight with its
 * state. Execute first cancels the registered dependent commands, then checks the display weight
 * for underload or overload. Only for a normal weight does it ask the result strategy for a main
 * result, and that strategy's callback sends the reply. Three flags, shared by these steps and
 * RequestCancel, track an active run, a pending weight check and a requested cancel. A cancel
 * therefore completes either at once or when the running step finishes. All replies use SAction's
 * command name, except the argument error, which uses SU.
 */
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Communication;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using System.Linq;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Base.Helpers;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Action for the SICS command <c>SU</c>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Implements the <see cref="ISicsCommandActionWithDependencies"/> interface in order to be cancelled if any other command
    /// is cancelled.
    /// </para>
    /// </remarks>
    public class SUAction : CancelableSicsCommandActionBase, ISicsCommandActionWithDependencies
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(SUAction));

        /// <summary>
        /// The SICS command descriptor.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Is immutable")]
        public static readonly SicsCommandDescriptor CommandDescriptor = new SicsCommandDescriptor("SU", 2);

        /// <summary>
        /// Creates and cancels the main result; the reply is produced from its callback, not from
        /// Execute.
        /// </summary>
        private readonly IMainResultStrategy _resultStrategy;

        private readonly IBasicRemoteWeighingService _weighingService;

        private readonly ILoadcellSettings _loadcellSettings;

        /// <summary>
        /// Commands that are cancelled before each SU run starts; filled through
        /// RegisterDependentCommands.
        /// </summary>
        private readonly CancelableCommandList _dependentCommands;

        /// <summary>
        /// True from the start of Execute until a response is sent, the weight check fails or a cancel ends it; a
        /// second SU in that time is ignored.
        /// </summary>
        private bool _isExecuting;

        /// <summary>
        /// Set by RequestCancel and cleared only in CompletePendingCancel; while it is set, a
        /// finished run sends no reply.
        /// </summary>
        private bool _isCancelRequested;

        /// <summary>
        /// True from the start of the weight check until its callback runs; lets RequestCancel wait
        /// for that callback instead of completing early.
        /// </summary>
        private bool _checkIfNotInUnderloadOrOverloadPending;

        /// <summary>
        /// Kept until CompletePendingCancel calls it once and clears it.
        /// </summary>
        private System.Action _cancelCompletedCallback;

        /// <summary>
        /// Initializes a new instance of the <see cref="SUAction"/> class.
        /// </summary>
        /// <param name="resultStrategy">Strategy for creating main result.</param>
        /// <param name="weighingService">The weighing service.</param>
        /// <param name="loadcellSettings">The settings for the loadcell.</param>
        public SUAction(IMainResultStrategy resultStrategy, IBasicRemoteWeighingService weighingService, ILoadcellSettings loadcellSettings)
            : base(CommandDescriptor)
        {
            _resultStrategy = ParameterHelper.ThrowIfNull(resultStrategy, "resultStrategy");
            _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _dependentCommands = new CancelableCommandList(Descriptor);
        }

        /// <inheritdoc />
        public void RegisterDependentCommands(params ICancelableSicsCommandAction[] dependentCommandActions)
        {
            _dependentCommands.AddMultiple(dependentCommandActions);
        }

        /// <inheritdoc />
        public override void RequestCancel(System.Action cancelCompletedCallback)
        {
            EnsureNotDisposed();
            // Flag and callback are stored first, so whichever step ends the run can complete the
            // cancel.
            _isCancelRequested = true;
            _cancelCompletedCallback = cancelCompletedCallback;
            
            if (_isExecuting)
            {
                try
                {
                    // If the strategy accepts the cancel, completion is left to SendResponse or to
                    // the weight-check callback.
                    _resultStrategy.CancelMainResult();
                }
                catch (Devices.Loadcell.OperationRefusedException)
                {
                    // A refusal here completes the cancel immediately instead of waiting for a
                    // callback.
                    CompletePendingCancel();
                }
            }
            else if (!_checkIfNotInUnderloadOrOverloadPending)
            {
                // Idle with no weight check outstanding: complete at once. With a check pending,
                // its callback completes the cancel instead.
                CompletePendingCancel();
            }
        }

        /// <inheritdoc />
        public override void Execute(SicsCommand command, CommandSender responseSender)
        {
            EnsureNotDisposed();

            // Result creation has no arguments
            if (command.ParseArgumentList().Any())
            {
                // Any argument is rejected under this command's own name.
                responseSender.Invoke(Descriptor.CommandName, "L");
                return;
            }

            // To prevent sending another command for execution when it has stared and did not complete yet it will do nothing.
            // It is not specified in PRIRONOR-SICS.
            if (_isExecuting)
            {
                // The repeated command gets no reply at all; the running one still answers.
                return;
            }

            _isExecuting = true;
            // The flag is set before the dependent cancel starts, so a second SU arriving in the
            // meantime is ignored.
            _dependentCommands.RequestCancelAndContinueWith(
                () => CreateMainResultIfNotInUnderloadOrOverload(responseSender));
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "General catch needed to reset _isExecuting flag")]
        private void CreateMainResultIfNotInUnderloadOrOverload(CommandSender responseSender)
        {
            // Set before the check starts, so a cancel arriving during it waits for the callback
            // below.
            _checkIfNotInUnderloadOrOverloadPending = true;
            UnderloadOverloadPrecondition.CheckDisplayWeight(
                _weighingService,
                responseSender,
                SAction.CommandDescriptor.CommandName,
                weightCondition =>
                {
                    _checkIfNotInUnderloadOrOverloadPending = false;
                    // A cancel during the weight check wins: no result is created and the cancel
                    // completes here.
                    if (_isCancelRequested)
                    {
                        _isExecuting = false;
                        CompletePendingCancel();
                    }
                    else if (weightCondition == WeightCondition.Normal)
                    {
                        try
                        {
                            // The reply is sent from the strategy's callback; SendResponse turns a
                            // missing result into I.
                            _resultStrategy.CreateMainResult(
                                0,
                                -1,
                                true,
                                mainResultWithState => SendResponse(responseSender, mainResultWithState.WhenNotNull(x => x.MainResult)));
                        }
                        catch (System.Exception e)
                        {
                            Log.Error("CreateMainResult failed.", e);
                            SendResponse(responseSender, null);
                        }
                    }
                    else
                    {
                        // Underload or overload ends the run here, and this method sends nothing
                        // itself.
                        _isExecuting = false;
                    }
                });
        }

        private void SendResponse(CommandSender responseSender, MainResult mainResult)
        {
            // Cleared first, so a new SU is accepted even when the reply below is suppressed.
            _isExecuting = false;
            if (!_isCancelRequested)
            {
                // Only a result with display weight, properties and a Stable or Instable state is
                // reported; every other case answers I.
                if (mainResult == null ||
                    mainResult.DisplayWeight == null ||
                    mainResult.Properties == null ||
                    (mainResult.Properties.State != ResultState.Stable && mainResult.Properties.State != ResultState.Instable))
                {
                    responseSender.Invoke(SAction.CommandDescriptor.CommandName, "I");
                }
                else
                {
                    // The weight is expressed in the display custom unit taken from the loadcell
                    // settings.
                    responseSender.Invoke(SAction.CommandDescriptor.CommandName, SicsResponseArgument.CreateForFullWeightSample(
                        mainResult.DisplayWeight,
                        _loadcellSettings.GetCustomUnit(CustomUnit.Display),
                        mainResult.Properties.State));
                }
            }

            // Completes a cancel that arrived while the result was being made; does nothing when
            // none is pending.
            CompletePendingCancel();
        }

        private void CompletePendingCancel()
        {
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
