/*
 * Per-session store of request and reply codes for MCLink authentication; each session's
 * authentication can be checked, and Clear is also offered.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    public interface IAuthenticationManager
    {
        void AddRequestCode(string sessionId, string requestCode);
        bool ContainsRequestCode(string sessionId);
        bool TryGetRequestCode(string sessionId, out string requestCode);
        bool AddReplyCode(string sessionId, string replyCode);
        bool IsAuthenticationValid(string sessionId);
        void Clear();
    }
}
