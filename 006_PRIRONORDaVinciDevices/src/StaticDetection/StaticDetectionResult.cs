/*
 * Bundles a static detection status with a weighing error; both values are set only by the
 * constructor and then read through properties.
 */
namespace PRIRONOR.DaVinci.Devices.StaticDetection
{
  public class StaticDetectionResult
  {
    public StaticDetectionResult(StaticDetectionStatus staticDetectionStatus, decimal weighingError)
    {
      this.StaticDetectionStatus = staticDetectionStatus;
      this.WeighingError = weighingError;
    }

    public StaticDetectionStatus StaticDetectionStatus { get; private set; }

    /// <summary>
    /// The constructor checks neither the range nor the sign of this value.
    /// </summary>
    public decimal WeighingError { get; private set; }
  }
}
