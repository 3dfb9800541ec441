/*
 * Holds a request code and its matching reply code. Both are set only in the constructor, exposed
 * through get-only properties, and not checked for null.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class RequestReplyCode
    {
        private string _requestCode;

        private string _replyCode;

        public RequestReplyCode(string requestCode, string replyCode)
        {
            _requestCode = requestCode;
            _replyCode = replyCode;
        }

        public string RequestCode
        {
            get
            {
                return _requestCode;
            }
        }

        public string ReplyCode
        {
            get
            {
                return _replyCode;
            }
        }
    }
}
