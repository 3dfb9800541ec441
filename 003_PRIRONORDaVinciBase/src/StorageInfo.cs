/*
 * Holds a storage capacity and free space in bytes and derives the used space and used percentage
 * from them. A static helper formats a byte count using binary units.
 */
using System.Globalization;

namespace PRIRONOR.DaVinci.Base
{
    public class StorageInfo
    {
        public static string CapacityToString(ulong capacity)
        {
            // The thresholds are powers of 1024, so TB means 1024^4 bytes. Anything below 1024^3
            // bytes is shown in MB.
            if (capacity >= 1099511627776UL)
            {
                var capacityInTB = (double)capacity / 1099511627776.0;
                // "0.##" shows at most two decimals and drops trailing zeros. For example,
                // 1610612736 bytes becomes "1.5 GB".
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} TB", capacityInTB);
            }

            if (capacity >= 1073741824UL)
            {
                var capacityInGB = (double)capacity / 1073741824.0;
                return string.Format(CultureInfo.InvariantCulture, "{0:0.##} GB", capacityInGB);
            }

            var capacityInMB = (double)capacity / 1048576.0;
            return string.Format(CultureInfo.InvariantCulture, "{0:0.##} MB", capacityInMB);
        }

        public StorageInfo(ulong capacityInBytes, ulong freeSpaceInBytes)
        {
            CapacityInBytes = capacityInBytes;
            FreeSpaceInBytes = freeSpaceInBytes;
        }

        public ulong CapacityInBytes { get; private set; }

        public ulong FreeSpaceInBytes { get; private set; }

        public ulong UsedSpaceInBytes
        {
            get { return CapacityInBytes - FreeSpaceInBytes; }
        }

        /// <summary>
        /// Zero capacity counts as 100 percent full. Otherwise the value is cut off, not rounded,
        /// so 999 used of 1000 bytes gives 99.
        /// </summary>
        public short UsedSpaceInPercent
        {
            get
            {
                return (CapacityInBytes == 0)
                        ? (short)100
                        : (short)(100.0f * (float)UsedSpaceInBytes / (float)CapacityInBytes);
            }
        }
    }
}
