using System;

namespace PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment
{
  using System.Collections.Generic;
  using System.Collections.ObjectModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Globalization;
  using System.Linq;

  using log4net;

  using PRIRONOR.DaVinci.Base;
  using PRIRONOR.DaVinci.Base.Helpers;
  using PRIRONOR.DaVinci.Base.Ioc;
  using PRIRONOR.DaVinci.BusinessLogic.Door;
  using PRIRONOR.DaVinci.BusinessLogic.ReportConfiguration;
  using PRIRONOR.DaVinci.BusinessLogic.Settings;
  using PRIRONOR.DaVinci.BusinessLogic.Weighing;
  using PRIRONOR.DaVinci.Devices.Loadcell;
  using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
  using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
  using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

  using PRIRONOR.Spectra.BaseFramework.Ioc;

  /// <summary>
  /// The quality management internal adjustments settings.
  /// </summary>
  public class InternalAdjustmentConfiguration : BaseAdjustmentConfiguration, IProtocolSectionConfigurationProvider<AdjustmentProtocolSection>
  {
    /// <summary>
    /// The audit trail parameter weekdays allowed.
    /// </summary>
    private const string AuditTrailParameterWeekdaysAllowed = "{GlobalAuditTrailParameterWeekdaysAllowed}";

    /// <summary>
    /// The audit trail parameter weekdays denied.
    /// </summary>
    private const string AuditTrailParameterWeekdaysDenied = "{GlobalAuditTrailParameterWeekdaysDenied}";

    /// <summary>
    /// All days of week.
    /// </summary>
    private const SchedulingWeekdays AllDays = SchedulingWeekdays.Monday | SchedulingWeekdays.Tuesday | SchedulingWeekdays.Wednesday | SchedulingWeekdays.Thursday | SchedulingWeekdays.Friday | SchedulingWeekdays.Saturday | SchedulingWeekdays.Sunday;

    /// <summary>
    /// The classes logger.
    /// </summary>
    private static readonly ILog Logger = LogManager.GetLogger(typeof(InternalAdjustmentConfiguration));

    /// <summary>
    /// Flag for internal update.
    /// </summary>
    private bool _internalUpdate;

    /// <summary>
    /// Inernal value of as found active flag.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Predefined name.")]
    private bool _asFoundActive;

    /// <summary>
    /// Inernal value of as left active flag.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.NamingRules", "SA1305:FieldNamesMustNotUseHungarianNotation", Justification = "Predefined name.")]
    private bool _asLeftActive;

    /// <summary>
    /// Internal value of start after leveling flag.
    /// </summary>
    private bool _startAfterLeveling;

    /// <summary>
    /// Internal value of start after temperature change flag.
    /// </summary>
    private bool _startAfterTempChange;

    /// <summary>
    /// Local cache of last calculated due date.
    /// </summary>
    private DateTime? _dueDate;

    /// <summary>
    /// Local cache of first start time.
    /// </summary>
    private TimeSpan? _startTime1;

    /// <summary>
    /// Local cache of second start time.
    /// </summary>
    private TimeSpan? _startTime2;

    /// <summary>
    /// Local cache of third start time.
    /// </summary>
    private TimeSpan? _startTime3;

    /// <summary>
    /// Local cache of configured weekdays.
    /// </summary>
    private SchedulingWeekdays _weekdays;

    /// <summary>
    /// Local cache of warning limit value.
    /// </summary>
    private decimal? _warnLimit;

    /// <summary>
    /// Local cache of warning limit unit.
    /// </summary>
    private WeightUnit _warnLimitUnit;

    /// <summary>
    /// Local cache of error limit value.
    /// </summary>
    private decimal _errorLimit;

    /// <summary>
    /// Local cache of error limit unit.
    /// </summary>
    private WeightUnit _errorLimitUnit;

