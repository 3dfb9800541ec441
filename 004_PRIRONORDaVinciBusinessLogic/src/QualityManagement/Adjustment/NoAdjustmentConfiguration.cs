using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
  /// <summary>
  ///   The NoAdjustmentConfiguration is a special implementation of a BaseAdjustmentConfiguration object
  ///   that allows you to update the FACT load cell node without performing an adjustment
  /// </summary>
  public class NoAdjustmentConfiguration : BaseAdjustmentConfiguration
  {
    internal NoAdjustmentConfiguration(IAdjustmentSettings adjustmentSettings) : base(adjustmentSettings)
    {
    }

    /// <summary>
    ///   Allowed when no legal for trade is configured
    /// </summary>
    public override bool IsAllowed
    {
      // Queried on every read, so turning legal for trade on or off takes effect without creating
      // a new configuration.
      get { return !ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTradeConfigured; }
    }

    /// <summary>
    ///   Method to be used for the actual load cell. This property is not used.
    /// </summary>
    public override AdjustmentMethod Method
    {
      get { return AdjustmentMethod.None; }
    }

    /// <summary>
    ///   AdjustmentType setting for the "adjustment". Returns -1
    /// </summary>
    public override AdjustmentType AdjustmentType
    {
      get { return AdjustmentType.None; }
    }

    /// <summary>
    ///   Updates the loadcell by turning off FACT
    /// </summary>
    internal override void UpdateLoadcell()
    {
      // The base update runs first and FACT is switched off afterwards, so the disabled state is
      // the last value written to the settings.
      base.UpdateLoadcell();

      var settings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();
      settings.IsFactEnabled = false;
    }

    /// <summary>
    ///   Not available, as no "adjustment" is performed
    /// </summary>
    public override BaseAdjustment CreateAdjustment()
    {
      // Callers must check the configuration type before asking for an adjustment, because this
      // one never produces one and always throws.
      throw new InvalidOperationException("Create adjustment not available for service adjustments");
    }

    /// <summary>
    ///   Writes no audit trail, as no "adjustment" is performed
    /// </summary>
    public override void WriteAuditTrail()
    {
    }
  }
}
