/*
 * Derives absolute first and second tolerance limits, upper and lower, around a target weight,
 * filling in any limit that was not supplied by mirroring the supplied ones. A supplied limit is
 * returned unchanged. A missing first limit is mirrored across the target from the opposite side,
 * and a missing second limit is placed one band-width beyond the first limit on its side. The
 * second-limit methods call the first-limit methods, so a second limit can be derived even when
 * only one first limit exists. Results are null when nothing can be derived, and lifted decimal?
 * arithmetic also gives null when the target weight is null.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics
{
  public class VirtualAbsoluteToleranceCalculator
  {
    private readonly decimal? _targetWeight;
    private readonly decimal? _lowerToleranceAbsolute;
    private readonly decimal? _upperToleranceAbsolute;
    private readonly decimal? _secondLowerToleranceAbsolute;
    private readonly decimal? _secondUpperToleranceAbsolute;

    public VirtualAbsoluteToleranceCalculator(decimal? targetWeight, decimal? lowerToleranceAbsolute, decimal? upperToleranceAbsolute, decimal? secondLowerToleranceAbsolute, decimal? secondUpperToleranceAbsolute)
    {
      _targetWeight = targetWeight;
      _lowerToleranceAbsolute = lowerToleranceAbsolute;
      _upperToleranceAbsolute = upperToleranceAbsolute;
      _secondLowerToleranceAbsolute = secondLowerToleranceAbsolute;
      _secondUpperToleranceAbsolute = secondUpperToleranceAbsolute;
    }

    public decimal? CalculateVirtualAbsoluteSecondUpperTolerance()
    {

      if (_secondUpperToleranceAbsolute != null)
      {
        return _secondUpperToleranceAbsolute.Value;
      }

      var upperVirtual = CalculateVirtualAbsoluteUpperTolerance();
      if (upperVirtual != null && _secondLowerToleranceAbsolute == null)
      {
        // Repeats the first band's width: target 100 and upper 105 give 105 - (100 - 105) = 110.
        return upperVirtual.Value - (_targetWeight - upperVirtual.Value);
      }

      if (upperVirtual != null && _secondLowerToleranceAbsolute != null && _lowerToleranceAbsolute != null)
      {
        // Mirrors the lower gap: lower 95, second lower 90 and upper 105 give 105 - (90 - 95) =
        // 110. This needs the supplied lower limit, so without it the result is null.
        return upperVirtual.Value - (_secondLowerToleranceAbsolute.Value - _lowerToleranceAbsolute.Value);
      }

      return null;
    }

    public decimal? CalculateVirtualAbsoluteUpperTolerance()
    {
      if (_upperToleranceAbsolute != null)
      {
        return _upperToleranceAbsolute.Value;
      }

      if (_lowerToleranceAbsolute != null)
      {
        // Target 100 and lower 95 give 100 + 5 = 105.
        return _targetWeight + (_targetWeight - _lowerToleranceAbsolute.Value);
      }

      return null;
    }

    public decimal? CalculateVirtualAbsoluteLowerTolerance()
    {
      if (_lowerToleranceAbsolute != null)
      {
        return _lowerToleranceAbsolute.Value;
      }

      if (_upperToleranceAbsolute != null)
      {
        // Target 100 and upper 106 give 100 - 6 = 94.
        return _targetWeight - (_upperToleranceAbsolute.Value - _targetWeight);
      }

      return null;
    }

    public decimal? CalculateVirtualAbsoluteSecondLowerTolerance()
    {
      if (_secondLowerToleranceAbsolute != null)
      {
        return _secondLowerToleranceAbsolute.Value;
      }

      var lowerVirtual = CalculateVirtualAbsoluteLowerTolerance();
      if (lowerVirtual != null && _secondUpperToleranceAbsolute == null)
      {
        // Target 100 and lower 95 give 95 - 5 = 90.
        return lowerVirtual.Value - (_targetWeight - lowerVirtual.Value);
      }

      if (lowerVirtual != null && _secondUpperToleranceAbsolute != null && _upperToleranceAbsolute != null)
      {
        // Upper 105, second upper 112 and lower 95 give 95 - 7 = 88.
        return lowerVirtual.Value - (_secondUpperToleranceAbsolute.Value - _upperToleranceAbsolute.Value);
      }

      return null;
    }
  }
}
