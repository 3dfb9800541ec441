using System;
using System.Net;
using System.Threading;
using System.Xml.Linq;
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
                var url = "http://127.0.0.1:" + port + "/WebService";
                var ns = DosingJobListTests.Ns;
                string fault = null;
                for (var until = DateTime.UtcNow.AddSeconds(120); fault == null; Thread.Sleep(1000))
                {
                    try
                    {
                        fault = DosingJobListTests.Post(web, url, new XElement(ns + "SetPretareValueRequest", new XElement(ns + "Value", 1.5), new XElement(ns + "Unit", "Furlong")));
                    }
                    catch (WebException e) when (e.Status == WebExceptionStatus.ConnectFailure && DateTime.UtcNow < until)
                    {
                    }
                }

                Assert.Contains("<faultcode>s:Client</faultcode><faultstring>FaultException; ERROR while decoding request 'SetPretareValueRequest'", fault);
                Assert.Contains("<Outcome>Success</Outcome>", DosingJobListTests.Post(web, url, new XElement(ns + "OpenSessionRequest")));
                terminal.StandardInput.WriteLine("quit");
                Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
            }
        }
    }
}
