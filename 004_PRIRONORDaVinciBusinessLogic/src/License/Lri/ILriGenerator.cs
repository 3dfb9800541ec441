namespace PRIRONOR.DaVinci.BusinessLogic.License.Lri
{
  /// <summary>
  /// Provides the generator to create license short activation codes.
  /// </summary>
  public interface ILriGenerator
  {
    /// <summary>
    /// Sets the product id.
    /// </summary>
    /// <param name="productId">The product id.</param>
    void SetProductId(int productId);
    /// <summary>
    /// Sets the product edition.
    /// </summary>
    /// <param name="productEdition">The product edition.</param>
    void SetProductEdition(int productEdition);
    /// <summary>
    /// Sets the product version.
    /// </summary>
    /// <param name="productVersion">The product version.</param>
    void SetProductVersion(int productVersion);
    /// <summary>
    /// Sets the product level.
    /// </summary>
    /// <param name="productLevel">The product level.</param>
    void SetProductLevel(int productLevel);
    /// <summary>
    /// Sets the device hardware id.
    /// </summary>
    /// <param name="hardwareId">The hardware id.</param>
    void SetHardwareId(string hardwareId);
    /// <summary>
    /// Generates the license short activation code.
    /// </summary>
    /// <returns>The generated license short activation code.</returns>
    string GenerateLri();
  }
}
