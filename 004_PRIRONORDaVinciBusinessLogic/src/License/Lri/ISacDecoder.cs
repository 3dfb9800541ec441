namespace PRIRONOR.DaVinci.BusinessLogic.License.Lri
{
  /// <summary>
  /// Provides a decoder to decode license short activation codes.
  /// </summary>
  public interface ISacDecoder
  {
    /// <summary>
    /// Gets a value indicating whether the license short activation code is valid.
    /// </summary>
    bool IsValid { get; }

    /// <summary>
    /// Gets the product id.
    /// </summary>
    int ProductId { get; }

    /// <summary>
    /// Gets the product edition.
    /// </summary>
    int ProductEdition { get; }

    /// <summary>
    /// Gets the product level.
    /// </summary>
    int ProductLevel { get; }

    /// <summary>
    /// Gets the product version.
    /// </summary>
    int ProductVersion { get; }

    /// <summary>
    /// Gets the hardware id of the device.
    /// </summary>
    string HardwareId { get; }
  }
}
