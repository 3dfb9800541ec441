namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.QualityManagement;

    /// <summary>
    /// Load cell settings of a simulated balance: the balance mocks fill in the model's data, and
    /// the settings a user may change (weighing settings, custom units, operating mode, FACT, date)
    /// are kept here as the bridge would keep them.
    /// </summary>
    public class LoadcellSettingsMock : RpcDeviceMockBase, ILoadcellSettings
    {
        private readonly object _lock = new object();
        private readonly ICustomUnitValidator _customUnitValidator;
        private readonly Dictionary<CustomUnit, CustomUnitDefinition> _customUnits = new Dictionary<CustomUnit, CustomUnitDefinition>();
        private bool? _isLegalForTrade;
        private WeighingMode? _weighingMode;
        private EnvironmentMode? _environmentMode;
        private ValueReleaseMode? _valueReleaseMode;
        private bool? _automaticZeroDrift;
        private OperatingMode _operatingMode = OperatingMode.User;
        private MinWeighValues _minWeighValues;
        private DateTime _date;
        private short _localTimeOffset;

        public LoadcellSettingsMock(ICustomUnitValidator customUnitValidator)
        {
            _customUnitValidator = customUnitValidator;
            Date = DateTime.UtcNow;
            NextBatteryChangeDate = DateTime.UtcNow.AddYears(5);
            StabilityTimeout = 5000;
            SampleRate = 23;
            AdjustmentTolerance = 10;
            IsReadabilitySwitchable = true;
            IsAutomaticZeroDriftSwitchable = true;
            IsCustomDisplayUnitAvailable = true;
            BridgeSerialNumber = "B000000001";
            LoadcellId = "0";
            FactTimeTrigger = new FactDayTimeTrigger { Status = new bool[3], Hour = new byte[3], Minute = new byte[3] };
            SignalProcessingBlocks = new List<SignalProcessingBlock>();
            AvailableDisplayUnits = new List<WeightUnit>();
            AvailableReadabilities = new List<Readability>();
            AvailableWeighingModes = new List<WeighingMode>();
            AvailableEnvironmentModes = new List<EnvironmentMode>();
            AvailableValueReleaseModes = new List<ValueReleaseMode>();
        }

        public event EventHandler<EventArgs> DateTimeModified;

        /// <summary>
        /// Raised after <see cref="SetOperatingMode"/> changed the mode.
        /// </summary>
        public event EventHandler<EventArgs> OperatingModeChanged;

        /// <summary>
        /// Raised after <see cref="SetCustomUnit"/> set a custom unit.
        /// </summary>
        public event EventHandler<EventArgs> CustomUnitChanged;

        public BridgeType BalanceType { get; set; }

        public string BridgeType { get; set; }

        public string BalanceModelDesignation { get; set; }

        public string BridgeSubtype { get; set; }

        public string BridgeSerialNumber { get; set; }

        public string BridgeTdnr { get; set; }

        public string LoadcellId { get; set; }

        public IList<WeightUnit> AvailableDisplayUnits { get; set; }

        public bool IsCustomDisplayUnitAvailable { get; set; }

        public IList<Readability> AvailableReadabilities { get; set; }

        public IList<WeighingMode> AvailableWeighingModes { get; set; }

        public IList<EnvironmentMode> AvailableEnvironmentModes { get; set; }

        public IList<ValueReleaseMode> AvailableValueReleaseModes { get; set; }

        public IList<SignalProcessingBlock> SignalProcessingBlocks { get; set; }

        public DateTime Date
        {
            get { return _date; }
            set { _date = value; RaiseDateTimeModified(); }
        }

        public DateTime LocalDate
        {
            get { return Date.AddMinutes(LocalTimeOffset); }
        }

        public short LocalTimeOffset
        {
            get { return _localTimeOffset; }
            set { _localTimeOffset = value; RaiseDateTimeModified(); }
        }

        public DateTime NextBatteryChangeDate { get; set; }

        public int StabilityTimeout { get; set; }

        public WeightUnit DefinitionUnit { get; set; }

        public int DefinitionDP
        {
            get { return TotalRange.DecimalPlaces; }
        }

        public BalanceRange TotalRange { get; set; }

        public IList<BalanceRange> FineRanges { get; set; }

        public BalanceRange FinestRange { get; set; }

        public Range ZeroRange { get; set; }

        public WeighingMode WeighingMode
        {
            get { return _weighingMode ?? DefaultWeighingMode; }
        }

        public WeighingMode DefaultWeighingMode { get; set; }

        public EnvironmentMode EnvironmentMode
        {
            get { return _environmentMode ?? DefaultEnvironmentMode; }
        }

        public EnvironmentMode DefaultEnvironmentMode { get; set; }

        public ValueReleaseMode ValueReleaseMode
        {
            get { return _valueReleaseMode ?? DefaultValueReleaseMode; }
        }

        public ValueReleaseMode DefaultValueReleaseMode { get; set; }

        public byte BalancePrecision
        {
            get { return (byte)FinestRange.Precision; }
        }

        public decimal BalanceResolution
        {
            get { return FinestRange.Resolution; }
        }

        public bool IsReadabilitySwitchable { get; set; }

        public bool IsAutomaticZeroDriftSwitchable { get; set; }

        public bool AutomaticZeroDriftDefault { get; set; }

        public bool AutomaticZeroDrift
        {
            get { return _automaticZeroDrift ?? AutomaticZeroDriftDefault; }
        }

        public bool IsExternalAdjustmentAllowed { get; set; }

        /// <summary>
        /// The mock takes external adjustment weights from 0 g up to its capacity.
        /// </summary>
        public WeightValue MinExternalAdjustmentWeight
        {
            get { return new WeightValue(); }
        }

        public WeightValue MaxExternalAdjustmentWeight
        {
            get { return new WeightValue { Weight = (double)TotalRange.Range.Maximum, Unit = DefinitionUnit }; }
        }

        public bool IsInternalAdjustmentAllowed { get; set; }

        public bool IsFactTimeTriggerAllowed { get; set; }

        public FactDayTimeTrigger FactTimeTrigger { get; set; }

        public bool IsFactAllowed { get; set; }

        public bool IsFactSwitchable { get; set; }

        public bool IsFactEnabled { get; set; }

        public bool IsFactTemperatureTriggerEnabled { get; set; }

        public decimal FactTemperatureTriggerDeviation { get; set; }

        public AdjustmentMethod InternalAdjustmentMethod { get; set; }

        public AdjustmentMethod ExternalAdjustmentMethod { get; set; }

        public ushort AdjustmentTolerance { get; set; }

        public LftMode CurrentLftMode { get; set; }

        public LftMode ConfiguredLftMode { get; set; }

        /// <summary>
        /// Follows <see cref="CurrentLftMode"/> unless a model sets it.
        /// </summary>
        public bool IsLegalForTrade
        {
            get { return _isLegalForTrade ?? CurrentLftMode.IsLegalForTrade(); }
            set { _isLegalForTrade = value; }
        }

        public bool IsLegalForTradeConfigured
        {
            get { return ConfiguredLftMode.IsLegalForTrade(); }
        }

        public OperatingMode OperatingMode
        {
            get { return _operatingMode; }
        }

        public PositionFeetVariant PositionFeetVariant { get; set; }

        public InclinationControlBehavior InclinationControlBehavior { get; set; }

        public MinWeighMode MinWeighMode { get; set; }

        public MinWeighValues MinWeighValues
        {
            get { return _minWeighValues; }
        }

        public decimal SampleRate { get; set; }

        public void ReloadBridgeSerialNumber()
        {
        }

        public IList<SignalProcessingBlock> GetSignalProcessingBlocks(ushort[] blockIds)
        {
            return SignalProcessingBlocks.Where(block => blockIds.Contains(block.BlockId)).ToList();
        }

        public CustomUnitDefinition GetCustomUnit(CustomUnit customUnit)
        {
            lock (_lock)
            {
                CustomUnitDefinition definition;
                return _customUnits.TryGetValue(customUnit, out definition)
                    ? definition
                    : new CustomUnitDefinition(string.Empty, _customUnitValidator);
            }
        }

        public byte GetCustomUnitId(CustomUnit customUnit)
        {
            return (byte)customUnit;
        }

        public void SetCustomUnit(CustomUnit customUnit, CustomUnitDefinition customUnitDefinition)
        {
            lock (_lock)
            {
                _customUnits[customUnit] = customUnitDefinition;
            }

            var handler = CustomUnitChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void SetOperatingMode(OperatingMode mode)
        {
            if (_operatingMode == mode)
            {
                return;
            }

            _operatingMode = mode;
            var handler = OperatingModeChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public WeightValue GetInternalWeightsValue()
        {
            return new WeightValue { Weight = (double)TotalRange.Range.Maximum / 2, Unit = DefinitionUnit };
        }

        public void FormatApplicationStoragePartitions()
        {
        }

        public uint FormatStoragePartitions(uint partitions)
        {
            return partitions;
        }

        public void GetStoragePartitions(out uint availablePartitions, out uint corruptPartitions)
        {
            availablePartitions = 1;
            corruptPartitions = 0;
        }

        public void SetWeighingSettings(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation)
        {
            _environmentMode = environmentMode;
            _weighingMode = weighingMode;
            _valueReleaseMode = valueReleaseMode;
            _automaticZeroDrift = automaticZeroDriftCompensation;
            MinWeighMode = MinWeighMode.Deactivated;
        }

        public void SetMinWeighValues(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation, IMinWeighLimits minWeighLimits)
        {
            _minWeighValues = new MinWeighValues
            {
                EnvironmentMode = environmentMode,
                WeighingMode = weighingMode,
                ValueReleaseMode = valueReleaseMode,
                AutomaticZeroDrift = automaticZeroDriftCompensation,
                MinWeighLimits = minWeighLimits
            };
            // A profile's minimum weights are checked by the bridge until a profile without them is set.
            MinWeighMode = MinWeighMode.Activated;
        }

        private void RaiseDateTimeModified()
        {
            var handler = DateTimeModified;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        protected override void OnStart()
        {
        }

        protected override void OnShutdown()
        {
        }
    }
}
