using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Xunit;

namespace PRIRONOR.DaVinci.MainApplication.Tests
{
    /// <summary>
    /// MainApplication.exe on the mocks of an XPR205 with a powder dosing head in the dosing module
    /// (/m:DosingHeadTagFile=...): a dosing job list that a web-service client starts on a task of an automated-dosing
    /// method weighs nothing and asks to remove the head; the manual operations offer the head's data and adjust a
    /// plugged sample changer.
    /// </summary>
    public sealed class DosingJobListTests : IDisposable
    {
        private const string Password = "secret12";
        internal static readonly XNamespace Ns = "http://PRIRONOR/Laboratory/Balance/XprXsr/V03";
        private readonly string _root = Path.Combine(Path.GetTempPath(), "terminal-" + Guid.NewGuid().ToString("N"));
        private readonly WebClient _web = new WebClient();
        private string _url;

        /// <summary>
        /// A dosing head carries production data with the maker's password for its tag; the project makes no such
        /// password, so the job list starts, the vial is placed, and the terminal asks to remove the head as corrupt
        /// before anything is dosed: the job runs up to that check.
        /// </summary>
        [Fact]
        public void ADosingJobListOnAHeadWithoutTheMakersPasswordAsksToRemoveTheHead()
        {
            MakeTerminalRoot();
            string output;
            StartTests.Run(_root, "/s:IsLicenseAgreed=true", new[] { "quit" }, out output);
            AddAutomatedDosingMethod("Dosing A");
            var port = StartTests.FreePort();
            _url = "http://127.0.0.1:" + port + "/WebService";
            using (var terminal = StartTests.Start(_root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\" /m:DosingHeadTagFile=" +
                                                   Path.Combine(_root, "Hitag_head.txt") + " /s:WebServiceMode=1 /s:WebServicePort=" + port + " /s:WebServiceSessionClientPassword=" + Password))
            {
                terminal.BeginOutputReadLine();
                terminal.BeginErrorReadLine();
                var session = OpenSession(_web, _url, terminal);
                while (Call(_web, _url, "ReadDosingHeadRequest", session).Element(Ns + "Outcome").Value != "Success")
                {
                    System.Threading.Thread.Sleep(1000);
                }

                Assert.Equal("Success", Call(_web, _url, "StartTaskRequest", session, new XElement(Ns + "MethodName", "Dosing A")).Element(Ns + "Outcome").Value);
                var started = Call(_web, _url, "StartExecuteDosingJobListAsyncRequest", session, new XElement(Ns + "DosingJobList", Job("V1", 0.5m, 0.01m), Job("V2", 1.2m, 0.02m)));
                Assert.Equal("Success", started.Element(Ns + "Outcome").Value);

                XElement removeHead = null;
                for (var until = DateTime.UtcNow.AddSeconds(60); removeHead == null && DateTime.UtcNow < until;)
                {
                    foreach (var notification in Call(_web, _url, "GetNotificationsRequest", session, new XElement(Ns + "LongPollingTimeout", 10000)).Element(Ns + "Notifications").Elements())
                    {
                        var action = notification.Element(Ns + "DosingJobActionType");
                        Assert.Null(notification.Descendants(Ns + "NetWeight").FirstOrDefault());
                        if (action != null && action.Value == "RemoveDosingHead")
                        {
                            removeHead = notification;
                        }
                        else if (action != null)
                        {
                            Call(_web, _url, "ConfirmDosingJobActionRequest", session, new XElement(Ns + "ExecutedDosingJobAction", action.Value), notification.Element(Ns + "ActionItem"));
                        }
                    }
                }

                Assert.NotNull(removeHead);
                Assert.Equal("CorruptDosingHeadData", removeHead.Descendants(Ns + "DosingHeadError").Last().Value);
                terminal.StandardInput.WriteLine("quit");
                Assert.True(terminal.WaitForExit(60000), "The terminal application did not end.");
            }
        }

        /// <summary>
        /// The head the business logic reports on the dosing module is the one the dosing-head dialogs show: the top fly-in's
        /// manual operations offer its data (and no sample changer adjustment, as none is there) and the head data view shows its substance.
        /// </summary>
        [Fact]
        public void TheManualOperationsOfferTheDataOfTheHeadOnTheDosingModule()
        {
            MakeTerminalRoot();
            string output;
            var screen = StartTests.Run(_root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (Q3)\" /m:DosingHeadTagFile=" + Path.Combine(_root, "Hitag_head.txt"),
                                        new[] { "wait 35", "key TopFlyIn", "show ManualOperationsListViewModel IsViewDosingHeadDataAvailable",
                                                "show ManualOperationsListViewModel IsAdjustSampleChangerAvailable",
                                                "press ManualOperationsListViewModel.ViewDosingHeadDataCommand", "wait 3", "show SubstanceName", "quit" }, out output);

            Assert.Contains("[show] ManualOperationsListViewModel IsViewDosingHeadDataAvailable: true", screen);
            Assert.Contains("[show] ManualOperationsListViewModel IsAdjustSampleChangerAvailable: false", screen);
            Assert.Contains("[show] SubstanceName: Sucrose", screen);
        }

