/*
 * Holds the application-wide state that the GUI and business logic share: the operation state, the
 * balance block state with its date, and the logged-in GUI user. Most transitions are not carried
 * out here; they are announced through request events such as OperationStateChangeRequested,
 * RestartDlcRequested or BlockingDlcCommunicationRequested, and the stored operation state changes
 * only when SetOperationState is called. Block state is read lazily from
 * SystemSettings.Balance.BlockInfo on first access, shown as a BalanceBlockSystemMessage, and
 * written back with an audit trail entry inside one TransactionScope. GuiUser may only be set on
 * the GUI worker's thread, so Activate sets it through that worker.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Application
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using Base;
    using DaVinci.Base.Helpers;
    using Devices.Helpers;
    using Devices.Loadcell;
    using Devices.Loadcell.Generated;
    using Devices.SerialRpcDevice;
    using log4net;
    using PRIRONOR.DaVinci.BusinessLogic.Reset;
    using PRIRONOR.DaVinci.Database;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.BaseFramework.Threading;
    using PRIRONOR.Spectra.BaseFramework.Transactions;
    using Settings;
    using SystemMessage;
    using UserManagement;
    using Utilities;
    using Utilities.QualityManagement.AuditTrail;

    public class DaVinciApplication : IDaVinciApplication, IActivatableService
    {
        private readonly IAuthenticationProvider _authenticationProvider;
        private readonly IPermissionService _permissionService;
        private readonly IAuditTrailService _auditTrail;
        private readonly ISystemMessageService _systemMessageService;
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly ISerialRpcDevice _dlcDevice;
        private readonly IResetService _resetService;
        private readonly ISyncWorker _guiWorker;
        private static readonly ILog Log = LogManager.GetLogger(typeof(DaVinciApplication));

        private IUser _guiUser;
        /// <summary>
        /// Null until CheckBlockInformation has loaded the persisted value; after that it always
        /// has a value, which is why the BlockState getter can read .Value.
        /// </summary>
        private BlockState? _blockState;
        /// <summary>
        /// Null while the balance is unblocked; otherwise it holds the time the block was set or
        /// loaded.
        /// </summary>
        private DateTime? _blockDate;
        /// <summary>
        /// At most one non-null handler is accepted, as enforced by the StopDlcCommunicationHandler
        /// setter.
        /// </summary>
        private AsyncAction _stopDlcCommunicationHandler;

        public event EventHandler<GuiUserChangedEventArgs> GuiUserChanged;
        private OperationState _operationState;
        public event EventHandler<OperationStateChangedEventArgs> OperationStateChanged;
        public event EventHandler BlockStateChanged;
        public event EventHandler ShutdownRequested;
        public event EventHandler FirmwareUpdateCompleted;
        public event EventHandler RestartDlcRequested;
        public event EventHandler BlockingDlcCommunicationRequested;
        public event EventHandler DlcCommunicationBlockedDone;
        public event EventHandler<OperationStateChangedEventArgs> OperationStateChangeRequested;
        public event EventHandler DlcCommunicationStopped;

        public DaVinciApplication(
            IAuthenticationProvider authenticationProvider,
            IResetService resetService,
            ISerialRpcDevice dlcDevice, ILoadcell loadcell,
            ILoadcellSettings loadcellSettings,
            IPermissionService permissionService,
            ISystemMessageService systemMessageService,
            IAuditTrailService auditTrail,
            ISyncWorker guiWorker)
        {
            _authenticationProvider = ParameterHelper.ThrowIfNull(authenticationProvider, "authenticationProvider");
            _resetService = ParameterHelper.ThrowIfNull(resetService, "resetService");
            _dlcDevice = ParameterHelper.ThrowIfNull(dlcDevice, "dlcDevice");
            _loadcell = ParameterHelper.ThrowIfNull(loadcell, "loadcell");
            _loadcellSettings = ParameterHelper.ThrowIfNull(loadcellSettings, "loadcellSettings");
            _permissionService = ParameterHelper.ThrowIfNull(permissionService, "permissionService");
            _systemMessageService = ParameterHelper.ThrowIfNull(systemMessageService, "systemMessageService");
            _auditTrail = ParameterHelper.ThrowIfNull(auditTrail, "auditTrail");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
        }

        public OperationState OperationState
        {
            get
            {
                return _operationState;
            }

            // The setter never stores the value; it only raises OperationStateChangeRequested, so
            // without subscribers the request is silently dropped and OperationState keeps its old
            // value.
            set
            {
                if (OperationState == value)
                {
                    return;
                }

                EventHandler<OperationStateChangedEventArgs> eventHandler = OperationStateChangeRequested;
                if (eventHandler != null)
                {
                    // CurrentState holds the requested value and PreviousState the stored one,
                    // even though no change has happened yet.
                    var args = new OperationStateChangedEventArgs(value, _operationState);
                    eventHandler(this, args);
                }
            }
        }
        public AsyncAction StopDlcCommunicationHandler
        {
            get { return _stopDlcCommunicationHandler; }
            // Assigning null always succeeds and clears the handler, so replacing one handler with
            // another needs a null assignment first; a second non-null assignment throws.
            set
            {
                if (value != null && _stopDlcCommunicationHandler != null)
                {
                    throw new InvalidOperationException("Only one StopDlcCommunicationHandler supported");
                }

                _stopDlcCommunicationHandler = value;
            }
        }

        public BlockState BlockState
        {
            // The first read loads the persisted block info, so this getter can touch settings and
            // system messages.
            get
            {
                CheckBlockInformation();
                return _blockState.Value;
            }

            set
            {
                CheckBlockInformation();
                // After CheckBlockInformation _blockState has a value, so this compares real
                // states; setting the current state again does nothing, logs nothing and raises no
                // event.
                if (_blockState != value)
                {
                    Log.InfoFormat(CultureInfo.InvariantCulture, "Block state changed from {0} to {1}.", _blockState, value);

                    // Only the two manual states need a permission, and either BlockUnblockBalance
                    // or ExecuteService is enough; any other block state is accepted without a
                    // check.
                    if (value == BlockState.BlockedManually ||
                        value == BlockState.Unblocked)
                    {
                        if (!_permissionService.IsPermitted(Operation.BlockUnblockBalance) &&
                            !_permissionService.IsPermitted(Operation.ExecuteService))
                        {
                            throw new InvalidOperationException("User has no permission to block/unblock the balance!");
                        }
                    }

                    _blockState = value;
                    // The date marks when the block was set and is cleared on unblock, so it
                    // round-trips through StoreBlockInformation as an empty field.
                    _blockDate = _blockState == BlockState.Unblocked ? (DateTime?)null : DateTime.Now;
                    UpdateBlockMessage();
                    // If persisting throws, BlockStateChanged is not raised, although the field
                    // and the system message were already updated.
                    StoreBlockInformation();

                    var eventHandler = BlockStateChanged;
                    if (eventHandler != null)
                    {
                        eventHandler(this, EventArgs.Empty);
                    } 
                }
            }
        }

        public DateTime? BlockDate
        {
            get { return _blockDate; }
        }

        public IUser GuiUser
        {
            get
            {
                return _guiUser;
            }

            // Must run on the GUI worker's thread; callers on other threads have to go through
            // _guiWorker, as Activate does.
            set
            {
                if (!_guiWorker.CheckAccess())
                {
                    throw new InvalidOperationException("GuiUser should be set on UI Thread.");
                }

                // Compared by reference, so a different object for the same user still counts as a
                // change and raises GuiUserChanged.
                if (!ReferenceEquals(_guiUser, value))
                {
                    Log.DebugFormat(CultureInfo.InvariantCulture, "Gui user changed from '{0}' to '{1}'.", GetUserName(_guiUser), GetUserName(value));

                    var oldUser = _guiUser;

                    _guiUser = value;
                    // The authentication provider receives a User wrapper, or null when the GUI
                    // user is logged out.
                    User user = _guiUser != null ? new User(_guiUser) : null;
                    _authenticationProvider.SetGuiUser(user);

                    EventHandler<GuiUserChangedEventArgs> eventHandler = GuiUserChanged;
                    if (eventHandler != null)
                    {
                        var e = new GuiUserChangedEventArgs(_guiUser, oldUser);
                        eventHandler(this, e);
                    }
                }
            }
        }

        /// <summary>
        /// Used only for the debug log, so that a null user appears as "No login".
        /// </summary>
        private static string GetUserName(IUser user)
        {
            return user != null ? user.Name : "No login";
        }

        /// <summary>
        /// The only place _operationState is assigned; both the OperationState setter's request and
        /// EnterBlockingDlcCommunication rely on a subscriber calling this.
        /// </summary>
        public void SetOperationState(OperationState operationState)
        {
            if (_operationState != operationState)
            {
                // The arguments are built before the assignment so they capture the old state as
                // PreviousState.
                var e = new OperationStateChangedEventArgs(operationState, _operationState);

                _operationState = operationState;

                // Fire the event afterwards to avoid possible deadlocks.
                EventHandler<OperationStateChangedEventArgs> eventHandler = OperationStateChanged;
                if (eventHandler != null)
                {
                    eventHandler(this, e);
                }
            }
        }

        /// <summary>
        /// Only raises the request and does not change OperationState; it throws unless the state
        /// is Service and the DLC device is enabled.
        /// </summary>
        public void EnterBlockingDlcCommunication()
        {
            if (OperationState != OperationState.Service)
            {
                throw new SpectraOperationFailedException("Blocking DLC communication is only allowed in Service state.");
            }

            if (_dlcDevice.Disabled)
            {
                throw new SpectraOperationFailedException("DlcDevice is disabled.");
            }

            EventHandler eventHandler = BlockingDlcCommunicationRequested;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Only raises DlcCommunicationBlockedDone; leaving the blocked state must then be done
        /// through SetOperationState.
        /// </summary>
        public void LeaveDlcCommunicationBlocked()
        {
            if (OperationState != OperationState.DlcCommunicationBlocked)
            {
                throw new InvalidOperationException("Leave DLC communication blocked is only allowed in DlcCommunicationBlocked state.");
            }

            EventHandler eventHandler = DlcCommunicationBlockedDone;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        public void StopDlcCommunication()
        {
            Log.Debug("EnterStopDlcCommunication called.");
            // A local copy is taken so that clearing the handler between the check and the call
            // cannot cause a null invocation.
            var stopDlcCommunicationHandler = _stopDlcCommunicationHandler;
            if (stopDlcCommunicationHandler != null)
            {
                // The handler receives StopDlcCommunicationCallback and decides when to call it;
                // DlcCommunicationStopped is raised only when it does.
                stopDlcCommunicationHandler(StopDlcCommunicationCallback);
            }
            else
            {
                // With no handler registered, DlcCommunicationStopped is raised at once on the
                // calling thread.
                StopDlcCommunicationCallback();
            }
        }

        public void RestartDlcInStandaloneState()
        {
            if (!OperationState.IsStandaloneState())
            {
                throw new InvalidOperationException("Current operation state is not a standalone state.");
            }

            if (_dlcDevice.Disabled)
            {
                throw new InvalidOperationException("DlcDevice is disabled.");
            }

            // The limited states also count as standalone, so they pass the first check and are
            // handled here with a warning and a return, not an exception. For example, in
            // DlcCommunicationBlocked the log reads "communication is blocked"; in
            // CompleteRestartDlcInStandaloneState it reads "restart ongoing".
            if (OperationState.IsDlcCommunicationLimited())
            {
                // OperationState is already one of PreparingDlcRestartInStandaloneState, RestartingDlcInStandaloneState,
                // BlockingDlcCommunication or DlcCommunicationBlocked, so a DLC restart is not possible.
                var reason = OperationState == OperationState.BlockingDlcCommunication || OperationState == OperationState.DlcCommunicationBlocked
                                 ? "communication is blocked"
                                 : "restart ongoing";
                Log.WarnFormat("DLC communication is currently limited ({0}).", reason);
                return;
            }

            EventHandler eventHandler = RestartDlcRequested;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void RestartTerminalOnly()
        {
            try
            {
                if (_resetService != null)
                {
                    SystemSettings.Devices.RestartTerminalOnly = true;
                    ResetDlcUnits();
                    _dlcDevice.DisableHeartbeat();
                    _resetService.Reboot();
                }
            }
            catch (Exception e)
            {
                Log.Error("Reboot: Exception has occurred.", e);
            }
        }

        /// <summary>
        /// Unlike the other event raisers here, this throws when nobody subscribed, so a missing
        /// handler shows up as an error.
        /// </summary>
        public void FirmwareUpdateComplete()
        {
            EventHandler handler = FirmwareUpdateCompleted;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            else
            {
                throw new InvalidOperationException("No handler has been registered for firmware update completed!");
            }
        }
        /// <summary>
        /// As with FirmwareUpdateComplete, a missing subscriber throws instead of being ignored.
        /// </summary>
        public void Shutdown()
        {
            EventHandler handler = ShutdownRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
            else
            {
                throw new InvalidOperationException("No handler has been registered for shutdown!");
            }
        }

        /// <summary>
        /// With the DLC device disabled, only the local user is set; block info is not loaded and
        /// BlockStateChanged is not raised.
        /// </summary>
        public void Activate()
        {
            if (_dlcDevice.Disabled)
            {
                _guiWorker.DoTask(() => { GuiUser = DefaultAuthenticatedUser.LocalUser; });
                return;
            }
            // Loads the block state first, which may add the block system message, so subscribers
            // to the BlockStateChanged raised below read the persisted state.
            CheckBlockInformation();
            _guiWorker.DoTask(() => { GuiUser = DefaultAuthenticatedUser.LocalUser; });
            var eventHandler = BlockStateChanged;
            if (eventHandler != null)
            {
                eventHandler(this, EventArgs.Empty);
            } 
        }

        public void Deactivate()
        {
        }

        private void StoreBlockInformation()
        {
            // Stored as "<state as int>;<date>" with invariant culture; when unblocked the date is
            // null, so the text ends in an empty field such as "0;" if Unblocked were 0.
            // CheckBlockInformation parses the same format.
            var blockInfo = string.Format(CultureInfo.InvariantCulture, "{0};{1}", (int?)_blockState, _blockDate);
            // The doubled braces produce literal braces, giving an entry text like
            // "{GlobalBlockStateUnblocked}".
            var action = new AuditTrailEntry(string.Format(CultureInfo.InvariantCulture, "{{GlobalBlockState{0}}}", (BlockState?)_blockState ?? BlockState.Unblocked),
                ActionType.Update, string.Empty, string.Empty);

            // The settings write and the audit entry share one TransactionScope, which is
            // completed only if both calls return without throwing.
            using (var scope = new TransactionScope())
            {
                SystemSettings.Balance.BlockInfo = blockInfo;
                _auditTrail.AddEntry(action);
                scope.Complete();
            }
        }

        private void CheckBlockInformation()
        {
            // Loads only once per instance; later calls return at once, which keeps the BlockState
            // getter cheap.
            if (_blockState.HasValue)
            {
                return;
            }

            Log.Debug("Checking block information");
            var blockInfo = SystemSettings.Balance.BlockInfo;

            if (!string.IsNullOrEmpty(blockInfo))
            {
                // Splits the "state;date" text written by StoreBlockInformation; an empty field is
                // skipped, so "3;" sets only the state. Text that is not a number or a date makes
                // Convert throw.
                var values = blockInfo.Split(';');

                if (values.Length >= 1 && !string.IsNullOrEmpty(values[0]))
                {
                    _blockState = (BlockState)Convert.ToInt32(values[0], CultureInfo.InvariantCulture);
                }

                if (values.Length >= 2 && !string.IsNullOrEmpty(values[1]))
                {
                    _blockDate = Convert.ToDateTime(values[1], CultureInfo.InvariantCulture);
                }
            }

            // Missing or empty settings mean unblocked; a blocked state without a stored date gets
            // the current time, so a blocked state always has a date.
            if (!_blockState.HasValue)
            {
                _blockState = BlockState.Unblocked;
                _blockDate = null;
            }
            else if (_blockState != BlockState.Unblocked && !_blockDate.HasValue)
            {
                _blockDate = DateTime.Now;
            }

            // UpdateBlockMessage reads the BlockState getter, which calls back into this method,
            // but _blockState is set by now, so the call returns at once without recursing.
            UpdateBlockMessage();
        }

        private void UpdateBlockMessage()
        {
            // Unblocked removes every balance block message; any other state adds one only when
            // none exists, so repeated calls never duplicate it.
            if (BlockState == BlockState.Unblocked)
            {
                // ToList copies the matches first, so removing them does not change the collection
                // while it is being enumerated.
                var messages = _systemMessageService.SystemMessages
                    .OfType<BalanceBlockSystemMessage>()
                    .ToList();

                foreach (var message in messages)
                {
                    _systemMessageService.Remove(message);
                }
            }

            else
            {
                var anyBlocked = _systemMessageService.SystemMessages
                    .OfType<BalanceBlockSystemMessage>()
                    .Any();

                if (!anyBlocked)
                {
                    _systemMessageService.Add(new BalanceBlockSystemMessage());
                }
            }
        }

        private void ResetDlcUnits()
        {
            // Only an activated first custom unit is changed, to the GrossToNet formula with step
            // "0.1"; display and info units are then both reset to the definition unit.
            var customUnit = _loadcellSettings.GetCustomUnit(CustomUnit.Unit1);
            if (customUnit.IsActivated())
            {
                _loadcellSettings.SetCustomUnit(
                    CustomUnit.Unit1,
                    customUnit.ChangeFormula(CustomUnitFormula.GrossToNet).ChangeStep("0.1"));
            }

            _loadcell.DisplayUnit = _loadcellSettings.DefinitionUnit;
            _loadcell.InfoUnit = _loadcellSettings.DefinitionUnit;
        }

        /// <summary>
        /// Raises DlcCommunicationStopped directly or when a registered StopDlcCommunicationHandler
        /// invokes it; without subscribers nothing happens.
        /// </summary>
        private void StopDlcCommunicationCallback()
        {
            Log.Debug("StopDlcCommunicationCallback called.");
            EventHandler handler = DlcCommunicationStopped;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
