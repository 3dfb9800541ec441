using System;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
  /// <summary>
  ///   The ServiceAdjustmentConfiguration is a special type of service adjustment
  ///   that is allowed when LC correction is enabled.
  ///   When limits are online an adjustment requires extra conditions to be allowed and to
  ///   complete this adjustment. That is why the need for this class
  /// </summary>
  public class ServiceAdjustmentConfiguration : BaseAdjustmentConfiguration
  {
    private readonly bool _canStartAsInternalAdjustment;
    private readonly AdjustmentMethod _method;
    private readonly Action<AdjustmentResult> _resultCallback;
    private readonly bool _lars;
    private readonly bool _lft;
    private IWeighingSettings _weighingSettings;

    /// <summary>
    ///   Initializes a new instance of the ServiceAdjustmentConfiguration class
    /// </summary>
    /// <param name="method">Adjustment method to be used</param>
    /// <param name="nominalLoad">NominalLoad on which the adjustment will be performed</param>
    /// <param name="lft">Flag indicating whether LC correction is online</param>
    /// <param name="lars">Flag indicating whether serial number is set for all loadcell modules</param>
    /// <param name="canStartAsInternalAdjustment">
    ///   Flag to be set when the adjustment can be submitted as an
    ///   internal adjustment
    /// </param>
    /// <param name="resultCallback">The code to be exceuted after the adjustment has finished </param>
    public ServiceAdjustmentConfiguration(AdjustmentMethod method, WeightValue nominalLoad, bool lft, bool lars,
      bool canStartAsInternalAdjustment, Action<AdjustmentResult> resultCallback)
    {
      // Only NominalLoad can be changed after construction. Method, the flags and the callback
      // stay fixed for the lifetime of the configuration.
      _method = method;
      NominalLoad = nominalLoad;
      _lft = lft;
      _lars = lars;
      _canStartAsInternalAdjustment = canStartAsInternalAdjustment;
      // Stored as given, with no null check, so code that invokes ResultCallback has to allow for
      // a null value.
      _resultCallback = resultCallback;
    }

    /// <summary>
    ///   Returns true when Limits are online then LC should be also online and Li+Cali set for all LC modules
    /// </summary>
    public override bool IsAllowed
    {
      // If LC correction is off, this is always allowed. If it is on, it is allowed only when
      // every load cell module has a serial number. Example: lft true and lars false gives false.
      get { return !_lft || _lars; }
    }

    /// <summary>
    ///   The Method to be used for the actual load cell
    /// </summary>
    public override AdjustmentMethod Method
    {
      get { return _method; }
    }

    /// <summary>
    ///   Returns the correct adjustmenttype.
    /// </summary>
    public override AdjustmentType AdjustmentType
    {
      get { return AdjustmentType.Service; }
    }

    /// <summary>
    ///   Gets or sets the desired adjustment NominalLoad
    /// </summary>
    public WeightValue NominalLoad { get; set; }

    internal bool StartAsInternalAdjustment
    {
      // All three flags must be true. A caller's request to start as internal is ignored unless LC
      // correction is online and every module has a serial number. Example: lft false and the
      // other two true gives false.
      get { return _lft && _lars && _canStartAsInternalAdjustment; }
    }

    /// <summary>
    ///   Gets a method to be called at the end of the adjustment
    /// </summary>
    public Action<AdjustmentResult> ResultCallback
    {
      get { return _resultCallback; }
    }

    /// <summary>
    ///   returns the BusinessLogic WeighingSettings
    /// </summary>
    public override IWeighingSettings WeighingSettings
    {
      // Created once on first read and cached from then on, so later changes to the stored
      // weighing settings are not seen by this instance.
      get { return _weighingSettings ?? (_weighingSettings = ServiceWeighingSettings.FromSettings()); }
    }

    /// <summary>
    ///   Applies no settings, as the service adjustment does not contain all settings
    /// </summary>
    /// <param name="settings"> Settings containing the required values</param>
    protected override void ApplySettings(IAdjustmentSettings settings)
    {
    }

    /// <summary>
    ///   This method has to be overwritten by Service class as it won't contain all settings
    /// </summary>
    /// <param name="settings">Settings containing the required values</param>
    protected override void StoreSettings(IAdjustmentSettings settings)
    {
    }

    /// <summary>
    ///   This method has to be override, otherwise a base method will invoke the StoreSettings(IAdjustmentsettings) again
    /// </summary>
    public override void Save()
    {
    }

    /// <summary>
    ///   This method has to be override, otherwise a base method will invoke the StoreSettings(IAdjustmentsettings) again
    /// </summary>
    /// <param name="updateOnly">Flag indicating whether only an update is done</param>
    /// <param name="adjustmentSettings">Settings to be stored</param>
    protected override void Save(bool updateOnly, IAdjustmentSettings adjustmentSettings)
    {
    }

    /// <summary>
    ///   This method has to be overwritten by Service class!!
    ///   as it won't contain all settings
    /// </summary>
    internal override void Delete()
    {
    }

    /// <summary>
    ///   Ensures the correct state follows from an adjustment
    /// </summary>
    public override BaseAdjustment CreateAdjustment()
    {
      // Each call returns a new adjustment that references this configuration, so they share its
      // flags and NominalLoad.
      return new ServiceAdjustment(this);
    }
  }
}
