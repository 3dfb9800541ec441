namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Win32;
    using Xunit;

    public class RegistryFileTests
    {
        private static readonly string KeyName = @"Software\OsiTests\" + Guid.NewGuid().ToString("N");

        private static readonly string Template =
            "REGEDIT4\r\n" +
            "; exported settings\r\n" +
            "\r\n" +
            "[HKEY_CURRENT_USER\\" + KeyName + "]\r\n" +
            "@=\"default\"\r\n" +
            "\"Path\"=\"C:\\\\Data\"\r\n" +
            "\"Count\"=dword:0000002a\r\n" +
            "\"Bytes\"=hex:01,ff,\\\r\n" +
            "  10\r\n" +
            "\"List\"=multi_sz:\"a\",\"b\"\r\n";

        [Fact]
        public void RegistryFileIsImportedAndWrittenBack()
        {
            var service = new RegistryManipulationService();
            try
            {
                service.ImportFile(new StringReader(Template));

                using (var key = Registry.CurrentUser.OpenSubKey(KeyName))
                {
                    Assert.Equal(@"C:\Data", key.GetValue("Path"));
                    Assert.Equal(42, key.GetValue("Count"));
                    Assert.Equal(new byte[] { 1, 255, 16 }, key.GetValue("Bytes"));
                    Assert.Equal(new[] { "a", "b" }, key.GetValue("List"));
                }

                var written = new StringWriter();
                service.ExportFile(new StringReader(Template), written);

                var key2 = new RegistryFile(new StringReader(written.ToString())).Keys.Single();
                Assert.Equal(KeyName, key2.Name);
                var values = key2.Values.ToDictionary(v => v.Name, v => v.Value);
                Assert.Equal("default", values[string.Empty]);
                Assert.Equal(@"C:\Data", values["Path"]);
                Assert.Equal(42, values["Count"]);
                Assert.Equal(new byte[] { 1, 255, 16 }, values["Bytes"]);
                Assert.Equal(new[] { "a", "b" }, values["List"]);
            }
            finally
            {
                service.ImportFile(new StringReader("REGEDIT4\r\n[-HKEY_CURRENT_USER\\" + KeyName + "]\r\n"));
            }

            Assert.Null(Registry.CurrentUser.OpenSubKey(KeyName));
        }

        [Fact]
        public void MultiStringItemsAreUnescapedOnceLikeStringValues()
        {
            var file = new RegistryFile(new StringReader(
                "REGEDIT4\r\n[HKEY_CURRENT_USER\\A]\r\n" +
                "\"Path\"=\"\\\\\\\\server\\\\data\"\r\n" +
                "\"List\"=multi_sz:\"\\\\\\\\server\\\\data\",\"C:\\\\Data\"\r\n"));

            var values = file.Keys.Single().Values.ToDictionary(v => v.Name, v => v.Value);
            Assert.Equal(@"\\server\data", values["Path"]);
            Assert.Equal(new[] { @"\\server\data", @"C:\Data" }, values["List"]);
        }

        [Fact]
        public void SyntaxErrorReportsItsLine()
        {
            var error = Assert.Throws<RegistryFileSyntaxException>(
                () => new RegistryFile(new StringReader("REGEDIT4\r\n[HKEY_CURRENT_USER\\A]\r\n\"Value\"=dword:\r\n")));

            Assert.Contains("line 3", error.Message);
        }
    }
}
