using System;
using System.Net;
using System.Threading;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    public class WebServiceTests
    {
        /// <summary>
        /// MainApplication.exe's web service answers a request whose value it cannot read (a unit that does not exist) with
        /// its client fault, and serves the next request.
        /// </summary>
        [Fact]
        public void ARequestWithAValueThatCannotBeReadGetsTheClientFaultAndTheNextRequestIsServed()
        {
            var port = StartTests.FreePort();
            using (var terminal = StartTests.Start(StartTests.MakeTerminalRoot(), "/s:WebServiceMode=1 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=secret12"))
            using (var web = new WebClient())
            {
                terminal.BeginOutputReadLine();
                terminal.BeginErrorReadLine();
                Func<string, string, string> post = (request, content) =>
                {
                    web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
                    return web.UploadString("http://127.0.0.1:" + port + "/WebService", "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" +
                        request + " xmlns=\"http://PRIRONOR/Laboratory/Balance/XprXsr/V03\">" + content + "</" + request + "></s:Body></s:Envelope>");
                };
                string fault = null;
                for (var until = DateTime.UtcNow.AddSeconds(120); fault == null; Thread.Sleep(1000))
                {
                    try
                    {
                        fault = post("SetPretareValueRequest", "<Value>1.5</Value><Unit>Furlong</Unit>");
                    }
                    catch (WebException e) when (e.Status == WebExceptionStatus.ConnectFailure && DateTime.UtcNow < until)
                    {
                    }
                }

                Assert.Contains("<faultcode>s:Client</faultcode><faultstring>FaultException; ERROR while decoding request 'SetPretareValueRequest'", fault);
                Assert.Contains("<Outcome>Success</Outcome>", post("OpenSessionRequest", string.Empty));
                terminal.StandardInput.WriteLine("quit");
                Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
            }
        }
    }
}