        /// <summary>
        /// On the mocks of an XPR205 (QS3), a USB sample changer (0EB8:210C) that the OS stand-in reports plugged at the start
        /// (TERMINAL_USB_DEVICES and its node file in the terminal root) is offered as a new USB peripheral (its wizard is run
        /// through) and the sample changer service uses it: the adjustment of the manual operations starts and asks for a vial
        /// at position one.
        /// </summary>
        [Fact]
        public void APluggedSampleChangerIsAdjustedFromTheManualOperations()
        {
            MakeTerminalRoot();
            AddSampleChanger(_root);

            string output;
            var screen = StartTests.Run(_root, "/s:IsLicenseAgreed=true \"/m:SimulatedBalanceModelDesignation=XPR205 (QS3)\" /m:DosingHeadTagFile=" + Path.Combine(_root, "Hitag_head.txt"),
                                        new[] { "wait 30", "press NextCommand", "wait 2", "press ConfirmCommand", "wait 2", "press ExitCommand", "wait 2", "key TopFlyIn",
                                                "show ManualOperationsListViewModel IsAdjustSampleChangerAvailable", "press ManualOperationsListViewModel.AdjustSampleChangerCommand", "wait 5", "show InstructionText", "quit" },
                                        out output, "COM7:=0EB8:210C:SC0001");

            Assert.Contains("[view] MainPagePeripheralWizard: PRIRONOR.DaVinci.Gui.PeripheralWizardNameView", screen);
            Assert.Contains("[show] ManualOperationsListViewModel IsAdjustSampleChangerAvailable: true", screen);
            Assert.Contains("[show] InstructionText: SampleChangerAdjustInstructionPlaceVialAtPositionOne", screen);
        }

        private static XElement Job(string vial, decimal target, decimal tolerance)
        {
            Func<string, decimal, XElement> weight = (name, value) => new XElement(Ns + name, new XElement(Ns + "Value", value), new XElement(Ns + "Unit", "Gram"));
            return new XElement(Ns + "DosingJob", new XElement(Ns + "VialName", vial), new XElement(Ns + "SubstanceName", "Sucrose"),
                weight("TargetWeight", target), weight("LowerTolerance", tolerance), weight("UpperTolerance", tolerance));
        }

        /// <summary>Opens a session; the id comes encrypted with the session password (PBKDF2, AES-256-ECB).</summary>
        internal static string OpenSession(WebClient web, string url, Process terminal)
        {
            for (var until = DateTime.UtcNow.AddSeconds(120); ; System.Threading.Thread.Sleep(1000))
            {
                Assert.False(terminal.HasExited, "The terminal application ended.");
                try
                {
                    var opened = Call(web, url, "OpenSessionRequest", null);
                    var key = new Rfc2898DeriveBytes(Password, Convert.FromBase64String(opened.Element(Ns + "Salt").Value), 1000).GetBytes(32);
                    using (var aes = new AesManaged { Key = key, Mode = CipherMode.ECB, Padding = PaddingMode.PKCS7 })
                    {
                        var id = Convert.FromBase64String(opened.Element(Ns + "SessionId").Value);
                        return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(id, 0, id.Length));
                    }
                }
                catch (WebException)
                {
                    Assert.True(DateTime.UtcNow < until, "The web service does not answer.");
                }
            }
        }

        /// <summary>Posts a request of the session (none: null) and gives the answer's element.</summary>
        internal static XElement Call(WebClient web, string url, string request, string session, params object[] content)
        {
            var answer = XElement.Parse(Post(web, url, new XElement(Ns + request, session == null ? null : new XElement(Ns + "SessionId", session), content)));
            return answer.Descendants().First(e => e.Name.Namespace == Ns);
        }

        /// <summary>Posts a request (the SOAP body's element) to the web service and gives the answer's text.</summary>
        internal static string Post(WebClient web, string url, XElement body)
        {
            var envelope = new XElement(XName.Get("Envelope", "http://schemas.xmlsoap.org/soap/envelope/"),
                new XElement(XName.Get("Body", "http://schemas.xmlsoap.org/soap/envelope/"), body));
            web.Headers[HttpRequestHeader.ContentType] = "text/xml; charset=utf-8";
            return web.UploadString(url, envelope.ToString(SaveOptions.DisableFormatting));
        }