    /// <summary>
    /// Initializes a new instance of the <see cref="InternalAdjustmentConfiguration"/> class
    /// with default properties.
    /// </summary>
    /// <param name="adjustmentSettings">The adjustment settings.</param>
    internal InternalAdjustmentConfiguration(IAdjustmentSettings adjustmentSettings)
      : base(adjustmentSettings)
    {
      this._warnLimitUnit = WeightUnit.Percent;
      this._errorLimitUnit = WeightUnit.Percent;
      this._errorLimit = 0.1m;
      // Start with every weekday allowed by OR-ing all SchedulingWeekdays values together. The
      // Weekdays setter rejects zero, so the default has to be non-empty too.
      this._weekdays = EnumHelper.GetValues<SchedulingWeekdays>().Aggregate(
        (result, d) => result | d);

      // The legal-for-trade state is read once, when the object is built. A later change on the
      // loadcell is not seen by CheckLegalForTrade until a new instance is created.
      this.IsLegalForTrade = ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsLegalForTradeConfigured;

      // With no stored protocol configuration, the defaults from GetDefaultActiveProtocolParts are
      // used. Otherwise the stored configuration and title are taken over without the usual
      // checks.
      if (adjustmentSettings.InternalAdjustmentProtocolConfiguration == null)
      {
        this.InitializeProtocolSectionConfigurationPropertiesOfEntityWithDefaults();
      }
      else
      {
        this.SetProtocolConfigurationWithoutChecks(adjustmentSettings.InternalAdjustmentProtocolConfiguration);
        this.SetProtocolTitleWithoutChecks(adjustmentSettings.InternalAdjustmentProtocolTitle);
      }
    }

    /// <summary>
    /// Gets a value indicating whether adjustment is allowed.
    /// </summary>
    /// <remarks>Is read from loadcell device properties.</remarks>
    public override bool IsAllowed
    {
      get
      {
        return ServiceLocator.Default.GetInstance<ILoadcellSettings>().IsInternalAdjustmentAllowed;
      }
    }

    /// <summary>
    /// Gets the used adjustment method.
    /// </summary>
    /// <value>The <see cref="AdjustmentMethod"/>.</value>
    public override AdjustmentMethod Method
    {
      get
      {
        var method = ServiceLocator.Default.GetInstance<ILoadcellSettings>().InternalAdjustmentMethod;

        Logger.DebugFormat(CultureInfo.InvariantCulture, "AdjustmentMethod: {0}", method);
        return method;
      }
    }

    /// <summary>
    /// Gets the internal adjustment type.
    /// </summary>
    public override AdjustmentType AdjustmentType
    {
      get
      {
        return AdjustmentType.Internal;
      }
    }

    /// <summary>
    /// Gets a value indicating whether the adjustment is compatible with gwp.
    /// </summary>
    public override bool IsGwpCompatible
    {
      get
      {
        // All three of BlockOnError, AsFoundActive and StartAfterTemperatureChange must be on.
        // Turning off any one of them makes the configuration not GWP compatible.
        return this.BlockOnError && this.AsFoundActive && this.StartAfterTemperatureChange;
      }
    }

    /// <summary>
    /// Gets a value indicating whether legal for trade mode is active.
    /// </summary>
    protected internal bool IsLegalForTrade { get; private set; }

