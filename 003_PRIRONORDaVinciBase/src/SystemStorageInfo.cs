/*
 * Holds storage details for the SD card and the flash disk; both are required at construction and
 * can't be replaced afterwards.
 */
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Base
{
    public class SystemStorageInfo
    {
        public SystemStorageInfo(StorageInfo sdCard, StorageInfo flashDisk)
        {
            SdCard = ParameterHelper.ThrowIfNull(sdCard, "sdCard");
            FlashDisk = ParameterHelper.ThrowIfNull(flashDisk, "flashDisk");
        }

        public StorageInfo SdCard { get; private set; }
        public StorageInfo FlashDisk { get; private set; }
    }
}