        private void MakeTerminalRoot()
        {
            StartTests.MakeTerminalRoot(_root);

            File.WriteAllLines(Path.Combine(_root, "Hitag_head.txt"), PowderHeadTag());
        }

        /// <summary>
        /// A powder head (type QH012, Sucrose, 5000 mg) on a 256-byte tag, in the tag layout the terminal reads, as the tag
        /// file's lines; its password byte (32) is left empty.
        /// </summary>
        internal static IEnumerable<string> PowderHeadTag()
        {
            Func<byte[], byte[]> swapped = b => new[] { b[1], b[0], b[3], b[2] };
            Func<int, int, int, byte[]> date = (y, m, d) => swapped(BitConverter.GetBytes((y - 2000) << 26 | m << 22 | d << 17));
            var tag = new byte[256];
            Action<int, byte[]> put = (address, bytes) => bytes.CopyTo(tag, address);
            put(0, new byte[] { 0x21, 0x43, 0x65, 0x87, 0, 0, 0, 0, 1, 1, 1, 1, 1 });
            put(13, date(2026, 1, 2));
            put(17, Encoding.ASCII.GetBytes("QH012  "));
            put(24, new byte[] { 3, 0xE7, 0, 0, 0, 0, 0, 0x80, 0, 3, 0xE7 });
            put(67, Encoding.ASCII.GetBytes("Sucrose".PadRight(35)));
            put(122, Encoding.ASCII.GetBytes(new string(' ', 75)));
            put(102, swapped(BitConverter.GetBytes(5000f)));
            put(106, date(2026, 1, 2));
            put(110, date(DateTime.Now.Year + 2, 12, 31));
            put(114, swapped(BitConverter.GetBytes(5000f)));
            put(242, new byte[] { 3, 0xE7, 0, 0, 1, 1, 0, 0, 0, 0, 0, 0, 0, 0 });
            return Enumerable.Range(0, 64).Select(line => string.Concat(tag.Skip(line * 4).Take(4).Select(b => "0x" + b.ToString("X2") + ", ")));
        }

        /// <summary>
        /// The installed package of the terminal root carries the sample changer's device software, which the mock reports
        /// as its own, and the OS stand-in's node file of the sample changer's port (COM7) is made.
        /// </summary>
        internal static void AddSampleChanger(string root)
        {
            var info = Path.Combine(root, "FlashDisk", "System", "ProductSoftwareInfo", "ProductSoftwareInfo.xml");
            var package = XElement.Load(info);
            package.Add(new XElement("DeviceSoftwareInfo", new XAttribute("Name", "ModulusSampleChanger"), new XAttribute("Id", "SWSC"),
                new XAttribute("Version", "1.0"), new XAttribute("HardwareId", "77010020"), new XAttribute("Date", "2026-01-01"), new XAttribute("FilePath", "SC.bin")));
            package.Save(info);
            File.WriteAllText(Path.Combine(root, "COM7"), string.Empty);
        }

        /// <summary>Adds an automated-dosing method next to the factory method, as the method wizard saves one.</summary>
        private void AddAutomatedDosingMethod(string name)
        {
            using (var db = new SQLiteConnection("Data Source=" + Path.Combine(_root, "SDCard", "CurrentPersistency", "DaVinci.sqlite")))
            {
                db.Open();
                Copy(db, "MethodEntity", "EntityId = 1", c => c == "MethodType" || c == "MethodName" || c == "MethodGroup" ? "@" + c : c, name);
                Copy(db, "ItemTemplateEntity", "MethodId = 1", c => c == "MethodId" ? "(SELECT MAX(EntityId) FROM MethodEntity)" : c, name);
            }
        }

        private static void Copy(SQLiteConnection db, string table, string where, Func<string, string> value, string name)
        {
            string[] columns;
            using (var read = new SQLiteCommand("SELECT * FROM " + table + " LIMIT 0", db))
            using (var reader = read.ExecuteReader())
            {
                columns = Enumerable.Range(1, reader.FieldCount - 1).Select(reader.GetName).ToArray();
            }

            using (var insert = new SQLiteCommand("INSERT INTO " + table + " (" + string.Join(",", columns) + ") SELECT " +
                                                  string.Join(",", columns.Select(value)) + " FROM " + table + " WHERE " + where, db))
            {
                insert.Parameters.AddWithValue("@MethodType", 6);
                insert.Parameters.AddWithValue("@MethodName", name);
                insert.Parameters.AddWithValue("@MethodGroup", 2);
                Assert.Equal(1, insert.ExecuteNonQuery());
            }
        }

        public void Dispose()
        {
            _web.Dispose();
            try
            {
                Directory.Delete(_root, true);
            }
            catch (IOException)
            {
            }
        }
    }
}
