namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  using System;
  using PRIRONOR.DaVinci.BusinessLogic.Dosing.Configuration;
  using PRIRONOR.Spectra.BaseFramework;

  /// <summary>
  /// Works out lift heights in mm, in the same units as the configured positions, from either a
  /// fixed dosing position or a vial detect result.
  /// </summary>
  public class DosingLiftPositionHelper
  {
    public static readonly decimal SafePosDistance = new decimal(15, 0, 0, false, 1); // 1.5 mm.
    private static readonly decimal HomePosition = new decimal(0);
    private static readonly decimal PinocchioHeadOffset = new decimal(7, 0, 0, false, 1); // 0.7 mm.

    private readonly DosingPositionConfiguration _configuration;

    public DosingLiftPositionHelper(DosingPositionConfiguration dosingPositionConfiguration)
    {
      _configuration = ParameterHelper.ThrowIfNull(dosingPositionConfiguration, "dosingPositionConfiguration");
    }

    public bool IsDosingPositionDefined
    {
      // With vial detection and no fine adjustment, nothing needs configuring, so the position
      // always counts as defined.
      get
      {
        if (!_configuration.IsVialDetectEnabled)
        {
          // No vial detection is enabled: dosing position must be configured.
          return _configuration.DosingPosition != null;
        }

        if (_configuration.IsVialDetectFineAdjustmentEnabled)
        {
          // Fine adjustment is enabled: fine adjustment position must be configured (in addition to the vial detection result).
          return _configuration.VialDetectPositionOffset != null;
        }

        // Only vial detection: dosing position must not be configured.
        return true;
      }
    }

    public bool IsVialDetectEnabled
    {
      get { return _configuration.IsVialDetectEnabled; }
    }

    /// <summary>
    /// With safe position enabled, the lowest allowed dosing position is 1.5 mm, because the lift
    /// stops 1.5 mm lower at the safe position.
    /// </summary>
    public bool IsValidDosingPosition(decimal dosingPosition)
    {
      if (_configuration.IsVialDetectEnabled)
      {
        return true; // Dosing position is not used and will not be validated when the vial detect lift is used.
      }

      if (_configuration.IsSafePositionEnabled)
      {
        return dosingPosition >= SafePosDistance; // The position must be above the safe position, because the safe position is the real end position.
      }

      return dosingPosition >= HomePosition; // Standard case: Minimum position is home position.
    }

    public decimal CalculateSmallestValidDosingPosition()
    {
      decimal smallestValidDosingPosition = _configuration.IsSafePositionEnabled ?
        SafePosDistance : // The position must be above the safe position, because the safe position is the real end position.
        HomePosition; // Standard case: Minimum position is home position.

      return smallestValidDosingPosition;
    }

    /// <summary>
    /// DosingPosition must be set here; Value throws if it is null. Example: dosing 20.0 with safe
    /// position enabled gives 18.5.
    /// </summary>
    public decimal CalculateSafePosition()
    {
      if (_configuration.IsVialDetectEnabled)
      {
        throw new InvalidOperationException("CalculateSafePosition cannot be used with vial detection");
      }

      // Calculate lift position.
      decimal safePosition = _configuration.DosingPosition.Value;

      // Subtract the safe position distance.
      if (_configuration.IsSafePositionEnabled)
      {
        safePosition -= SafePosDistance;
      }

      return safePosition;
    }

    /// <summary>
    /// Example: detect 10.0 with offset -2.0 gives 10.0 + 1.5 - 2.0 = 9.5; a result below 0 is
    /// clamped to the home position.
    /// </summary>
    public decimal CalculateSafePositionWithVialDetection(decimal vialDetectPosition)
    {
      if (IsFineAdjustmentPositionAboveSafePosition())
      {
        decimal safePosition = vialDetectPosition + SafePosDistance + _configuration.VialDetectPositionOffset.Value;
        if (safePosition < HomePosition)
        {
          safePosition = HomePosition;
        }

        return safePosition;
      }
      else
      {
        // The dosing position is lower than the safe position, so the dosing position is used for both.
        return vialDetectPosition;
      }
    }

    /// <summary>
    /// Null means the safe and dosing positions differ and both must be driven; otherwise the
    /// detect position serves for both.
    /// </summary>
    public decimal? CalculateSafePositionWithVialDetectionIfDosingPositionNotIdentical(decimal vialDetectPosition)
    {
      if (IsFineAdjustmentPositionAboveSafePosition())
      {
        return null;
      }
      else
      {
        // The dosing position is lower than the safe position, so the dosing position is used for both.
        return vialDetectPosition;
      }
    }

    /// <summary>
    /// The rim sits SafePosDistance above the detected position, e.g. detect 10.0 gives 11.5.
    /// </summary>
    public static decimal CalculateVialRimPosition(decimal vialDetectionPosition)
    {
      return vialDetectionPosition + SafePosDistance;
    }

    public decimal? CalculateDosingPosition()
    {
      if (_configuration.IsVialDetectEnabled)
      {
        throw new InvalidOperationException("CalculateDosingPosition cannot be used with vial detection");
      }

      return _configuration.DosingPosition;
    }

    /// <summary>
    /// Null means no separate dosing move is needed, because safe and dosing position are the same.
    /// </summary>
    public decimal? CalculateDosingPositionIfSafePosNotIdentical()
    {
      if (_configuration.IsVialDetectEnabled)
      {
        throw new InvalidOperationException("CalculateDosingPosition cannot be used with vial detection");
      }

      if (_configuration.IsSafePositionEnabled)
      {
        return _configuration.DosingPosition.Value;
      }

      return null;
    }

    /// <summary>
    /// Liquid heads without fine adjustment, and a fine adjustment offset below -1.5, return null,
    /// so no separate dosing move is made.
    /// </summary>
    public decimal? CalculateDosingPositionWithVialDetectionIfSafePosNotIdentical(decimal vialDetectedPosition, bool isPinocchioHead, bool isLiquidHead)
    {
      bool isFineAdjustmentEnabled = _configuration.IsVialDetectFineAdjustmentEnabled;
      if (!(isFineAdjustmentEnabled) && isLiquidHead
          || isFineAdjustmentEnabled && IsFineAdjustmentPositionAboveSafePosition())
      {
        return null;
      }
      else
      {
        return CalculateDosingPositionWithVialDetection(vialDetectedPosition, isPinocchioHead);
      }
    }

    /// <summary>
    /// Fine adjustment replaces the Pinocchio offset; they never add up. Example: detect 10.0 on a
    /// Pinocchio head gives 10.0 + 1.5 + 0.07 = 11.57.
    /// </summary>
    public decimal CalculateDosingPositionWithVialDetection(decimal vialDetectedPosition, bool isPinocchioHead)
    {
      decimal calculatedDosingPosition = vialDetectedPosition + SafePosDistance;

      if (_configuration.IsVialDetectFineAdjustmentEnabled)
      {
        decimal? fineAdjustmentOffset = _configuration.VialDetectPositionOffset;
        calculatedDosingPosition += fineAdjustmentOffset ?? 0;
      }
      else if (isPinocchioHead)
      {
        calculatedDosingPosition += PinocchioHeadOffset;
      }

      return calculatedDosingPosition;
    }

    public decimal CalculateDosingPositionWithVialDetectionForLiquidDosing(decimal vialDetectedPosition)
    {
      decimal calculatedDosingPosition = vialDetectedPosition;

      if (_configuration.IsVialDetectFineAdjustmentEnabled)
      {
        decimal? fineAdjustmentOffset = _configuration.VialDetectPositionOffset;
        // Without a configured offset the liquid dosing position stays at the detected position,
        // with no SafePosDistance added.
        calculatedDosingPosition += fineAdjustmentOffset != null ? SafePosDistance + fineAdjustmentOffset.Value : 0;
      }

      return calculatedDosingPosition;
    }

    public bool IsSafePositionDifferentFromDosingPosition()
    {
      if (_configuration.IsVialDetectEnabled)
      {
        if (IsFineAdjustmentPositionAboveSafePosition())
        {
          return false;
        }
      }
      else if (!_configuration.IsSafePositionEnabled)
      {
        return false;
      }

      return true;
    }

    /// <summary>
    /// True only when fine adjustment is on and offset + 1.5 &lt; 0, e.g. an offset of -2.0 gives
    /// -0.5.
    /// </summary>
    private bool IsFineAdjustmentPositionAboveSafePosition()
    {
      if (_configuration.IsVialDetectFineAdjustmentEnabled)
      {
        decimal? fineAdjustmentOffset = _configuration.VialDetectPositionOffset;
        if (fineAdjustmentOffset == null)
        {
          return false;
        }

        if (SafePosDistance + fineAdjustmentOffset.Value < HomePosition)
        {
          return true;
        }
      }

      return false;
    }
  }
}
