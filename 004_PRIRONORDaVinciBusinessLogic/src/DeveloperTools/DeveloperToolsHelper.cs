/*
 * Decides whether developer tools may be used. It returns true when a file exists at a fixed path,
 * or when any running process listed by ProcessCE has a full path ending in a fixed executable
 * name, compared ignoring case.
 */
using System.IO;
using System.Linq;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.DeveloperTools
{
    public static class DeveloperToolsHelper
    {
        public static bool AreDeveloperToolsAllowed()
        {
            return IsDeveloperStickAvailable() || IsTestStickAvailable();
        }

        private static bool IsDeveloperStickAvailable()
        {
            return File.Exists(@"\windows\regedit.exe");
        }

        private static bool IsTestStickAvailable()
        {
            return ProcessCE.GetProcesses().Any(p => p.FullPath.EndsWith("ConManClient2.exe", System.StringComparison.OrdinalIgnoreCase));
        }
    }
}
