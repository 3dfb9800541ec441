using System;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class MCLinkTests
    {
        /// <summary>
        /// MainApplication.exe's web service in MCLink mode (2) answers its MCLink requests: the internal weights are refused
        /// until the session is authenticated, the authentication information gives a request code, a wrong reply code is
        /// refused and the right one (HMAC-SHA256 of the request code with the token's key, the zero Guid's bytes, in
        /// Base64) authenticates, after which the internal weights are lowered and raised on the mocks.
        /// </summary>
        [Fact]
        public void TheMCLinkRequestsAreAnsweredInMCLinkMode()
        {
            var port = StartTests.FreePort();
            using (var terminal = StartTests.Start(StartTests.MakeTerminalRoot(), "/s:IsLicenseAgreed=true /s:WebServiceMode=2 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=secret12"))
            using (var web = new WebClient())
            {
                terminal.BeginOutputReadLine();
                terminal.BeginErrorReadLine();
                var url = "http://127.0.0.1:" + port + "/WebService";
                var ns = DosingJobListTests.Ns;
                var session = DosingJobListTests.OpenSession(web, url, terminal);
                Func<string, object, XElement> call = (request, content) => DosingJobListTests.Call(web, url, request, session, content);
                Func<string, XElement> weights = action => call("ControlInternalWeightsRequest", new XElement(ns + "InternalWeightsAction", action));

                Assert.Equal("Mc link permission not provided.", weights("Lower").Element(ns + "ErrorMessage").Value);
                var information = call("RequestAuthenticationInformationRequest", null);
                Assert.Equal("Success", information.Element(ns + "Outcome").Value);
                var requestCode = information.Element(ns + "RequestCode").Value;
                Assert.Equal("Error", call("AuthenticateRequest", new XElement(ns + "ReplyCode", "wrong")).Element(ns + "Outcome").Value);
                using (var hmac = new HMACSHA256(new byte[16]))
                {
                    var replyCode = Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(requestCode)));
                    Assert.Equal("Success", call("AuthenticateRequest", new XElement(ns + "ReplyCode", replyCode)).Element(ns + "Outcome").Value);
                }

                Assert.Equal("Success", weights("Lower").Element(ns + "Outcome").Value);
                Assert.Equal("Success", weights("Raise").Element(ns + "Outcome").Value);
                terminal.StandardInput.WriteLine("quit");
                Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
            }
        }
    }
}
