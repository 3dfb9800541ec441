/*
 * Decides whether a candidate software version is an upgrade, a downgrade or neither, compared
 * with the installed version, and exposes the result as two flags. Both version strings are parsed
 * as System.Version and passed to VersionComparer.Compare. The constructor sets the flags once,
 * and nothing changes them afterwards.
 */
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.Spectra.BaseFramework;
using System;

namespace PRIRONOR.DaVinci.Gui.Helpers
{
    public class VersionComparerHelper
    {
        public bool IsUpgrade { get; private set; }
        public bool IsDowngrade { get; private set; }

        public VersionComparerHelper(IProductSoftwareInfo softwareInfo, IProductSoftwareInfo installedSoftwareInfo)
        {
            try
            {
                var software = new Version(softwareInfo.Version);
                var installedSoftware = new Version(installedSoftwareInfo.Version);

                var result = VersionComparer.Compare(software, installedSoftware);

                switch (result)
                {
                    // Only a result of exactly -1 or 1 sets a flag. Zero or any other value leaves
                    // both flags false.
                    case -1:
                        IsDowngrade = true;
                        IsUpgrade = false;
                        break;
                    case 1:
                        IsDowngrade = false;
                        IsUpgrade = true;
                        break;
                    default:
                        IsDowngrade = false;
                        IsUpgrade = false;
                        break;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
            {
                // If either string cannot be parsed, the pair is treated as an upgrade. For
                // example, "1.2.x" throws FormatException, and a null string throws an
                // ArgumentException.
                IsDowngrade = false;
                IsUpgrade = true;
            }
        }
    }
}
