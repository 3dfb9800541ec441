namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated {
    using PRIRONOR.Spectra.MtRpc;
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.Serialization.Formatters.Binary;
    using PRIRONOR.DaVinci.Devices;
    using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
    using PRIRONOR.DaVinci.Devices.MtRpc.Applications;
    using PRIRONOR.DaVinci.Devices.MtRpc.Configuration;
    using PRIRONOR.DaVinci.Devices.MtRpc.DeviceConfiguration;
    using PRIRONOR.DaVinci.Devices.MtRpc.Display;
    using PRIRONOR.DaVinci.Devices.MtRpc.Printing;
    using PRIRONOR.DaVinci.Devices.MtRpc.Scale;
    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    
    public partial class LoadcellSettingsProxy : ProxyBase, ILoadcellSettingsProxy {
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        private Exception CreateException(short exceptionId) {
            short exceptionMarshalId;
            exceptionMarshalId = exceptionId;
            if ((exceptionMarshalId == 1024)) {
                return new LoadcellSettingsUnknownErrorException();
            }
            if ((exceptionMarshalId == 1025)) {
                return new LoadcellSettingsCommandNotSupportedException();
            }
            if ((exceptionMarshalId == 1026)) {
                return new LoadcellSettingsInvalidParamException();
            }
            if ((exceptionMarshalId == 1027)) {
                return new LoadcellSettingsOperationRefusedException();
            }
            if ((exceptionMarshalId == 1028)) {
                return new LoadcellSettingsNotStoredException();
            }
            if ((exceptionMarshalId == 1029)) {
                return new LoadcellSettingsReadErrorException();
            }
            if ((exceptionMarshalId == 1030)) {
                return new LoadcellSettingsOperationRefusedLftException();
            }
            return ProxyBase.CreateFrameworkException(exceptionId);
        }
        
        [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
        protected override void Dispose(bool disposing) {
            if (! this._disposed) {
                if (disposing) {
                    this._getLftModeWaitHandle.Dispose();
                    this._getDateTimeWaitHandle.Dispose();
                    this._setDateTimeWaitHandle.Dispose();
                    this._getBridgeHardwareWaitHandle.Dispose();
                    this._getAvailableSettingValuesWaitHandle.Dispose();
                    this._getTotalRangeWaitHandle.Dispose();
                    this._getNumberOfFineRangesWaitHandle.Dispose();
                    this._getFineRangeWaitHandle.Dispose();
                    this._getCurrentWeighingModeWaitHandle.Dispose();
                    this._setCurrentWeighingModeWaitHandle.Dispose();
                    this._getCurrentEnvironmentModeWaitHandle.Dispose();
                    this._setCurrentEnvironmentModeWaitHandle.Dispose();
                    this._getCurrentValueReleaseModeWaitHandle.Dispose();
                    this._setCurrentValueReleaseModeWaitHandle.Dispose();
                    this._getDefinitionUnitWaitHandle.Dispose();
                    this._getCustomUnitWaitHandle.Dispose();
                    this._setCustomUnitWaitHandle.Dispose();
                    this._getReadabilitySwitchableWaitHandle.Dispose();
                    this._getAutomaticZeroDriftSwitchableWaitHandle.Dispose();
                    this._getAutomaticZeroDriftWaitHandle.Dispose();
                    this._setAutomaticZeroDriftWaitHandle.Dispose();
                    this._getStabilityTimeoutWaitHandle.Dispose();
                    this._getInclinationControlBehaviorWaitHandle.Dispose();
                    this._getAutomaticZeroWaitHandle.Dispose();
                    this._setAutomaticZeroWaitHandle.Dispose();
                    this._getAutomaticZeroConfigWaitHandle.Dispose();
                    this._setAutomaticZeroConfigWaitHandle.Dispose();
                    this._getAutomaticTareWaitHandle.Dispose();
                    this._setAutomaticTareWaitHandle.Dispose();
                    this._getAutomaticTareConfigWaitHandle.Dispose();
                    this._setAutomaticTareConfigWaitHandle.Dispose();
                    this._getAvailableAdjustmentSettingsWaitHandle.Dispose();
                    this._getFactEnabledWaitHandle.Dispose();
                    this._setFactEnabledWaitHandle.Dispose();
                    this._getFactDayTimeTriggerWaitHandle.Dispose();
                    this._setFactDayTimeTriggerWaitHandle.Dispose();
                    this._getFactTempTriggerWaitHandle.Dispose();
                    this._setFactTempTriggerWaitHandle.Dispose();
                    this._getOperatingModeWaitHandle.Dispose();
                    this._setOperatingModeWaitHandle.Dispose();
                    this._getInternalAdjustmentWeightsWaitHandle.Dispose();
                    this._getStoragePartitionsWaitHandle.Dispose();
                    this._formatStoragePartitionsWaitHandle.Dispose();
                    this._formatApplicationStoragePartitionsWaitHandle.Dispose();
                    this._setInclinationControlBehaviorWaitHandle.Dispose();
                    this._getNextBatteryChangeDateWaitHandle.Dispose();
                    this._setNextBatteryChangeDateWaitHandle.Dispose();
                    this._getSignalProcessingBlockStateWaitHandle.Dispose();
                    this._getMinWeighModeWaitHandle.Dispose();
                    this._setMinWeighModeWaitHandle.Dispose();
                    this._getMinWeighValuesWaitHandle.Dispose();
                    this._setMinWeighValuesWaitHandle.Dispose();
                    this._getAutomaticZeroDriftDefaultWaitHandle.Dispose();
                    this._getLocalTimeOffsetWaitHandle.Dispose();
                    this._setLocalTimeOffsetWaitHandle.Dispose();
                    this._getLocalDateTimeWaitHandle.Dispose();
                    this._getPositionFeetVariantWaitHandle.Dispose();
                    this._setPositionFeetVariantWaitHandle.Dispose();
                    this._getSampleRateWaitHandle.Dispose();
                    this._getZeroRangeWaitHandle.Dispose();
                }
                this._disposed = true;
            }
            base.Dispose(disposing);
        }
    }
}
