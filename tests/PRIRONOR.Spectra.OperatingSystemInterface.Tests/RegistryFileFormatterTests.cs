namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.IO;
    using Microsoft.Win32;
    using Xunit;

    /// <summary>
    /// 021's registry files: string values with backslashes and quotes survive export and import.
    /// </summary>
    public sealed class RegistryFileFormatterTests
    {
        private static readonly string KeyName = @"Software\RegistryFileFormatterTests\" + Guid.NewGuid().ToString("N");

        [Fact]
        public void PathsAndQuotedCommandLinesSurviveExportAndImport()
        {
            var service = new RegistryManipulationService();
            string template = "REGEDIT4\r\n[HKEY_CURRENT_USER\\" + KeyName + "]\r\n";
            string remove = "REGEDIT4\r\n[-HKEY_CURRENT_USER\\" + KeyName + "]\r\n";
            try
            {
                service.ImportFile(new StringReader(template +
                    "\"Share\"=\"\\\\\\\\server\\\\data\"\r\n" +
                    "\"Run\"=\"\\\"C:\\\\Program Files\\\\App.exe\\\"\"\r\n"));
                AssertValues();

                var written = new StringWriter();
                service.ExportFile(new StringReader(template), written);
                service.ImportFile(new StringReader(remove));
                service.ImportFile(new StringReader(written.ToString()));
                AssertValues();
            }
            finally
            {
                service.ImportFile(new StringReader(remove));
            }
        }

        private static void AssertValues()
        {
            using (var key = Registry.CurrentUser.OpenSubKey(KeyName))
            {
                Assert.Equal(@"\\server\data", key.GetValue("Share"));
                Assert.Equal("\"C:\\Program Files\\App.exe\"", key.GetValue("Run"));
            }
        }
    }
}
