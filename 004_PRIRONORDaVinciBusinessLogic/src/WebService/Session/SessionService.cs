/*
 * Implements the web service session commands: open, close and cancel. Each command first asks the
 * command restrictor whether it may run and returns the restrictor's error response if not.
 * Otherwise it delegates to the session facade and wraps the result in a response with an outcome.
 * When web service encryption is enabled, the new session id is encrypted with the decrypted
 * client password and a fresh salt, and the salt goes back to the client with it. Every returned
 * response is preceded by logging the request type and then the response type.
 */
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Log;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.WebService.Validation;
using PRIRONOR.DaVinci.WebServiceContracts.Responses;
using PRIRONOR.DaVinci.WebServiceContracts.Session;
using PRIRONOR.Spectra.BaseFramework;
using System;
using System.Globalization;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.Session
{
    internal class SessionService : ISessionService
    {
        private static readonly IHighFrequencyLogger HighFrequencyLogger = LogHelper.CreateHighFrequencyLogger<SessionService>();

        private readonly ISessionFacade _sessionFacade;
        private readonly ISessionEncryptionService _sessionEncryptionService;
        private readonly ICommandRestrictor _commandRestrictor;
        private readonly ICommunicationSettings _communicationSettings;

        /// <summary>
        /// Every dependency is checked for null here, so the methods below never need to check
        /// them.
        /// </summary>
        public SessionService(ISessionFacade sessionFacade, ISessionEncryptionService sessionEncryptionService, ICommandRestrictor commandRestrictor, ICommunicationSettings communicationSettings)
        {
            _sessionFacade = sessionFacade.ThrowIfNull("sessionFacade");
            _sessionEncryptionService = sessionEncryptionService.ThrowIfNull("sessionEncryptionService");
            _commandRestrictor = commandRestrictor.ThrowIfNull("commandRestrictor");
            _communicationSettings = communicationSettings.ThrowIfNull("communicationSettings");
        }

        public OpenSessionResponse OpenSession(OpenSessionRequest openSessionRequest)
        {
            HighFrequencyLogger.Log(typeof(OpenSessionRequest));

            // A non-null result means the request is rejected; nothing is opened and that response
            // is returned as is.
            OpenSessionResponse errorResponse = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<OpenSessionResponse>(openSessionRequest);
            if (errorResponse != null)
            {
                HighFrequencyLogger.Log(typeof(OpenSessionResponse));
                return errorResponse;
            }

            // The session is created before encryption, so it exists even if encryption later
            // fails.
            string sessionId = _sessionFacade.OpenSession();

            if (_communicationSettings.WebServiceEncryptionEnabled)
            {
                string password = _sessionEncryptionService.DecryptWebServicePassword();
                // Each session gets its own salt, so the same password yields a different key per
                // session. The salt is returned in Base64 so the client can derive the same key.
                byte[] salt = SessionEncryptionService.CreateRandomSalt();
                string encryptedSessionId = _sessionEncryptionService.EncryptAndEncodeToBase64(sessionId, password, salt);

                HighFrequencyLogger.Log(typeof(OpenSessionResponse));
                return new OpenSessionResponse { SessionId = encryptedSessionId, Salt = Convert.ToBase64String(salt), Outcome = Outcome.Success };
            }
            else
            {
                HighFrequencyLogger.Log(typeof(OpenSessionResponse));
                // Without encryption, the raw session id is returned and Salt is left unset.
                return new OpenSessionResponse { SessionId = sessionId, Outcome = Outcome.Success };
            }
        }

        public CloseSessionResponse CloseSession(CloseSessionRequest closeSessionRequest)
        {
            HighFrequencyLogger.Log(typeof(CloseSessionRequest));

            CloseSessionResponse errorResponse = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<CloseSessionResponse>(closeSessionRequest);
            if (errorResponse != null)
            {
                HighFrequencyLogger.Log(typeof(CloseSessionResponse));
                return errorResponse;
            }

            // Closes whatever session id the request names. The response reports success whenever
            // the facade call returns without throwing.
            _sessionFacade.CloseSession(closeSessionRequest.SessionId);

            CloseSessionResponse closeSessionResponse = new CloseSessionResponse { Outcome = Outcome.Success };

            HighFrequencyLogger.Log(typeof(CloseSessionResponse));
            return closeSessionResponse;
        }

        public CancelResponse Cancel(CancelRequest cancelRequest)
        {
            HighFrequencyLogger.Log(typeof(CancelRequest));

            CancelResponse errorResponse = _commandRestrictor.GetErrorResponseIfNotAllowedToExecute<CancelResponse>(cancelRequest);
            if (errorResponse != null)
            {
                HighFrequencyLogger.Log(typeof(CancelResponse));
                return errorResponse;
            }

            CancelResponse cancelResponse;

            switch (cancelRequest.CancelType)
            {
                case CancelType.All:
                    cancelResponse = CancelAll(cancelRequest.SessionId);
                    break;
                case CancelType.CurrentSynchronous:
                    cancelResponse = CancelCurrentSync(cancelRequest.SessionId);
                    break;
                case CancelType.Asynchronous:
                    // Only asynchronous cancels need a command id. When it is missing,
                    // ValidateMandatoryValue returns a message and the facade is not called; a
                    // null result means the value is present, so reading .Value below is valid.
                    string validationMessage = WebServiceValidation.ValidateMandatoryValue("CommandId", cancelRequest.CommandId);
                    if (validationMessage == null)
                    {
                        cancelResponse = CancelAsync(cancelRequest.SessionId, cancelRequest.CommandId.Value);
                    }
                    else
                    {
                        cancelResponse = new CancelResponse { Outcome = Outcome.Error, ErrorMessage = validationMessage };
                    }

                    break;
                // An unknown cancel type throws instead of returning an error response, so no
                // response type is logged for it.
                default:
                    string message = String.Format(CultureInfo.InvariantCulture, "Cancel type {0} is not supported.", cancelRequest.CancelType);
                    throw new ArgumentOutOfRangeException(message);
            }

            HighFrequencyLogger.Log(typeof(CancelResponse));
            return cancelResponse;
        }

        /// <summary>
        /// The facade's CancelAll returns no result, so this always reports success, and the error
        /// message passed is null.
        /// </summary>
        private CancelResponse CancelAll(string sessionId)
        {
            _sessionFacade.CancelAll(sessionId);

            CancelResponse cancelResponse = CreateCancelResponse(true, null);

            return cancelResponse;
        }

        /// <summary>
        /// A false result from the facade becomes an error response carrying the localized "cancel
        /// has failed" message.
        /// </summary>
        private CancelResponse CancelCurrentSync(string sessionId)
        {
            bool isCancelAllSuccessful = _sessionFacade.CancelCurrentSync(sessionId);

            CancelResponse cancelResponse = CreateCancelResponse(isCancelAllSuccessful, WebServiceValidationResources.CancelOfCommandHasFailed);

            return cancelResponse;
        }

        private CancelResponse CancelAsync(string sessionId, int commandId)
        {
            bool isCancelAllSuccessful = _sessionFacade.CancelAsync(sessionId, commandId);

            CancelResponse cancelResponse = CreateCancelResponse(isCancelAllSuccessful, WebServiceValidationResources.CancelOfCommandHasFailed);

            return cancelResponse;
        }

        /// <summary>
        /// Shared by all three cancel paths. On success the error message is dropped; otherwise
        /// Outcome is Error and ErrorMessage is the given text, which may be null.
        /// </summary>
        private static CancelResponse CreateCancelResponse(bool isCancelAllSuccessful, string message)
        {
            CancelResponse cancelResponse;
            if (isCancelAllSuccessful)
            {
                cancelResponse = new CancelResponse { Outcome = Outcome.Success };
            }
            else
            {
                cancelResponse = new CancelResponse { Outcome = Outcome.Error, ErrorMessage = message };
            }

            return cancelResponse;
        }
    }
}