    /// <summary>
    /// Gets or sets the date time, when the adjustment was executed successfully at last time. Changing the setter
    /// refreshes also the GetDueDate Value !.
    /// </summary>
    public override DateTime? LastExecutedSuccessfully
    {
      get
      {
        return base.LastExecutedSuccessfully;
      }

      set
      {
        // The due date is only recalculated when the value really changes. Setting the same date
        // again raises no change.
        if (value != this.LastExecutedSuccessfully)
        {
          base.LastExecutedSuccessfully = value;
          this.UpdateDueDate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the due date of the next internal adjustment or null if no start time is configured.
    /// </summary>
    public DateTime? DueDate
    {
      get
      {
        return this._dueDate;
      }

      set
      {
        // Null means "recalculate". With at least one start time, the next slot after the base
        // date is computed. With no start time at all, the due date stays null.
        if (!value.HasValue && this.HasStartTime)
        {
          var baseDate = this.GetBaseForDueDateCalculation();
          value = this.GetNextDueDate(baseDate);
        }

        // Notify only on an actual change, so repeated recalculations that give the same date stay
        // silent.
        if (value != this._dueDate)
        {
          this._dueDate = value;
          this.OnPropertyChanged("DueDate", false);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether as found check is active.
    /// </summary>
    public bool AsFoundActive
    {
      get
      {
        return this._asFoundActive;
      }

      set
      {
        var old = this.AsFoundActive;
        if (value != old)
        {
          // The permission check runs before the field is written, so a denied change throws and
          // leaves the old value and the audit trail untouched.
          this.CheckConfigurationPermission();
          this._asFoundActive = value;
          this.RegisterChange("AsFoundActive", old, value);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether as left check is active.
    /// </summary>
    public bool AsLeftActive
    {
      get
      {
        return this._asLeftActive;
      }

      set
      {
        var old = this.AsLeftActive;
        if (value != old)
        {
          this.CheckConfigurationPermission();
          this._asLeftActive = value;
          this.RegisterChange("AsLeftActive", old, value);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the adjustment should start after successful leveling or not.
    /// </summary>
    public virtual bool StartAfterLeveling
    {
      get
      {
        return this._startAfterLeveling;
      }

      set
      {
        var old = this.StartAfterLeveling;
        if (value != old)
        {
          this.CheckConfigurationPermission();
          this._startAfterLeveling = value;
          this.RegisterChange("StartAfterLeveling", old, value);
        }
      }
    }

    /// <summary>
    /// Gets or sets a value indicating whether the adjustment should start after the integration temperature changes or not.
    /// </summary>
    public bool StartAfterTemperatureChange
    {
      get
      {
        return this._startAfterTempChange;
      }

      set
      {
        var old = this.StartAfterTemperatureChange;
        if (value != this._startAfterTempChange)
        {
          this.CheckConfigurationPermission();
          // LFT mode blocks user changes to this trigger. The check is skipped only while
          // _internalUpdate is set by SetTemperatureTriggerInternal, and it runs after the
          // permission check.
          this.CheckLegalForTrade();

          this._startAfterTempChange = value;
          this.RegisterChange("StartAfterTemperatureChange", old, value);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the adjustment may start by time or not.
    /// </summary>
    public bool HasStartTime
    {
      get
      {
        return this.StartTime1 != null || this.StartTime2 != null || this.StartTime3 != null;
      }
    }

    /// <summary>
    /// Gets or sets the first internal adjustment start time.
    /// </summary>
    public TimeSpan? StartTime1
    {
      get
      {
        return this._startTime1;
      }

      set
      {
        var old = this.StartTime1;
        if (value != old)
        {
          this.CheckConfigurationPermission();
          // A start time is a time of day in the range [0 ms, 24 h). For example, 23:59:59 is
          // accepted, while 1.00:00:00 and any negative span throw before anything is stored.
          if (value != null && (value.Value.TotalMilliseconds < 0 || value.Value.TotalDays >= 1))
          {
            throw new ArgumentOutOfRangeException("value", "Value must be between 0ms and 1d!");
          }

          this._startTime1 = value;
          this.RegisterChange("StartTime1", old, value);
          // A changed start time moves the next slot, so the due date is recomputed right after
          // the change is registered.
          this.UpdateDueDate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the second internal adjustment start time.
    /// </summary>
    public TimeSpan? StartTime2
    {
      get
      {
        return this._startTime2;
      }

      set
      {
        var old = this.StartTime2;
        if (value != old)
        {
          this.CheckConfigurationPermission();
          if (value != null && (value.Value.TotalMilliseconds < 0 || value.Value.TotalDays >= 1))
          {
            throw new ArgumentOutOfRangeException("value", "Value must be between 0ms and 1d!");
          }

          this._startTime2 = value;
          this.RegisterChange("StartTime2", old, value);
          this.UpdateDueDate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the third internal adjustment start time.
    /// </summary>
    public TimeSpan? StartTime3
    {
      get
      {
        return this._startTime3;
      }

      set
      {
        var old = this.StartTime3;
        if (value != old)
        {
          this.CheckConfigurationPermission();
          if (value != null && (value.Value.TotalMilliseconds < 0 || value.Value.TotalDays >= 1))
          {
            throw new ArgumentOutOfRangeException("value", "Value must be between 0ms and 1d!");
          }

          this._startTime3 = value;
          this.RegisterChange("StartTime3", old, value);
          this.UpdateDueDate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the weekdays to execute the internal adjustment on.
    /// </summary>
    public SchedulingWeekdays Weekdays
    {
      get
      {
        return this._weekdays;
      }

      set
      {
        var old = this.Weekdays;
        if (value != this.Weekdays)
        {
          this.CheckConfigurationPermission();
          // Zero would leave no day on which the adjustment could run, so it throws. Unknown bit
          // values are not checked here.
          if (value == 0)
          {
            throw new ArgumentOutOfRangeException("value", "At least one weekday must be set!");
          }

          this._weekdays = value;

          // One audit entry is written for each day that was set before and is now cleared, going
          // from allowed to denied.
          foreach (var day in EnumHelper.GetValues(typeof(SchedulingWeekdays)).Cast<SchedulingWeekdays>().Where(day => (old & day) != 0 && (value & day) == 0))
          {
            this.RegisterObjectChange(day, AuditTrailParameterWeekdaysAllowed, AuditTrailParameterWeekdaysDenied);
          }

          // One audit entry is written for each day newly set, going from denied to allowed. Days
          // that are unchanged produce no entry.
          foreach (var day in EnumHelper.GetValues(typeof(SchedulingWeekdays)).Cast<SchedulingWeekdays>().Where(day => (old & day) == 0 && (value & day) != 0))
          {
            this.RegisterObjectChange(day, AuditTrailParameterWeekdaysDenied, AuditTrailParameterWeekdaysAllowed);
          }

          this.OnPropertyChanged("Weekdays");
          // The set of allowed days changes which date the GetNextDueDate loop lands on, so the
          // due date is recalculated.
          this.UpdateDueDate();
        }
      }
    }

    /// <summary>
    /// Gets or sets the warning limit.
    /// </summary>
    /// <remarks>Mean the warning limit for internal adjustment with regard to legal for trade regulations.
    /// If adjustment error exceeds this limit the notification will be written to protocol.</remarks>
    public virtual decimal? WarnLimit
    {
      get
      {
        return this._warnLimit;
      }

      set
      {
        var old = this.WarnLimit;

        if (value != old)
        {
          this.CheckConfigurationPermission();
          // Null switches the warning limit off. A set value must lie between 0.001 and 100
          // inclusive, as a percent.
          if (value != null && (value < 0.001M || value > 100))
          {
            throw new ArgumentOutOfRangeException("value", "Value must be between 0.001 and 100!");
          }

          this._warnLimit = value;
          // Old and new values are logged with three decimals in the invariant culture. For
          // example, 0.05 is logged as "0.050" together with the unit.
          this.RegisterChange("WarnLimit", WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", old), this.WarnLimitUnit, string.Empty), WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", value), this.WarnLimitUnit, string.Empty));
        }
      }
    }

    /// <summary>
    /// Gets or sets the warning limit unit.
    /// </summary>
    /// <remarks>Mean the warning limit for internal adjustment with regard to legal for trade regulations.
    /// If adjustment error exceeds this limit the notification will be written to protocol.</remarks>
    public virtual WeightUnit WarnLimitUnit
    {
      get
      {
        return this._warnLimitUnit;
      }

      set
      {
        var old = this.WarnLimitUnit;

        if (value != old)
        {
          this.CheckConfigurationPermission();
          // Percent is the only unit accepted, so this setter can only confirm the current unit.
          if (value != WeightUnit.Percent)
          {
            throw new ArgumentOutOfRangeException("value", "Only percent allowed!");
          }

          this._warnLimitUnit = value;
          // A unit change is audited under the "WarnLimit" name, with the same number shown in the
          // old and the new unit.
          this.RegisterObjectChange("WarnLimit", WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", this.WarnLimit), old, string.Empty), WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", this.WarnLimit), value, string.Empty));
          this.OnPropertyChanged("WarnLimitUnit");
        }
      }
    }

    /// <summary>
    /// Gets or sets the error limit.
    /// </summary>
    /// <remarks>Mean the error limit for internal adjustment with regard to legal for trade regulations.
    /// If adjustment error exceeds this limit the result of adjustment will be regarded as negative.</remarks>
    public virtual decimal ErrorLimit
    {
      get
      {
        return this._errorLimit;
      }

      set
      {
        var old = this.ErrorLimit;

        if (value != old)
        {
          this.CheckConfigurationPermission();
          // The error limit cannot be null. It must lie between 0.001 and 100 inclusive; the
          // constructor default is 0.1.
          if (value < 0.001M || value > 100)
          {
            throw new ArgumentOutOfRangeException("value", "Value must be between 0.001 and 100!");
          }

          this._errorLimit = value;
          this.RegisterChange("ErrorLimit", WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", old), this.ErrorLimitUnit, string.Empty), WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", value), this.ErrorLimitUnit, string.Empty));
        }
      }
    }

    /// <summary>
    /// Gets or sets the error limit unit.
    /// </summary>
    /// <remarks>Mean the error limit for internal adjustment with regard to legal for trade regulations.
    /// If adjustment error exceeds this limit the result of adjustment will be regarded as negative.</remarks>
    public virtual WeightUnit ErrorLimitUnit
    {
      get
      {
        return this._errorLimitUnit;
      }

      set
      {
        var old = this.ErrorLimitUnit;

        if (value != old)
        {
          this.CheckConfigurationPermission();
          if (value != WeightUnit.Percent)
          {
            throw new ArgumentOutOfRangeException("value", "Only percent allowed!");
          }

          this._errorLimitUnit = value;
          // A unit change is audited under the "ErrorLimit" name, with the same number shown in
          // the old and the new unit.
          this.RegisterObjectChange("ErrorLimit", WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", this.ErrorLimit), old, string.Empty), WeightHelper.FormatMeasuredWeight(string.Format(CultureInfo.InvariantCulture, "{0:0.000}", this.ErrorLimit), value, string.Empty));
          this.OnPropertyChanged("ErrorLimitUnit");
        }
      }
    }

    /// <summary>
    /// Requests the reevaluation of the next internal adjustment due date.
    /// </summary>
    internal virtual void UpdateDueDate()
    {
      // Assigning null makes the DueDate setter compute the next due date from the current start
      // times.
      this.DueDate = null;
    }

    /// <summary>
    /// Returns the base for due date calculation.
    /// The base for adjustment due date calculation is start date of last successfully executed adjustment.
    /// If last adjustment was executed in future the current time is used
    /// to avoid delays because of defected systems clock.
    /// </summary>
    /// <returns>The base time for next adjustment due date calculation.</returns>
    private DateTime GetBaseForDueDateCalculation()
    {
      // The base is the last successful run, or the creation time if there was none. A base in the
      // future is replaced by now, so a clock that was set ahead cannot push the next adjustment
      // far away.
      var baseDate = this.LastExecutedSuccessfully ?? this.CreatedAt;
      if (baseDate > DateTime.Now)
      {
        baseDate = DateTime.Now;
      }

      return baseDate;
    }

    /// <summary>
    /// Returns the next due date based on the configured internal adjustment start time.
    /// </summary>
    /// <param name="baseDate">The base time for calculation.</param>
    /// <returns>The next calculated internal adjustment due date.</returns>
    private DateTime GetNextDueDate(DateTime baseDate)
    {
      TimeSpan? dueTime;

      // The configured times are sorted ascending with nulls dropped. This is only called when
      // HasStartTime is true, so times.First() always has an element.
      var times = new[] { this.StartTime1, this.StartTime2, this.StartTime3 }.Where(
        s => s != null).OrderBy(ts => ts.Value);

      // Take the first slot strictly after the base time of day; otherwise wrap to the earliest
      // slot. Example: slots 06:00 and 18:00 with a base of Tuesday 20:00 give 06:00, so Tuesday
      // 06:00 is the candidate.
      var nextTime = times.FirstOrDefault(ts => ts > baseDate.TimeOfDay);
      dueTime = nextTime != null ? nextTime.GetValueOrDefault() : times.First();

      var nextTimeDate = baseDate.Date.Add(dueTime.Value);

      // Move forward a day at a time until the candidate is not before the base and falls on an
      // allowed weekday. In the example, Tuesday 06:00 becomes Wednesday 06:00. If only Monday is
      // allowed, it becomes the following Monday 06:00. With Weekdays at zero, the day filter is
      // skipped.
      while (nextTimeDate < baseDate || (this.Weekdays != 0 && !IsContained(nextTimeDate.DayOfWeek, this.Weekdays)))
      {
        nextTimeDate = nextTimeDate.AddDays(1);
      }

      return nextTimeDate;
    }

    /// <summary>
    /// Determines whether [is contained] [the specified to test].
    /// </summary>
    /// <param name="toTest">To test.</param>
    /// <param name="days">The days.</param>
    /// <returns>
    /// <c>true</c> if [is contained] [the specified to test];
    /// otherwise, <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentOutOfRangeException">DayOfWeek is not a valid value.</exception>
    private static bool IsContained(DayOfWeek toTest, SchedulingWeekdays days)
    {
      // Maps a .NET DayOfWeek to its SchedulingWeekdays flag. The numeric values of the two enums
      // are not used to convert between them.
      switch (toTest)
      {
        case DayOfWeek.Monday:
          return ((int)days & (int)SchedulingWeekdays.Monday) != 0;
        case DayOfWeek.Tuesday:
          return ((int)days & (int)SchedulingWeekdays.Tuesday) != 0;
        case DayOfWeek.Wednesday:
          return ((int)days & (int)SchedulingWeekdays.Wednesday) != 0;
        case DayOfWeek.Thursday:
          return ((int)days & (int)SchedulingWeekdays.Thursday) != 0;
        case DayOfWeek.Friday:
          return ((int)days & (int)SchedulingWeekdays.Friday) != 0;
        case DayOfWeek.Saturday:
          return ((int)days & (int)SchedulingWeekdays.Saturday) != 0;
        case DayOfWeek.Sunday:
          return ((int)days & (int)SchedulingWeekdays.Sunday) != 0;
        default:
          throw new ArgumentOutOfRangeException("toTest");
      }
    }

    /// <summary>
    /// Checks if LFT mode is active. Throws an exception if LFT mode is active and configuration changed by user.
    /// </summary>
    protected void CheckLegalForTrade()
    {
      // Only changes made by the user are blocked. Updates wrapped in
      // SetTemperatureTriggerInternal pass through even in LFT mode.
      if (this.IsLegalForTrade && !this._internalUpdate)
      {
        throw new InvalidOperationException("LFT mode is active!");
      }
    }

    /// <summary>
    /// Applies the adjustment settings to the configuration.
    /// </summary>
    /// <param name="settings">
    /// The adjustment settings.
    /// </param>
    protected override void ApplySettings(IAdjustmentSettings settings)
    {
      this.BlockOnError = settings.BlockOnError;
      this.ShouldPrintToStrip = settings.ShouldPrintToStrip;
      this.ShouldPrintToOffice = settings.ShouldPrintToOffice;
      this.ShouldPrintToPdf = settings.ShouldPrintToPdf;
      this.ShouldExport = settings.ShouldExport;

      // Before the first StoreSettings call, the triggers are taken from the loadcell FACT
      // settings instead of the stored settings. StoreSettings sets this flag to true.
      var firstInternalAdjustmentExecution = !SystemSettings.Provider.GetProperty("FactAdjustmentConfigured", false);
      var loadcellSettings = ServiceLocator.Default.GetInstance<ILoadcellSettings>();

      if (firstInternalAdjustmentExecution)
      {
        // On the first setup, the leveling trigger is off no matter what is stored.
        this.StartAfterLeveling = false;
        this.ApplyDlcTriggerSettings(loadcellSettings, settings);
        // The triggers just taken from the loadcell are kept as the "last" triggers, so
        // ApplyLastAdjustmentTriggers can restore them later.
        this.StoreLastAdjustmentsTriggerConfiguration(settings);
      }
      else
      {
        // Start times and weekdays are assigned one at a time; each one recomputes the due date.
        this.SetTemperatureTrigger(loadcellSettings, settings);
        this.StartTime1 = settings.StartTime1;
        this.StartTime2 = settings.StartTime2;
        this.StartTime3 = settings.StartTime3;
        this.Weekdays = settings.Weekdays;
        this.StartAfterLeveling = settings.StartAfterLeveling;
      }

      this.AsFoundActive = settings.AsFoundActive;
      this.AsLeftActive = settings.AsLeftActive;
      this.WarnLimit = settings.WarnLimit;
      // The units are forced to percent, the only value their setters accept.
      this.WarnLimitUnit = WeightUnit.Percent;
      this.ErrorLimit = settings.ErrorLimit;
      this.ErrorLimitUnit = WeightUnit.Percent;
      // The base class applies its part after the fields specific to internal adjustment are set.
      base.ApplySettings(settings);
    }

    /// <summary>
    /// Sets internal adjustment configuration to legal for trade limits and takes over triggers from last DLC adjustment.
    /// The DLC adjustment can set some triggers to minimum to raise sensitive. When the LFT operation mode is set,
    /// the internal adjustment will be set to legal for trade limits.
    /// </summary>
    /// <param name="loadcellSettings">The loadcell settings.</param>
    /// <param name="settings">The system settings.</param>
    private void ApplyDlcTriggerSettings(ILoadcellSettings loadcellSettings, IAdjustmentSettings settings)
    {
      // This goes through the internal path so the FACT temperature trigger can be set even in LFT
      // mode.
      this.SetTemperatureTriggerInternal(loadcellSettings.IsFactTemperatureTriggerEnabled);

      var dayTime = loadcellSettings.FactTimeTrigger;
      // Index 0 to 2 of the FACT time trigger feed StartTime1 to StartTime3. A slot whose Status
      // is off becomes null. Without a FACT time trigger, the stored settings are used.
      this.StartTime1 = dayTime != null ? (dayTime.Status[0] ? new TimeSpan(dayTime.Hour[0], dayTime.Minute[0], 0) : (TimeSpan?)null) : settings.StartTime1;
      this.StartTime2 = dayTime != null ? (dayTime.Status[1] ? new TimeSpan(dayTime.Hour[1], dayTime.Minute[1], 0) : (TimeSpan?)null) : settings.StartTime2;
      this.StartTime3 = dayTime != null ? (dayTime.Status[2] ? new TimeSpan(dayTime.Hour[2], dayTime.Minute[2], 0) : (TimeSpan?)null) : settings.StartTime3;
      // The FACT day bits are cast straight to SchedulingWeekdays. A zero value falls back to the
      // stored weekdays, so the Weekdays setter never receives zero from here.
      this.Weekdays = dayTime != null && dayTime.DayOfWeek != 0 ? (SchedulingWeekdays)dayTime.DayOfWeek : settings.Weekdays;
    }

    /// <summary>
    /// Sets the temperature trigger from DLC settings in LFT mode.
    /// </summary>
    /// <param name="loadcellSettings">The loadcell settings.</param>
    /// <param name="settings">The settings.</param>
    private void SetTemperatureTrigger(ILoadcellSettings loadcellSettings, IAdjustmentSettings settings)
    {
      // In LFT mode the temperature trigger follows the loadcell FACT setting. Otherwise the
      // stored user setting is used.
      if (this.IsLegalForTrade)
      {
        this.SetTemperatureTriggerInternal(loadcellSettings.IsFactTemperatureTriggerEnabled);
      }
      else
      {
        this.StartAfterTemperatureChange = settings.StartAfterTemperatureChange;
      }
    }

    private void SetTemperatureTriggerInternal(bool setting)
    {
      // The flag is reset in finally, so an exception in the setter cannot leave the LFT check
      // turned off.
      this._internalUpdate = true;
      try
      {
        this.StartAfterTemperatureChange = setting;
      }
      finally
      {
        this._internalUpdate = false;
      }
    }

    /// <summary>
    /// Stores the entity properties to settings object.
    /// </summary>
    /// <param name="settings">The instance of the settings <see cref="IAdjustmentSettings" /> that will be assigned to.</param>
    protected override void StoreSettings(IAdjustmentSettings settings)
    {
      // Base settings are stored first; the fields below are then written over them.
      base.StoreSettings(settings);

      settings.BlockOnError = this.BlockOnError;
      settings.ShouldPrintToStrip = this.ShouldPrintToStrip;
      settings.ShouldPrintToOffice = this.ShouldPrintToOffice;
      settings.ShouldPrintToPdf = this.ShouldPrintToPdf;
      settings.ShouldExport = this.ShouldExport;
      settings.AsFoundActive = this.AsFoundActive;
      settings.AsLeftActive = this.AsLeftActive;
      settings.StartAfterLeveling = this.StartAfterLeveling;
      settings.StartAfterTemperatureChange = this.StartAfterTemperatureChange;
      settings.StartTime1 = this.StartTime1;
      settings.StartTime2 = this.StartTime2;
      settings.StartTime3 = this.StartTime3;
      settings.Weekdays = this.Weekdays;
      settings.WarnLimit = this.WarnLimit;
      settings.ErrorLimit = this.ErrorLimit;

      // Marks the FACT takeover as done, so later ApplySettings calls use the stored settings
      // instead.
      SystemSettings.Provider.SetProperty("FactAdjustmentConfigured", true);
      this.StoreLastAdjustmentsTriggerConfiguration(settings);

      settings.InternalAdjustmentProtocolTitle = this.ProtocolTitle;
      settings.InternalAdjustmentProtocolConfiguration = this.ProtocolConfiguration;
    }

    /// <summary>
    /// Stores the current triggers as last adjustment‘s trigger to settings object.
    /// </summary>
    /// <param name="settings">The instance of the settings <see cref="IAdjustmentSettings"/> that will be assigned to.</param>
    private void StoreLastAdjustmentsTriggerConfiguration(IAdjustmentSettings settings)
    {
      // When no trigger is on, the previously stored "last" triggers are kept. All three start
      // times are checked here.
      if (!this.StartAfterLeveling && !this.StartAfterTemperatureChange && !this.HasStartTime)
      {
        return;
      }

      settings.LastStartAfterLeveling = this.StartAfterLeveling;
      settings.LastStartAfterTemperatureChange = this.StartAfterTemperatureChange;
      settings.LastStartTime1 = this.StartTime1;
      settings.LastStartTime2 = this.StartTime2;
      settings.LastStartTime3 = this.StartTime3;
      settings.LastWeekdays = this.Weekdays;
    }

    /// <summary>
    /// Set current trigger settings from last adjustment stored configuration.
    /// </summary>
    public void ApplyLastAdjustmentTriggers()
    {
      this.StartAfterLeveling = this.AdjustmentSettings.LastStartAfterLeveling;
      // The temperature trigger is restored through the internal path, so this works in LFT mode.
      // The other setters still require configuration permission.
      this.SetTemperatureTriggerInternal(this.AdjustmentSettings.LastStartAfterTemperatureChange);
      this.StartTime1 = this.AdjustmentSettings.LastStartTime1;
      this.StartTime2 = this.AdjustmentSettings.LastStartTime2;
      this.StartTime3 = this.AdjustmentSettings.LastStartTime3;
      // Weekdays is set last. A stored value of zero makes the Weekdays setter throw.
      this.Weekdays = this.AdjustmentSettings.LastWeekdays;
    }

    /// <summary>
    /// Create an internal adjustment based on this configuration.
    /// </summary>
    /// <returns>The created adjustment.</returns>
    public override BaseAdjustment CreateAdjustment()
    {
      var doorAutomationService = ServiceLocator.Default.GetInstance<IDoorAutomationService>();
      return new InternalAdjustment(this, doorAutomationService);
    }

    /// <summary>
    /// Gets the default parts of the internal adjustment protocol section.
    /// </summary>
    /// <returns>List of AdjustmentProtocolPart</returns>
    /// <param name="section">The protocol section for that the parts should be returned.</param>
    protected override IEnumerable<AdjustmentProtocolPart> GetDefaultActiveProtocolParts(AdjustmentProtocolSection section)
    {
      var defaultParts = new List<AdjustmentProtocolPart>();

      // The parts from the base class come first, and the parts for this section are appended
      // after them.
      defaultParts.AddRange(base.GetDefaultActiveProtocolParts(section));
      switch (section)
      {
        case AdjustmentProtocolSection.AdjustmentLimits:
          defaultParts.Add(AdjustmentProtocolPart.WarningLimit);
          defaultParts.Add(AdjustmentProtocolPart.ControlLimit);
          break;
        case AdjustmentProtocolSection.Results:
          defaultParts.Add(AdjustmentProtocolPart.DeviationAsFound);
          defaultParts.Add(AdjustmentProtocolPart.DeviationAsLeft);
          defaultParts.Add(AdjustmentProtocolPart.ResultAsFound);
          defaultParts.Add(AdjustmentProtocolPart.ResultAsLeft);
          break;
        case AdjustmentProtocolSection.HeaderFooter:
        case AdjustmentProtocolSection.Balance:
        case AdjustmentProtocolSection.AdjustmentSummary:
        case AdjustmentProtocolSection.AdjustmentDetails:
        case AdjustmentProtocolSection.AdjustmentWeight:
          break;
        default:
          // Any section not listed here throws, so a new section value has to be added to this
          // switch.
          throw new ArgumentOutOfRangeException("Unknown protocol section: " + section);
      }

      return defaultParts;
    }

    /// <summary>
    /// Gets the key of the title, that is used, when nothing is configured, yet.
    /// </summary>
    protected override string DefaultProtocolTitleKey
    {
      get { return "{StripPrintoutInternalAdjustmentResultHeader}"; }
    }

    /// <summary>
    /// Gets the available parts for the adjustment limits section.
    /// </summary>
    private static ReadOnlyCollection<AdjustmentProtocolPart> AvailableAdjustmentLimitsParts
    {
      get
      {
        var result = new List<AdjustmentProtocolPart>
                       {
                         AdjustmentProtocolPart.WarningLimit,
                         AdjustmentProtocolPart.ControlLimit,
                       };

        // A new read-only list is built on each call, so callers cannot change the available
        // parts.
        return new ReadOnlyCollection<AdjustmentProtocolPart>(result);
      }
    }

    /// <summary>
    /// Gets the available parts for the results section.
    /// </summary>
    protected override ReadOnlyCollection<AdjustmentProtocolPart> AvailableResultsParts
    {
      get
      {
        var result = new List<AdjustmentProtocolPart>()
                       {
                         AdjustmentProtocolPart.DeviationAsFound,
                         AdjustmentProtocolPart.DeviationAsLeft,
                         AdjustmentProtocolPart.ResultAsFound,
                         AdjustmentProtocolPart.ResultAsLeft,
                       };
        // The internal result parts come before the parts added by the base class.
        result.AddRange(base.AvailableResultsParts);

        return new ReadOnlyCollection<AdjustmentProtocolPart>(result);
      }
    }

    /// <summary>
    /// Creates the not empty protocol section configurations provided by this entity.
    /// </summary>
    /// <returns>List&lt;IProtocolSectionConfiguration&lt;TSectionType, TPartType&gt;&gt;.</returns>
    [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
    protected override List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>> CreateProtocolSectionConfigurations()
    {
      var result = base.CreateProtocolSectionConfigurations();

      var additionalSections =
        new List<IProtocolSectionConfiguration<AdjustmentProtocolSection, AdjustmentProtocolPart>>
          {
            CreateProtocolSectionConfiguration(AdjustmentProtocolSection.AdjustmentLimits, AvailableAdjustmentLimitsParts),
          };
      // The adjustment limits section is appended after the sections created by the base class.
      result.AddRange(additionalSections);

      return result;
    }
  }
}
