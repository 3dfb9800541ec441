using System;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  internal abstract partial class WeighingResultItem
  {
    /// <summary>
    /// Stores the lower tolerance of the item; null returns to the tolerance of the template. The
    /// tolerance cannot change once the item has a result.
    /// </summary>
    private void SetLowerToleranceOnEntity(Weight tolerance)
    {
      ThrowIfChangingIsNotAllowed();
      if (tolerance == null)
      {
        ResetLowerTolerance();
      }
      else
      {
        ThrowIfToleranceIsNotValid(tolerance);
        Entity.LowerTolerance = tolerance.Value;
        Entity.LowerTolerancePrecision = tolerance.Precision;
        Entity.LowerToleranceUnit = (int)tolerance.Unit;
      }

      OnPropertyChanged("LowerTolerance");
    }

    /// <summary>
    /// Stores the upper tolerance of the item; null returns to the tolerance of the template. The
    /// tolerance cannot change once the item has a result.
    /// </summary>
    private void SetUpperToleranceOnEntity(Weight tolerance)
    {
      ThrowIfChangingIsNotAllowed();
      if (tolerance == null)
      {
        ResetUpperTolerance();
      }
      else
      {
        ThrowIfToleranceIsNotValid(tolerance);
        Entity.UpperTolerance = tolerance.Value;
        Entity.UpperTolerancePrecision = tolerance.Precision;
        Entity.UpperToleranceUnit = (int)tolerance.Unit;
      }

      OnPropertyChanged("UpperTolerance");
    }

    private void ThrowIfToleranceIsNotValid(Weight tolerance)
    {
      var validationResult = ValidateTolerance(tolerance);
      if (!string.IsNullOrEmpty(validationResult))
      {
        throw new ArgumentOutOfRangeException("tolerance", validationResult);
      }
    }
  }
}
