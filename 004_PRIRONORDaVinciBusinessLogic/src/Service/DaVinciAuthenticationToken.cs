using System;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// The challenge of the service tool connection (XM1070). The service key is not part of this repository: this
    /// token has none, so no reply validates and an authenticated connection is refused.
    /// </summary>
    public class DaVinciAuthenticationToken : AuthenticationToken
    {
        private DaVinciAuthenticationToken(string requestCode)
            : base(requestCode)
        {
        }

        public static DaVinciAuthenticationToken CreateAuthenticationToken()
        {
            return new DaVinciAuthenticationToken(Guid.NewGuid().ToString("D"));
        }

        public bool Validate(string replyCode)
        {
            var expected = ReplyCode;
            return expected != null && replyCode == expected;
        }

        protected override byte[] GetKey()
        {
            return null;
        }
    }
}
