namespace PRIRONOR.DaVinci.Devices.Loadcell
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Threading;
    using PRIRONOR.DaVinci.Devices.Balance;
    using PRIRONOR.DaVinci.Devices.Bridge;
    using PRIRONOR.DaVinci.Devices.Helpers;
    using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
    using PRIRONOR.DaVinci.Devices.MtRpc;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.QualityManagement;
    using PRIRONOR.Spectra.BaseFramework;
    using PRIRONOR.Spectra.MtRpc;
    using Range = PRIRONOR.DaVinci.Devices.Loadcell.Generated.Range;

    /// <summary>
    /// The settings of the weighing cell, read and written over its LoadcellSettings RPC interface. What the
    /// cell cannot change at run time (hardware identification, ranges, definition unit, available settings)
    /// is read once at start; everything else is read from the cell on each access.
    /// </summary>
    public class LoadcellSettings : RpcDeviceServiceBase, ILoadcellSettings
    {
        private readonly IRpcDispatcher _dispatcher;
        private readonly IWeightUnitConverter _weightUnitConverter;
        private readonly ICustomUnitValidator _customUnitValidator;
        private readonly ThreadSafeReference<ILoadcellSettingsProxy> _proxy = new ThreadSafeReference<ILoadcellSettingsProxy>();

        private BridgeHardware _bridgeHardware = new BridgeHardware();
        private BridgeType _balanceType;
        private WeightUnit _definitionUnit;
        private BalanceRange _totalRange;
        private IList<BalanceRange> _fineRanges = new List<BalanceRange>();
        private IList<WeightUnit> _availableDisplayUnits = new List<WeightUnit>();
        private IList<Readability> _availableReadabilities = new List<Readability>();
        private IList<WeighingMode> _availableWeighingModes = new List<WeighingMode>();
        private IList<EnvironmentMode> _availableEnvironmentModes = new List<EnvironmentMode>();
        private IList<ValueReleaseMode> _availableValueReleaseModes = new List<ValueReleaseMode>();

        public LoadcellSettings(IRpcDispatcher dispatcher, IWeightUnitConverter weightUnitConverter, ICustomUnitValidator customUnitValidator)
        {
            _dispatcher = dispatcher.ThrowIfNull("dispatcher");
            _weightUnitConverter = weightUnitConverter.ThrowIfNull("weightUnitConverter");
            _customUnitValidator = customUnitValidator.ThrowIfNull("customUnitValidator");
        }

        public event EventHandler<EventArgs> DateTimeModified;

        #region Additional informations

        public string BridgeType
        {
            get { return _bridgeHardware.BridgeType; }
        }

        /// <summary>
        /// The balance model designation, built from the bridge's designation and the terminal's.
        /// </summary>
        public string BalanceModelDesignation
        {
            get
            {
                return _balanceType == Bridge.BridgeType.Unknown
                    ? string.Empty
                    : BalanceModelDesignationBuilder.GetDesignation(_balanceType, _bridgeHardware.BridgeType, TypeDataSettings.TerminalModelDesignation);
            }
        }

        public string BridgeSubtype
        {
            get { return _bridgeHardware.BridgeSubType; }
        }

        public string BridgeSerialNumber
        {
            get { return _bridgeHardware.SerialNumber; }
        }

        public void ReloadBridgeSerialNumber()
        {
            _bridgeHardware = Execute(_proxy, proxy => proxy.GetBridgeHardware(), "GetBridgeHardware");
        }

        public string BridgeTdnr
        {
            get { return _bridgeHardware.TdNumber; }
        }

        public string LoadcellId
        {
            get { return _bridgeHardware.LoadcellId; }
        }

        public IList<WeightUnit> AvailableDisplayUnits
        {
            get { return _availableDisplayUnits; }
        }

        public bool IsCustomDisplayUnitAvailable
        {
            get { return _availableDisplayUnits.Contains(WeightUnit.Custom1) || _availableDisplayUnits.Contains(WeightUnit.Custom2); }
        }

        public IList<Readability> AvailableReadabilities
        {
            get { return _availableReadabilities; }
        }

        public IList<WeighingMode> AvailableWeighingModes
        {
            get { return _availableWeighingModes; }
        }

        public IList<EnvironmentMode> AvailableEnvironmentModes
        {
            get { return _availableEnvironmentModes; }
        }

        public IList<ValueReleaseMode> AvailableValueReleaseModes
        {
            get { return _availableValueReleaseModes; }
        }

        public DateTime Date
        {
            get { return Execute(_proxy, proxy => proxy.GetDateTime(), "GetDateTime").ToDateTime(); }
            set
            {
                Execute(_proxy, proxy => proxy.SetDateTime(value.ToSensorTimestamp()), "SetDateTime");
                RaiseDateTimeModified();
            }
        }

        public DateTime LocalDate
        {
            get { return Execute(_proxy, proxy => proxy.GetLocalDateTime(), "GetLocalDateTime").ToDateTime(); }
        }

        public short LocalTimeOffset
        {
            get { return Execute(_proxy, proxy => proxy.GetLocalTimeOffset(), "GetLocalTimeOffset"); }
            set
            {
                Execute(_proxy, proxy => proxy.SetLocalTimeOffset(value), "SetLocalTimeOffset");
                RaiseDateTimeModified();
            }
        }

        public DateTime NextBatteryChangeDate
        {
            get { return Execute(_proxy, proxy => proxy.GetNextBatteryChangeDate(), "GetNextBatteryChangeDate").ToDateTime(); }
            set { Execute(_proxy, proxy => proxy.SetNextBatteryChangeDate(value.ToSensorTimestamp()), "SetNextBatteryChangeDate"); }
        }

        public int StabilityTimeout
        {
            get { return Execute(_proxy, proxy => proxy.GetStabilityTimeout(), "GetStabilityTimeout"); }
        }

        public WeightUnit DefinitionUnit
        {
            get { return _definitionUnit; }
        }

        public int DefinitionDP
        {
            get { return TotalRange.DecimalPlaces; }
        }

        public BalanceRange TotalRange
        {
            get { return _totalRange; }
        }

        public IList<BalanceRange> FineRanges
        {
            get { return _fineRanges; }
        }

        /// <summary>
        /// The range with the smallest resolution; the total range when the cell has no fine ranges.
        /// </summary>
        public BalanceRange FinestRange
        {
            get { return _fineRanges.Count == 0 ? _totalRange : _fineRanges.OrderBy(range => range.Resolution).First(); }
        }

        public Range ZeroRange
        {
            get { return Execute(_proxy, proxy => proxy.GetZeroRange(), "GetZeroRange"); }
        }

        public IList<SignalProcessingBlock> GetSignalProcessingBlocks(ushort[] blockIds)
        {
            var states = Execute(_proxy, proxy => proxy.GetSignalProcessingBlockState(blockIds), "GetSignalProcessingBlockState");
            return blockIds.Select((id, i) => new SignalProcessingBlock(id, (SignalProcessingBlockState)states[i])).ToList();
        }

        public WeighingMode WeighingMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentWeighingMode(), "GetCurrentWeighingMode").CurrentMode; }
        }

        public WeighingMode DefaultWeighingMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentWeighingMode(), "GetCurrentWeighingMode").DefaultMode; }
        }

        public EnvironmentMode EnvironmentMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentEnvironmentMode(), "GetCurrentEnvironmentMode").CurrentMode; }
        }

        public EnvironmentMode DefaultEnvironmentMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentEnvironmentMode(), "GetCurrentEnvironmentMode").DefaultMode; }
        }

        public ValueReleaseMode ValueReleaseMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentValueReleaseMode(), "GetCurrentValueReleaseMode").CurrentMode; }
        }

        public ValueReleaseMode DefaultValueReleaseMode
        {
            get { return Execute(_proxy, proxy => proxy.GetCurrentValueReleaseMode(), "GetCurrentValueReleaseMode").DefaultMode; }
        }

        public byte BalancePrecision
        {
            get { return (byte)FinestRange.Precision; }
        }

        public decimal BalanceResolution
        {
            get { return FinestRange.Resolution; }
        }

        public bool IsReadabilitySwitchable
        {
            get { return Execute(_proxy, proxy => proxy.GetReadabilitySwitchable(), "GetReadabilitySwitchable"); }
        }

        public bool IsAutomaticZeroDriftSwitchable
        {
            get { return Execute(_proxy, proxy => proxy.GetAutomaticZeroDriftSwitchable(), "GetAutomaticZeroDriftSwitchable"); }
        }

        public bool AutomaticZeroDriftDefault
        {
            get { return Execute(_proxy, proxy => proxy.GetAutomaticZeroDriftDefault(), "GetAutomaticZeroDriftDefault"); }
        }

        public bool AutomaticZeroDrift
        {
            get { return Execute(_proxy, proxy => proxy.GetAutomaticZeroDrift(), "GetAutomaticZeroDrift"); }
        }

        public CustomUnitDefinition GetCustomUnit(CustomUnit customUnit)
        {
            var result = Execute(_proxy, proxy => proxy.GetCustomUnit(customUnit), "GetCustomUnit");
            return new CustomUnitDefinition(result.Data, _customUnitValidator);
        }

        public byte GetCustomUnitId(CustomUnit customUnit)
        {
            return Execute(_proxy, proxy => proxy.GetCustomUnit(customUnit), "GetCustomUnit").CustomUnitId;
        }

        public void SetCustomUnit(CustomUnit customUnit, CustomUnitDefinition customUnitDefinition)
        {
            customUnitDefinition.ThrowIfNull("customUnitDefinition");
            Execute(_proxy, proxy => proxy.SetCustomUnit(customUnit, customUnitDefinition.Data), "SetCustomUnit");
        }

        #endregion

        #region Scale adjustment settings

        public bool IsExternalAdjustmentAllowed
        {
            get { return AdjustmentSettings.ExternalAdjustmentAllowed; }
        }

        public WeightValue MinExternalAdjustmentWeight
        {
            get { return AdjustmentSettings.MinimalExternalAdjustmentWeight; }
        }

        public WeightValue MaxExternalAdjustmentWeight
        {
            get { return AdjustmentSettings.MaximalExternalAdjustmentWeight; }
        }

        public bool IsInternalAdjustmentAllowed
        {
            get { return AdjustmentSettings.InternalAdjustmentAllowed; }
        }

        public bool IsFactTimeTriggerAllowed
        {
            get { return AdjustmentSettings.TimeTriggerAllowed; }
        }

        public FactDayTimeTrigger FactTimeTrigger
        {
            get { return Execute(_proxy, proxy => proxy.GetFactDayTimeTrigger(), "GetFactDayTimeTrigger"); }
            set { Execute(_proxy, proxy => proxy.SetFactDayTimeTrigger(value), "SetFactDayTimeTrigger"); }
        }

        public bool IsFactAllowed
        {
            get { return AdjustmentSettings.FactAllowed; }
        }

        public bool IsFactSwitchable
        {
            get { return AdjustmentSettings.FactSwitchable; }
        }

        public bool IsFactEnabled
        {
            get { return Execute(_proxy, proxy => proxy.GetFactEnabled(), "GetFactEnabled"); }
            set { Execute(_proxy, proxy => proxy.SetFactEnabled(value), "SetFactEnabled"); }
        }

        public bool IsFactTemperatureTriggerEnabled
        {
            get { return Execute(_proxy, proxy => proxy.GetFactTempTrigger(), "GetFactTempTrigger"); }
            set { Execute(_proxy, proxy => proxy.SetFactTempTrigger(value), "SetFactTempTrigger"); }
        }

        public decimal FactTemperatureTriggerDeviation
        {
            get { return (decimal)AdjustmentSettings.FactTemperatureDeviation; }
        }

        public AdjustmentMethod InternalAdjustmentMethod
        {
            get { return AdjustmentSettings.InternalAdjustmentMethod; }
        }

        public AdjustmentMethod ExternalAdjustmentMethod
        {
            get { return AdjustmentSettings.ExternalAdjustmentMethod; }
        }

        public ushort AdjustmentTolerance
        {
            get { return AdjustmentSettings.AdjustmentTolerance; }
        }

        private AvailableAdjustmentSettings AdjustmentSettings
        {
            get { return Execute(_proxy, proxy => proxy.GetAvailableAdjustmentSettings(), "GetAvailableAdjustmentSettings"); }
        }

        #endregion

        #region Legal for trade

        public LftMode CurrentLftMode
        {
            get { return Execute(_proxy, proxy => proxy.GetLftMode(), "GetLftMode").CurrentLftMode; }
        }

        public LftMode ConfiguredLftMode
        {
            get { return Execute(_proxy, proxy => proxy.GetLftMode(), "GetLftMode").ConfiguredLftMode; }
        }

        public bool IsLegalForTrade
        {
            get { return CurrentLftMode.IsLegalForTrade(); }
        }

        public bool IsLegalForTradeConfigured
        {
            get { return ConfiguredLftMode.IsLegalForTrade(); }
        }

        #endregion

        #region Various

        public OperatingMode OperatingMode
        {
            get { return Execute(_proxy, proxy => proxy.GetOperatingMode(), "GetOperatingMode"); }
        }

        public void SetOperatingMode(OperatingMode mode)
        {
            Execute(_proxy, proxy => proxy.SetOperatingMode(mode), "SetOperatingMode");
        }

        public WeightValue GetInternalWeightsValue()
        {
            return Execute(_proxy, proxy => proxy.GetInternalAdjustmentWeights(), "GetInternalAdjustmentWeights");
        }

        public void FormatApplicationStoragePartitions()
        {
            Execute(_proxy, proxy => proxy.FormatApplicationStoragePartitions(), "FormatApplicationStoragePartitions");
        }

        public uint FormatStoragePartitions(uint partitions)
        {
            return Execute(_proxy, proxy => proxy.FormatStoragePartitions(partitions), "FormatStoragePartitions");
        }

        public void GetStoragePartitions(out uint availablePartitions, out uint corruptPartitions)
        {
            var result = Execute(_proxy, proxy => proxy.GetStoragePartitions(), "GetStoragePartitions");
            availablePartitions = result.AvailablePartitions;
            corruptPartitions = result.CorruptPartitions;
        }

        public PositionFeetVariant PositionFeetVariant
        {
            get { return Execute(_proxy, proxy => proxy.GetPositionFeetVariant(), "GetPositionFeetVariant"); }
            set { Execute(_proxy, proxy => proxy.SetPositionFeetVariant(value), "SetPositionFeetVariant"); }
        }

        public InclinationControlBehavior InclinationControlBehavior
        {
            get { return Execute(_proxy, proxy => proxy.GetInclinationControlBehavior(), "GetInclinationControlBehavior"); }
            set { Execute(_proxy, proxy => proxy.SetInclinationControlBehavior(value), "SetInclinationControlBehavior"); }
        }

        public MinWeighMode MinWeighMode
        {
            get { return Execute(_proxy, proxy => proxy.GetMinWeighMode(), "GetMinWeighMode"); }
        }

        public MinWeighValues MinWeighValues
        {
            get
            {
                var result = Execute(_proxy, proxy => proxy.GetMinWeighValues(), "GetMinWeighValues");
                return new MinWeighValues
                {
                    EnvironmentMode = result.Settings.Environment,
                    WeighingMode = result.Settings.Weighing,
                    ValueReleaseMode = result.Settings.ValueRelease,
                    AutomaticZeroDrift = result.Settings.AutomaticZeroDrift,
                    MinWeighLimits = new MinWeighLimits(result.TareWeights, result.MinWeights, _definitionUnit, _weightUnitConverter)
                };
            }
        }

        public decimal SampleRate
        {
            get { return (decimal)Execute(_proxy, proxy => proxy.GetSampleRate(), "GetSampleRate"); }
        }

        public void SetWeighingSettings(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation)
        {
            Execute(_proxy, proxy => proxy.SetCurrentEnvironmentMode(environmentMode), "SetCurrentEnvironmentMode");
            Execute(_proxy, proxy => proxy.SetCurrentWeighingMode(weighingMode), "SetCurrentWeighingMode");
            Execute(_proxy, proxy => proxy.SetCurrentValueReleaseMode(valueReleaseMode), "SetCurrentValueReleaseMode");
            Execute(_proxy, proxy => proxy.SetAutomaticZeroDrift(automaticZeroDriftCompensation), "SetAutomaticZeroDrift");
        }

        public void SetMinWeighValues(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation, IMinWeighLimits minWeighLimits)
        {
            var limits = new MinWeighLimits(minWeighLimits.ThrowIfNull("minWeighLimits"), _definitionUnit, _weightUnitConverter);
            var settings = new MinWeighSettings
            {
                Environment = environmentMode,
                Weighing = weighingMode,
                ValueRelease = valueReleaseMode,
                AutomaticZeroDrift = automaticZeroDriftCompensation
            };
            Execute(_proxy, proxy => proxy.SetMinWeighValues(limits.TareWeights, limits.MinWeights, settings), "SetMinWeighValues");
        }

        #endregion

        protected override RpcDeviceServiceStartResult OnStarting(IRpcDeviceLookup rpcDeviceLookup)
        {
            var device = rpcDeviceLookup.LookupSingle(LoadcellSettingsProxy.LoadcellSettingsInterfaceId, LoadcellSettingsProxy.LoadcellSettingsInterfaceVersion);
            if (device == null)
            {
                Logger.Error("No single device implementing the LoadcellSettings interface");
                return rpcDeviceLookup.LookupSingle(LoadcellSettingsProxy.LoadcellSettingsInterfaceId) != null
                    ? RpcDeviceServiceStartResult.IncompatibleInterfaceVersion
                    : RpcDeviceServiceStartResult.MissingInterface;
            }

            var proxy = new LoadcellSettingsProxy(device.NodeId, _dispatcher);
            _proxy.Set(proxy);
            try
            {
                _balanceType = DeviceInfo.ConvertDeviceTypeToBridgeType(device.DeviceType);
                _bridgeHardware = proxy.GetBridgeHardware();
                _definitionUnit = proxy.GetDefinitionUnit();
                var totalRangeData = proxy.GetTotalRange();
                _totalRange = new BalanceRange(totalRangeData);
                var numberOfFineRanges = proxy.GetNumberOfFineRanges();
                _fineRanges = Enumerable.Range(0, numberOfFineRanges)
                    .Select(i => new BalanceRange(proxy.GetFineRange((byte)i), totalRangeData))
                    .ToList();
                _availableDisplayUnits = AvailableValues(proxy, SettingType.AvailableDisplayHostUnits, value => (WeightUnit)value);
                _availableReadabilities = AvailableValues(proxy, SettingType.AvailableReadabilities, value => (Readability)value);
                _availableWeighingModes = AvailableValues(proxy, SettingType.AvailableWeighingMode, value => (WeighingMode)value);
                _availableEnvironmentModes = AvailableValues(proxy, SettingType.AvailableEnvironmentMode, value => (EnvironmentMode)value);
                _availableValueReleaseModes = AvailableValues(proxy, SettingType.AvailableValueReleaseMode, value => (ValueReleaseMode)value);
            }
            catch (RpcException e)
            {
                Logger.Error("Reading the loadcell settings failed", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }
            catch (TimeoutException e)
            {
                Logger.Error("Reading the loadcell settings timed out", e);
                return RpcDeviceServiceStartResult.InitializationError;
            }

            return RpcDeviceServiceStartResult.Success;
        }

        protected override void OnShuttingDown()
        {
            ReleaseResources();
        }

        protected override void ReleaseResources()
        {
            _proxy.Release();
        }

        private static IList<T> AvailableValues<T>(ILoadcellSettingsProxy proxy, SettingType setting, Func<ushort, T> convert)
        {
            return (proxy.GetAvailableSettingValues(setting) ?? new ushort[0]).Select(convert).ToList();
        }

        private void RaiseDateTimeModified()
        {
            var handler = DateTimeModified;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
