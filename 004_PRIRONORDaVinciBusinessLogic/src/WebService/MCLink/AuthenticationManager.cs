/*
 * Keeps, per session id, the request code handed out for authentication and the reply code that
 * later answers it, and reports whether a session is authenticated. An entry starts with a request
 * code and an empty reply code, then gets its reply code added once validated elsewhere. A session
 * counts as authenticated only while that reply code is non-empty. Each validity check also prunes
 * entries whose sessions the session facade no longer reports as valid. Methods call one another
 * while holding the lock, which works because C# locks are re-entrant on the same thread.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.WebService.CommandExecution;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class AuthenticationManager : IAuthenticationManager
    {
        private readonly ISessionFacade _sessionFacade;
        /// <summary>
        /// Values are replaced whole rather than changed in place; each update builds a new
        /// RequestReplyCode.
        /// </summary>
        private readonly IDictionary<string, RequestReplyCode> _sessionIdToRequestReplyCodeMapper;
        /// <summary>
        /// All reads and writes of the mapper, including the cleanup, lock on this object.
        /// </summary>
        private volatile object _synchObject = new object();

        public AuthenticationManager(ISessionFacade sessionFacade)
        {
            _sessionFacade = ParameterHelper.ThrowIfNull(sessionFacade, "sessionFacade");
            _sessionIdToRequestReplyCodeMapper = new Dictionary<string, RequestReplyCode>();
        }

        public void AddRequestCode(string sessionId, string requestCode)
        {
            lock (_synchObject)
            {
                // Overwrites any existing entry, so storing a new request code resets a previously
                // authenticated session to unauthenticated.
                _sessionIdToRequestReplyCodeMapper[sessionId] = new RequestReplyCode(requestCode, string.Empty);
            }
        }

        public bool ContainsRequestCode(string sessionId)
        {
            lock (_synchObject)
            {
                return _sessionIdToRequestReplyCodeMapper.ContainsKey(sessionId);
            }
        }

        public bool TryGetRequestCode(string sessionId, out string requestCode)
        {
            lock (_synchObject)
            {
                if (!ContainsRequestCode(sessionId))
                {
                    requestCode = null;
                    return false;
                }

                requestCode = _sessionIdToRequestReplyCodeMapper[sessionId].RequestCode;
                return true;
            }
        }

        public bool AddReplyCode(string sessionId, string replyCode)
        {
            lock (_synchObject)
            {
                string requestCode;
                // A reply code is stored only for sessions that already hold a request code;
                // otherwise false is returned and nothing is added.
                if (!TryGetRequestCode(sessionId, out requestCode))
                {
                    return false;
                }
                _sessionIdToRequestReplyCodeMapper[sessionId] = new RequestReplyCode(requestCode, replyCode);
                return true;
            }
        }

        public bool IsAuthenticationValid(string sessionId)
        {
            bool authenticationDetailsAreInThereAndLocallyValid;
            lock (_synchObject)
            {
                // This check runs before pruning, so the answer reflects the entry as it stood at
                // the moment of checking.
                authenticationDetailsAreInThereAndLocallyValid = ContainsRequestCode(sessionId) &&
                       !string.IsNullOrEmpty(_sessionIdToRequestReplyCodeMapper[sessionId].ReplyCode);
            }

            RemoveInvalidSessionIdsFromSessionIdToRequestReplyCodeMapper();

            return authenticationDetailsAreInThereAndLocallyValid;
        }

        public void Clear()
        {
            lock (_synchObject)
            {
                _sessionIdToRequestReplyCodeMapper.Clear();
            }
        }

        private void RemoveInvalidSessionIdsFromSessionIdToRequestReplyCodeMapper()
        {
            lock (_synchObject)
            {
                // ToArray copies the stale pairs first, because removing from a dictionary while
                // enumerating it would throw.
                var sessionIdToRequestReplyPairs = _sessionIdToRequestReplyCodeMapper.Where(sessionIdToRequestReplyPair => !_sessionFacade.IsSessionValid(sessionIdToRequestReplyPair.Key)).ToArray();
                foreach(var sessionIdToRequestReplyCodePair in sessionIdToRequestReplyPairs)
                {
                    if(_sessionIdToRequestReplyCodeMapper.ContainsKey(sessionIdToRequestReplyCodePair.Key))
                    {
                        // Removing by key-value pair deletes the entry only when both the key and
                        // the value still match.
                        _sessionIdToRequestReplyCodeMapper.Remove(sessionIdToRequestReplyCodePair);
                    }
                }
            }
        }
    }
}
