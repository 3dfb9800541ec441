using System;
using System.Security.Cryptography;
using System.Text;

namespace PRIRONOR.DaVinci.BusinessLogic.Service
{
    /// <summary>
    /// A challenge for a client that wants to connect: the request code is sent to the client, which answers with the
    /// reply code derived from it with the key that the concrete token names (HMAC-SHA256 of the request code, in
    /// Base64). A token without a key has no reply code, so no answer matches it.
    /// </summary>
    public abstract class AuthenticationToken
    {
        /// <summary>
        /// The layout of a short request code: each 'X' takes the next character of the code.
        /// </summary>
        protected const string RequestMask = "XXXX-XXXX";

        protected AuthenticationToken(string requestCode)
        {
            RequestCode = requestCode;
        }

        /// <summary>
        /// Gets the code sent to the client.
        /// </summary>
        public string RequestCode { get; private set; }

        /// <summary>
        /// Gets the answer expected from the client, or null when the token has no key.
        /// </summary>
        public string ReplyCode
        {
            get
            {
                var key = GetKey();
                if (key == null || RequestCode == null)
                {
                    return null;
                }

                using (var hmac = new HMACSHA256(key))
                {
                    return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(RequestCode)));
                }
            }
        }

        /// <summary>
        /// Lays the characters of the code into the 'X' places of the mask; other characters of the mask are kept.
        /// </summary>
        protected static string MaskCode(string code, string mask)
        {
            var result = new StringBuilder(mask.Length);
            int index = 0;
            foreach (char c in mask)
            {
                if (c == 'X' && index < code.Length)
                {
                    result.Append(code[index++]);
                }
                else
                {
                    result.Append(c);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Gets the key the reply code is derived with, or null when there is none.
        /// </summary>
        protected abstract byte[] GetKey();
    }
}
