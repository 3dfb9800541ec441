/*
 * Implements the "XM1070" SICS connect command as a two-step handshake. A request with no argument
 * creates a fresh authentication token and answers "A" plus the token's quoted request code. A
 * request with a single argument is checked against the token from the previous request. If it
 * matches, connected mode is started, and the outcome is reported through
 * OnModeChangeApprovalResult or the IsLarsConnectedChanged handler. Replies that must wait for a
 * mode change are parked in _responseSender and _nextResponseArgument, and SendResponse takes and
 * clears them, so each Execute call answers at most once.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.Spectra.MtSics.Core;
using PRIRONOR.Spectra.MtSics.Server;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.CommandActions
{
    /// <summary>
    /// Connect to LARS PRIRONOR SICS command
    /// </summary>
    public class XM1070Action : ISicsCommandAction, IDisposable
    {
        /// <summary>
        /// Built once from the command name and returned by Descriptor, so every response reuses
        /// its CommandName.
        /// </summary>
        [SuppressMessage( "Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "SicsCommandDescriptor is immutable" )]
        public static readonly SicsCommandDescriptor XM1070Descriptor = SicsCommandDescriptor.FromPellaLixPCommand( "XM1070" );

        /// <summary>
        /// Token from the most recent no-argument request, which the next single-argument request
        /// validates against; Execute clears it on every call.
        /// </summary>
        private DaVinciAuthenticationToken _authenticationToken;

        private readonly ILarsConnectedSwitch _larsConnectionStateSwitch;

        /// <summary>
        /// Callback for the pending reply; null once a reply has been sent or the action is
        /// disposed.
        /// </summary>
        private CommandSender _responseSender;
        /// <summary>
        /// Reply argument parked until the connected-state change event fires; empty or null means
        /// nothing is pending.
        /// </summary>
        private string _nextResponseArgument;

        private bool _disposed;

        /// <summary>
        /// Guards the swap of the pending sender and argument between Execute, SendResponse and the
        /// event handler.
        /// </summary>
        private readonly object _lock = new object();

        /// <summary>
        /// Default Constructor
        /// </summary>
        public XM1070Action( ILarsConnectedSwitch larsConnectionStateSwitch )
        {
            _larsConnectionStateSwitch = larsConnectionStateSwitch;
            // Subscribing here lets deferred replies go out when the connected state changes;
            // Dispose removes the subscription.
            _larsConnectionStateSwitch.IsLarsConnectedChanged += LarsConnectionStateSwitchOnIsLarsConnectedChanged;
        }

        #region ISicsCommandAction Members

        /// <inheritdoc/>
        public SicsCommandDescriptor Descriptor
        {
            get { return XM1070Descriptor; }
        }

        /// <inheritdoc/>
        public void Execute( SicsCommand command, CommandSender responseSender )
        {
            // Replaces any earlier pending sender, so an unanswered earlier request will no longer
            // receive a reply.
            lock ( _lock )
            {
                _responseSender = responseSender;
                _nextResponseArgument = null;
            }

            // The old token is kept for a single validation and then discarded, so each request
            // code can be tried only once. Clearing the field also matters because the change
            // handler sends a token whenever one is set.
            DaVinciAuthenticationToken previousAuthenticationToken = _authenticationToken;
            _authenticationToken = null;

            var argList = command.ParseArgumentList();
            // The connection request has to be send with either no argument (normal connection) or a single argument (ex. base64 encoded authentication code)
            if ( argList.Count == 0 )
            {
                _authenticationToken = DaVinciAuthenticationToken.CreateAuthenticationToken();

                // If already connected, the token reply waits for the mode to stop; the change
                // handler then sees _authenticationToken set and sends it.
                if ( _larsConnectionStateSwitch.IsLarsConnected )
                {
                    _larsConnectionStateSwitch.StopLarsConnectedMode();
                    // Prepared respond will be send after acknowledge command is received.
                }
                else
                {
                    SendAuthenticationToken();
                }
            }
            else if ( argList.Count == 1 )
            {
                var arg = argList[0];
                // Example: a no-argument call issues token T, and the next call with T's valid
                // code stores "A" and requests connected mode.
                if ( previousAuthenticationToken != null && previousAuthenticationToken.Validate( arg ) )
                {
                    // Stored before the mode change so the change handler can send "A" once the
                    // state flips; an approved result itself sends nothing.
                    _nextResponseArgument = "A";
                    _larsConnectionStateSwitch.StartLarsConnectedMode( OnModeChangeApprovalResult );
                    // Mode change will be initiated. The response will be send after mode change is finished.
                }
                else
                {
                    // A failed validation still leaves connected mode if it is active, and the
                    // reply is deferred until that completes.
                    _nextResponseArgument = GetNextResponseArgument( arg, previousAuthenticationToken );
                    if ( _larsConnectionStateSwitch.IsLarsConnected )
                    {
                        _larsConnectionStateSwitch.StopLarsConnectedMode();
                        // Prepared respond will be send after acknowledge command is received.
                    }
                    else
                    {
                        SendResponse( command.CommandName, _nextResponseArgument );
                    }
                }
            }
            else
            {
                // More than one argument is rejected immediately with "L".
                SendResponse( Descriptor.CommandName, "L" );
            }
        }

        /// <summary>
        /// Maps an argument that did not validate: "0" gives "A"; otherwise "L" when a previous
        /// token existed but did not match, or "I" when there was none.
        /// </summary>
        private static string GetNextResponseArgument( string arg, DaVinciAuthenticationToken authenticationToken )
        {
            if ( arg == "0" )
            {
                return "A";
            }
            else
            {
                if ( authenticationToken != null )
                {
                    return "L";
                }
                else
                {
                    return "I";
                }
            }
        }

        /// <summary>
        /// Takes the sender and clears both pending fields under the lock, then invokes the sender
        /// outside it. A second call finds a null sender and returns without sending.
        /// </summary>
        private void SendResponse( string commandName, string commandArguments )
        {
            CommandSender sender;

            lock ( _lock )
            {
                sender = _responseSender;
                _responseSender = null;
                _nextResponseArgument = null;
            }

            if ( sender == null )
            {
                return;
            }

            sender( commandName, commandArguments );
        }

        private void SendAuthenticationToken()
        {
            var commandBuilder = new SicsCommandBuilder();
            commandBuilder.AddArgument( "A" );
            // The request code is quoted so it stays one argument whatever characters it holds.
            commandBuilder.AddQuotedArgument( _authenticationToken.RequestCode );

            SendResponse( Descriptor.CommandName, commandBuilder.BuildArguments() );
        }

        /// <summary>
        /// Only non-approved results reply here. The approved case relies on the
        /// IsLarsConnectedChanged handler to send the stored "A".
        /// </summary>
        private void OnModeChangeApprovalResult( ModeChangeApprovalResult modeChangeApprovalResult )
        {
            switch ( modeChangeApprovalResult )
            {
                case ModeChangeApprovalResult.Approved:
                    break;
                case ModeChangeApprovalResult.StandbyActive:
                    SendErrorResponse( 0, "Please deactivate the standby mode." );
                    break;
                case ModeChangeApprovalResult.LegalForTradeRestriction:
                    SendErrorResponse( 2, "Please press the hardware service button." );
                    break;
                case ModeChangeApprovalResult.LoginWithExecuteServicePermissionRequired:
                    SendErrorResponse( 1, "Please log in as an authorized user on the balance." );
                    break;
                case ModeChangeApprovalResult.ModeChangeIsPending:
                    SendErrorResponse( 2, "Please wait till the current operation is terminated." );
                    break;
                case ModeChangeApprovalResult.OperationIsRunning:
                    SendErrorResponse( 2, "Please cancel the ongoing operations on the balance." );
                    break;
                case ModeChangeApprovalResult.OperationStateNotStandaloneState:
                    SendErrorResponse( 2, "Connection not allowed in the current balance state." );
                    break;
                case ModeChangeApprovalResult.UiNotReady:
                    SendErrorResponse( 2, "Please close all dialogs on the balance." );
                    break;
                case ModeChangeApprovalResult.BalanceResetRequested:
                    SendErrorResponse( 0, "Balance reset requested." );
                    break;
                default:
                    // Any result not listed above gets the bare "I" reply.
                    SendResponse( Descriptor.CommandName, "I" );
                    break;
            }
        }

        /// <summary>
        /// The token reply takes precedence over a parked argument. After a failed or approved
        /// single-argument request the token is null, so the parked argument is sent instead.
        /// </summary>
        private void LarsConnectionStateSwitchOnIsLarsConnectedChanged( object sender, IsLarsConnectedChangedEventArgs isLarsConnectedChangedEventArgs )
        {
            if ( _authenticationToken != null )
            {
                SendAuthenticationToken();
            }
            else if ( !String.IsNullOrEmpty( _nextResponseArgument ) )
            {
                SendResponse( Descriptor.CommandName, _nextResponseArgument );
            }
        }

        private void SendErrorResponse( int errorCode, string errorMessage )
        {
            var commandBuilder = new SicsCommandBuilder();
            // Example: SendErrorResponse(2, "Please close all dialogs on the balance.") yields
            // arguments E, 2 and the quoted message. The invariant culture keeps the code as plain
            // digits.
            commandBuilder.AddArgument( "E" ).AddArgument( errorCode.ToString( CultureInfo.InvariantCulture ) ).AddQuotedArgument( errorMessage );
            SendResponse( Descriptor.CommandName, commandBuilder.BuildArguments() );
        }

        #endregion

        #region IDisposable Members

        /// <inheritdoc/>
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
        }

        /// <summary>
        /// Overloads <code>Dispose()</code> to specify additionally disposing of the underlying system resources of this <see cref="XM1070Action" />.
        /// </summary>
        /// <param name="disposing"> Indicates whether the method call comes from a Dispose method (its value is true) or from a finalizer (its value is false). </param>
        protected virtual void Dispose( bool disposing )
        {
            if ( !_disposed )
            {
                if ( disposing )
                {
                    // The flag is set only on the disposing path, and repeat calls do nothing.
                    _disposed = true;
                    _larsConnectionStateSwitch.IsLarsConnectedChanged -= LarsConnectionStateSwitchOnIsLarsConnectedChanged;
                    // Dropping the sender means a reply still pending is never sent after
                    // disposal.
                    _responseSender = null;
                }
            }
        }

        #endregion
    }
}
