/*
 * Web service flavour of AuthenticationToken. Static factories hide the base ones with `new` and
 * build tokens from a fresh hyphenated GUID, from a masked undashed GUID, or from a
 * caller-supplied code. Validate compares a reply against the base class's ReplyCode, and GetKey
 * supplies the key field to the base class.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Service;

namespace PRIRONOR.DaVinci.BusinessLogic.WebService.MCLink
{
    internal class WebServiceAuthenticationToken : AuthenticationToken
    {
        private readonly byte[] _key = new Guid("00000000-0000-0000-0000-000000000000").ToByteArray();

        private WebServiceAuthenticationToken(string requestCode) : base(requestCode)
        {
        }

        public static new WebServiceAuthenticationToken CreateAuthenticationToken()
        {
            return new WebServiceAuthenticationToken(Guid.NewGuid().ToString("D"));
        }

        public static new WebServiceAuthenticationToken CreateAuthenticationToken(string requestCode)
        {
            return new WebServiceAuthenticationToken(requestCode);
        }

        public static new WebServiceAuthenticationToken CreateShortAuthenticationToken()
        {
            // Only this factory applies MaskCode with RequestMask; the 32 hex digits of an "N"
            // format GUID are its input.
            return new WebServiceAuthenticationToken(MaskCode(Guid.NewGuid().ToString("N"), RequestMask));
        }

        /// <summary>
        /// No masking is applied to a supplied code, so this behaves the same as
        /// CreateAuthenticationToken(string).
        /// </summary>
        public static new WebServiceAuthenticationToken CreateShortAuthenticationToken(string requestCode)
        {
            return new WebServiceAuthenticationToken(requestCode);
        }

        /// <summary>
        /// Uses ordinal string equality, so case and whitespace must match exactly; a null reply
        /// matches only a null ReplyCode.
        /// </summary>
        public bool Validate(string replyCode)
        {
            return replyCode == ReplyCode;
        }

        protected override byte[] GetKey()
        {
            return _key;
        }
    }
}
