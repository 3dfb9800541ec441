/*
 * Wraps a capacity and free-space pair in bytes, derives used space and a usage percentage from
 * them, and offers a static formatter for byte counts.
 */
using System.Globalization;

namespace PRIRONOR.DaVinci.Base
{
  public class StorageInfo
  {
    #region Static

    /// <summary>
    /// These are binary units: 2^40, 2^30 and 2^20 bytes.
    /// </summary>
    private const ulong TeraByte = 1099511627776;
    private const ulong GigaByte = 1073741824;
    private const ulong MegaByte = 1048576;

    /// <summary>
    /// Picks the largest unit the value reaches, going no lower than MB, and shows up to two
    /// decimals. For example, 1610612736 gives "1.5 GB" and 524288 gives "0.5 MB".
    /// </summary>
    public static string CapacityToString (ulong capacity)
    {
      if (capacity >= TeraByte)
      {
        return string.Format(CultureInfo.InvariantCulture, "{0:0.##} TB", capacity / (double)TeraByte);
      }

      if (capacity >= GigaByte)
      {
        return string.Format(CultureInfo.InvariantCulture, "{0:0.##} GB", capacity / (double)GigaByte);
      }

      return string.Format(CultureInfo.InvariantCulture, "{0:0.##} MB", capacity / (double)MegaByte);
    }

    #endregion
    #region Construction and Destruction

    public StorageInfo (ulong capacityInBytes, ulong freeSpaceInBytes)
    {
      CapacityInBytes = capacityInBytes;
      FreeSpaceInBytes = freeSpaceInBytes;
    }

    #endregion
    #region Properties

    public ulong CapacityInBytes { get; private set; }

    public ulong FreeSpaceInBytes { get; private set; }

    public ulong UsedSpaceInBytes
    {
      get { return CapacityInBytes - FreeSpaceInBytes; }
    }

    public short UsedSpaceInPercent
    {
      // Zero capacity reports 100. Otherwise the float ratio is truncated, so a capacity of 200
      // with 50 free gives 75, and a used ratio of 2/3 gives 66.
      get { return (short)(CapacityInBytes == 0 ? 100 : 100 * ((float)UsedSpaceInBytes / CapacityInBytes)); }
    }

    #endregion
  }
}
