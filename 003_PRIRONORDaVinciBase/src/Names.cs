/*
 * Holds string constants for worker names, service and creator registration names, file and
 * directory names, and model designations, so every caller uses one spelling. Because they are
 * const, each value is copied into the calling assembly when it is built. Callers must be rebuilt
 * after a value changes.
 */
namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Central place for all general names.
    /// </summary>
    public static class Names
    {
        /// <summary>
        /// In each worker constant below, the value is identical to the identifier, so a name
        /// written out by hand matches the constant.
        /// </summary>
        public const string BusinessWorker = "BusinessWorker";

        public const string BlockableBusinessWorker = "BlockableBusinessWorker";

        public const string GuiWorker = "GuiWorker";

        public const string DriverWorker = "DriverWorker";

        public const string UsbDriverWorker = "UsbDriverWorker";

        public const string CommunicationDriverWorker = "CommunicationDriverWorker";

        public const string DeviceWorker = "DeviceWorker";

        public const string OutputWorker = "OutputWorker";

        public const string CustomerMtSicsOutputWorker = "CustomerMtSicsOutputWorker";

        /// <summary>
        /// The name of the DLC Balance Driver instance group.
        /// </summary>
        public const string DlcDevice = "DlcDevice";

        /// <summary>
        /// The name of the config file for the DaVinci process.
        /// </summary>
        public const string DaVinciConfigFile = "DaVinci.config";

        /// <summary>
        /// The name of the ethernet adapter.
        /// </summary>
        public const string NetworkAdapterName = "SMSC95001";

        /// <summary>
        /// The value leaves out the trailing Name of the identifier. Compare against the constant,
        /// not against its identifier spelling.
        /// </summary>
        public const string MessageBoxGuiServiceLabXName = "MessageBoxGuiServiceLabX";

        public const string MessageBoxGuiServiceElevatedLoginName = "MessageBoxGuiServiceElevatedLogin";

        public const string StatusBarServiceStandaloneName = "StatusBarServiceStandalone";

        public const string StatusBarServiceLabXName = "StatusBarServiceLabX";

        public const string MessageBoxGuiServiceAdjustmentName = "MessageBoxGuiServiceAdjustment";

        public const string KeyConfiguratorLabX = "KeyConfiguratorLabX";

        public const string KeyConfiguratorStandalone = "KeyConfiguratorStandalone";

        public const string KeyConfiguratorProductionTerminal = "KeyConfiguratorProductionTerminal";

        /// <summary>
        /// Unlike the creator names around it, this identifier already includes AndActivator, and
        /// its value is identical to it.
        /// </summary>
        public const string StatusLightCreatorAndActivator = "StatusLightCreatorAndActivator";

        public const string LabXServerCreator = "LabXServerCreator";

        public const string UsbServicesCreator = "UsbServicesCreator";

        public const string LevelingMonitorCreator = "LevelingMonitorCreator";

        public const string DlcDeviceCreator = "DlcDeviceCreator";

        public const string BridgeCreator = "BridgeCreator";

        public const string DevicesCreator = "DevicesCreator";

        public const string McpDeviceCreator = "McpDeviceCreator";

        /// <summary>
        /// The value adds an AndActivator suffix that the identifier lacks.
        /// EngineeringDeviceResourceAccessCreator, DeviceLogResourceAccessCreator and
        /// DeviceStateResourceAccessCreator do the same, while TitrationInfrastructureCreator does
        /// not.
        /// </summary>
        public const string EngineeringResourceAccessCreator = "EngineeringResourceAccessCreatorAndActivator";

        public const string EngineeringDeviceResourceAccessCreator = "EngineeringDeviceResourceAccessCreatorAndActivator";

        public const string TitrationInfrastructureCreator = "TitrationInfrastructureCreator";

        public const string DeviceLogResourceAccessCreator = "DeviceLogResourceAccessCreatorAndActivator";

        public const string DeviceStateResourceAccessCreator = "DeviceStateResourceAccessCreatorAndActivator";

        public const string DoorAutomationCreator = "DoorAutomationCreator";

        /// <summary>
        /// The value is identical to the identifier, like the creator names that end in Creator.
        /// </summary>
        public const string StandaloneDoorConfiguration = "StandaloneDoorConfiguration";

        public const string DelayedStart = "DelayedStart";

        /// <summary>
        /// Name of the service that activates the weighing method infrastructure.
        /// </summary>
        public const string WeighingMethodInfrastructureActivator = "WeighingMethodInfrastructureActivator";

        /// <summary>
        /// The name of the piece counting custom unit.
        /// </summary>
        public const string PieceCountingCustomUnitName = "PCS";

        /// <summary>
        /// The two RFID reader names are identical to their identifiers and stay distinct from each
        /// other.
        /// </summary>
        public const string DosingRfidReader = "DosingRfidReader";

        public const string SmartScanRfidReader = "SmartScanRfidReader";

        public const string PowderHeadEventSource = "PowderHeadEventSource";
        public const string LiquidHeadEventSource = "LiquidHeadEventSource ";

        /// <summary>
        /// The value is identical to the identifier, which ends in LabX like the other LabX service
        /// names here.
        /// </summary>
        public const string DosingProcessFailureVisualizerLabX = "DosingProcessFailureVisualizerLabX";

        public const string SynerexAlnolorDirectoryName = "SYNEREX ALNOLOR";

        /// <summary>
        /// These model designations are plain strings, not enum values. A comparison with them
        /// follows whatever string comparison the caller uses, and string.Equals is case sensitive
        /// by default.
        /// </summary>
        public const string PowderDosingModelDesignation = "Q3";
        public const string LiquidDosingModelDesignation = "QLX3";
        public const string SampleChangerModelDesignation = "QS3";
    }
}
