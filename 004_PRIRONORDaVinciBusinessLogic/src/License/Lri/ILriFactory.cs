namespace PRIRONOR.DaVinci.BusinessLogic.License.Lri
{
  /// <summary>
  /// Provides a generator and decoder to support license creation and activation.
  /// </summary>
  public interface ILriFactory
  {
    /// <summary>
    /// Creates the LRI generator to create licence short activation codes.
    /// </summary>
    /// <returns>The LRI generator.</returns>
    ILriGenerator CreateLriGenerator();

    /// <summary>
    /// Create the SAC deccoder to decode a licence short activation code.
    /// </summary>
    /// <param name="shortActivationCode">The short activation code.</param>
    /// <returns>The LRI decoder</returns>
    ISacDecoder CreateSacDecoder(string shortActivationCode);
  }
}
