namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
    #region ILoadcellSettingsProxy

    [System.CodeDom.Compiler.GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
    public interface ILoadcellSettingsProxy : PRIRONOR.Spectra.MtRpc.IProxy
    {
        #region methods

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetLftModeResult GetLftMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetLftModeResult GetLftMode(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetDateTime();
        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetDateTime(System.Nullable<System.Int32> millisecondsTimeout);
        void SetDateTime(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp dateTime);
        void SetDateTime(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp dateTime, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.BridgeHardware GetBridgeHardware();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.BridgeHardware GetBridgeHardware(System.Nullable<System.Int32> millisecondsTimeout);

        System.UInt16[] GetAvailableSettingValues(PRIRONOR.DaVinci.Devices.Loadcell.Generated.SettingType setting);
        System.UInt16[] GetAvailableSettingValues(PRIRONOR.DaVinci.Devices.Loadcell.Generated.SettingType setting, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.RangeData GetTotalRange();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.RangeData GetTotalRange(System.Nullable<System.Int32> millisecondsTimeout);

        System.Byte GetNumberOfFineRanges();
        System.Byte GetNumberOfFineRanges(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.RangeData GetFineRange(System.Byte rangeIndex);
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.RangeData GetFineRange(System.Byte rangeIndex, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentWeighingModeResult GetCurrentWeighingMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentWeighingModeResult GetCurrentWeighingMode(System.Nullable<System.Int32> millisecondsTimeout);
        void SetCurrentWeighingMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.WeighingMode mode);
        void SetCurrentWeighingMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.WeighingMode mode, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentEnvironmentModeResult GetCurrentEnvironmentMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentEnvironmentModeResult GetCurrentEnvironmentMode(System.Nullable<System.Int32> millisecondsTimeout);
        void SetCurrentEnvironmentMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.EnvironmentMode mode);
        void SetCurrentEnvironmentMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.EnvironmentMode mode, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentValueReleaseModeResult GetCurrentValueReleaseMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCurrentValueReleaseModeResult GetCurrentValueReleaseMode(System.Nullable<System.Int32> millisecondsTimeout);
        void SetCurrentValueReleaseMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.ValueReleaseMode mode);
        void SetCurrentValueReleaseMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.ValueReleaseMode mode, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit GetDefinitionUnit();
        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit GetDefinitionUnit(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCustomUnitResult GetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit);
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetCustomUnitResult GetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, System.Nullable<System.Int32> millisecondsTimeout);

        System.Byte SetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnitData data);
        System.Byte SetCustomUnit(PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnit customUnit, PRIRONOR.DaVinci.Devices.Loadcell.Generated.CustomUnitData data, System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetReadabilitySwitchable();
        System.Boolean GetReadabilitySwitchable(System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetAutomaticZeroDriftSwitchable();
        System.Boolean GetAutomaticZeroDriftSwitchable(System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetAutomaticZeroDrift();
        System.Boolean GetAutomaticZeroDrift(System.Nullable<System.Int32> millisecondsTimeout);
        void SetAutomaticZeroDrift(System.Boolean on);
        void SetAutomaticZeroDrift(System.Boolean on, System.Nullable<System.Int32> millisecondsTimeout);

        System.Int32 GetStabilityTimeout();
        System.Int32 GetStabilityTimeout(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior GetInclinationControlBehavior();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior GetInclinationControlBehavior(System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetAutomaticZero();
        System.Boolean GetAutomaticZero(System.Nullable<System.Int32> millisecondsTimeout);
        void SetAutomaticZero(System.Boolean on);
        void SetAutomaticZero(System.Boolean on, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticZeroConfig();
        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticZeroConfig(System.Nullable<System.Int32> millisecondsTimeout);
        void SetAutomaticZeroConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold);
        void SetAutomaticZeroConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold, System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetAutomaticTare();
        System.Boolean GetAutomaticTare(System.Nullable<System.Int32> millisecondsTimeout);
        void SetAutomaticTare(System.Boolean on);
        void SetAutomaticTare(System.Boolean on, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticTareConfig();
        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetAutomaticTareConfig(System.Nullable<System.Int32> millisecondsTimeout);
        void SetAutomaticTareConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold);
        void SetAutomaticTareConfig(PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue threshold, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.AvailableAdjustmentSettings GetAvailableAdjustmentSettings();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.AvailableAdjustmentSettings GetAvailableAdjustmentSettings(System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetFactEnabled();
        System.Boolean GetFactEnabled(System.Nullable<System.Int32> millisecondsTimeout);
        void SetFactEnabled(System.Boolean enabled);
        void SetFactEnabled(System.Boolean enabled, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.FactDayTimeTrigger GetFactDayTimeTrigger();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.FactDayTimeTrigger GetFactDayTimeTrigger(System.Nullable<System.Int32> millisecondsTimeout);
        void SetFactDayTimeTrigger(PRIRONOR.DaVinci.Devices.Loadcell.Generated.FactDayTimeTrigger config);
        void SetFactDayTimeTrigger(PRIRONOR.DaVinci.Devices.Loadcell.Generated.FactDayTimeTrigger config, System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetFactTempTrigger();
        System.Boolean GetFactTempTrigger(System.Nullable<System.Int32> millisecondsTimeout);
        void SetFactTempTrigger(System.Boolean enabled);
        void SetFactTempTrigger(System.Boolean enabled, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode GetOperatingMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode GetOperatingMode(System.Nullable<System.Int32> millisecondsTimeout);
        void SetOperatingMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode operatingMode);
        void SetOperatingMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.OperatingMode operatingMode, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetInternalAdjustmentWeights();
        PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue GetInternalAdjustmentWeights(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetStoragePartitionsResult GetStoragePartitions();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetStoragePartitionsResult GetStoragePartitions(System.Nullable<System.Int32> millisecondsTimeout);

        System.UInt32 FormatStoragePartitions(System.UInt32 partitions);
        System.UInt32 FormatStoragePartitions(System.UInt32 partitions, System.Nullable<System.Int32> millisecondsTimeout);

        void FormatApplicationStoragePartitions();
        void FormatApplicationStoragePartitions(System.Nullable<System.Int32> millisecondsTimeout);

        void SetInclinationControlBehavior(PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior inclinationControlBehavior);
        void SetInclinationControlBehavior(PRIRONOR.DaVinci.Devices.Loadcell.Generated.InclinationControlBehavior inclinationControlBehavior, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetNextBatteryChangeDate();
        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetNextBatteryChangeDate(System.Nullable<System.Int32> millisecondsTimeout);
        void SetNextBatteryChangeDate(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp changeDate);
        void SetNextBatteryChangeDate(PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp changeDate, System.Nullable<System.Int32> millisecondsTimeout);

        System.Byte[] GetSignalProcessingBlockState(System.UInt16[] blockIds);
        System.Byte[] GetSignalProcessingBlockState(System.UInt16[] blockIds, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighMode GetMinWeighMode();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighMode GetMinWeighMode(System.Nullable<System.Int32> millisecondsTimeout);
        void SetMinWeighMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighMode minWeighMode);
        void SetMinWeighMode(PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighMode minWeighMode, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetMinWeighValuesResult GetMinWeighValues();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.GetMinWeighValuesResult GetMinWeighValues(System.Nullable<System.Int32> millisecondsTimeout);
        void SetMinWeighValues(System.Single[] tareWeights, System.Single[] minWeights, PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighSettings settings);
        void SetMinWeighValues(System.Single[] tareWeights, System.Single[] minWeights, PRIRONOR.DaVinci.Devices.Loadcell.Generated.MinWeighSettings settings, System.Nullable<System.Int32> millisecondsTimeout);

        System.Boolean GetAutomaticZeroDriftDefault();
        System.Boolean GetAutomaticZeroDriftDefault(System.Nullable<System.Int32> millisecondsTimeout);

        System.Int16 GetLocalTimeOffset();
        System.Int16 GetLocalTimeOffset(System.Nullable<System.Int32> millisecondsTimeout);
        void SetLocalTimeOffset(System.Int16 offset);
        void SetLocalTimeOffset(System.Int16 offset, System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetLocalDateTime();
        PRIRONOR.DaVinci.Devices.MtRpc.Common.SensorTimestamp GetLocalDateTime(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.PositionFeetVariant GetPositionFeetVariant();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.PositionFeetVariant GetPositionFeetVariant(System.Nullable<System.Int32> millisecondsTimeout);
        void SetPositionFeetVariant(PRIRONOR.DaVinci.Devices.Loadcell.Generated.PositionFeetVariant positionFeetVariant);
        void SetPositionFeetVariant(PRIRONOR.DaVinci.Devices.Loadcell.Generated.PositionFeetVariant positionFeetVariant, System.Nullable<System.Int32> millisecondsTimeout);

        System.Double GetSampleRate();
        System.Double GetSampleRate(System.Nullable<System.Int32> millisecondsTimeout);

        PRIRONOR.DaVinci.Devices.Loadcell.Generated.Range GetZeroRange();
        PRIRONOR.DaVinci.Devices.Loadcell.Generated.Range GetZeroRange(System.Nullable<System.Int32> millisecondsTimeout);

        #endregion
    }

    #endregion
}
