/*
 * Builds the balance description objects that the LabX data service returns: identity and software
 * versions, weighing ranges, adjustment capabilities, maintenance dates, legal and alibi
 * capabilities, status and dosing module details. The class holds only the readonly references
 * passed to its constructor. Each public getter reads those services, the loadcell settings and
 * the static settings at call time and returns a new contract object, so the getters need no
 * particular call order. Private helpers turn loadcell range, readability and legal-for-trade
 * settings into the contract's enums and RPC decimals, and look up serial numbers through the
 * device configuration service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.BusinessLogic.AlibiMemory;
using PRIRONOR.DaVinci.BusinessLogic.FirmwareUpdate.CommonWithUpdater;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.BusinessLogic.SmartSens;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using AdjustmentType = PRIRONOR.DaVinci.Base.AdjustmentType;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.DataService
{
    /// <summary>
    /// Gathers the answers to LabX queries about the balance from the loadcell settings, bridge
    /// information, adjustment history and device configuration, without changing any of them.
    /// </summary>
    internal class BalanceProperties
    {
        /// <summary>
        /// Every field is assigned once in the constructor without null checks. Only the alibi
        /// memory and static detection references are tested for null, in GetCapabilities, so a
        /// null in any other field fails when the getter that uses it runs.
        /// </summary>
        private readonly ILoadcell _loadcell;
        private readonly ILoadcellSettings _loadcellSettings;
        private readonly IWeighingService _weighingService;
        private readonly ISmartSensService _smartSens;
        private readonly IDoorService _doorService;
        private readonly IAdjustmentService _adjustmentService;
        private readonly IProductSoftwareInfo _softwareInfo;
        private readonly IBridgeInfo _bridgeInfo;
        private readonly IAlibiMemoryService _alibiMemory;
        private readonly IStaticDetectionService _readOnlyStaticDetectionService;
        private readonly ISampleChangerService _sampleChangerService;
        private readonly IDeviceConfigurationService _deviceConfigurationService;

        public BalanceProperties(ILoadcell loadcell, ILoadcellSettings loadcellSettings, IWeighingService weighingService,
            ISmartSensService smartSens, IDoorService doorService, IAdjustmentService adjustmentService,
            IProductSoftwareInfo softwareInfo, IBridgeInfo bridgeInfo, IAlibiMemoryService alibiMemory,
            IStaticDetectionService readOnlyStaticDetectionService, ISampleChangerService sampleChangerService,
            IDeviceConfigurationService deviceConfigurationService)
        {
            this._loadcell = loadcell;
            this._loadcellSettings = loadcellSettings;
            this._weighingService = weighingService;
            this._smartSens = smartSens;
            this._doorService = doorService;
            this._adjustmentService = adjustmentService;
            this._softwareInfo = softwareInfo;
            this._bridgeInfo = bridgeInfo;
            this._alibiMemory = alibiMemory;
            this._readOnlyStaticDetectionService = readOnlyStaticDetectionService;
            this._sampleChangerService = sampleChangerService;
            this._deviceConfigurationService = deviceConfigurationService;
        }

        public BalanceInfo GetInfo()
        {
            // The bridge values come from the bridge device info and loadcell settings, the
            // terminal values from product software info and static type data. The command
            // interface family and version are fixed constants, not read from any device.
            var info = new BalanceInfo
            {
                BridgeSoftwareNumber = this._bridgeInfo.DlcDeviceInfo.SoftwareInfo.Id,
                BridgeSoftwareVersion = this._bridgeInfo.DlcDeviceInfo.SoftwareInfo.Version,
                BridgeSerialNumber = this._loadcellSettings.BridgeSerialNumber,
                BridgeTypeDefinitionNumber = this._loadcellSettings.BridgeTdnr,
                CommandInterfaceFamily = "XPR/XSR",
                CommandInterfaceVersion = "3.0.0.0",
                InstrumentType = this._loadcellSettings.BalanceModelDesignation,
                TerminalSoftwareNumber = this._softwareInfo.Id,
                TerminalSoftwareVersion = this._softwareInfo.Version,
                TerminalSerialNumber = TypeDataSettings.TerminalSerialNumber,
                TerminalTypeDefinitionNumber = TypeDataSettings.TerminalTdnr
            };

            return info;
        }

        public WeighingRanges GetWeighingRanges()
        {
            // Adjustment weight limits are formatted with the balance precision plus the offset of
            // their own unit, so a weight stored in a unit finer or coarser than the balance's
            // gets a matching number of decimals.
            var maxExtAdjWeightRange = new MassValue
            {
                Value = this._loadcellSettings.MaxExternalAdjustmentWeight.Weight.ToRpcDecimal(this._loadcellSettings.BalancePrecision +
                    this._loadcellSettings.MaxExternalAdjustmentWeight.Unit.GetPrecisionOffset()),
                Unit = this._loadcellSettings.MaxExternalAdjustmentWeight.Unit.ToMassUnit()
            };
            var minExtAdjWeightRange = new MassValue
            {
                Value = this._loadcellSettings.MinExternalAdjustmentWeight.Weight.ToRpcDecimal(this._loadcellSettings.BalancePrecision +
                    this._loadcellSettings.MinExternalAdjustmentWeight.Unit.GetPrecisionOffset()),
                Unit = this._loadcellSettings.MinExternalAdjustmentWeight.Unit.ToMassUnit()
            };

            // The external test weight range always runs from zero up to the total range maximum,
            // both in the definition unit at the balance precision.
            var maxExtTestWeightRange = new MassValue
            {
                Value = this._loadcellSettings.TotalRange.Range.Maximum.ToRpcDecimal(this._loadcellSettings.BalancePrecision),
                Unit = this._loadcellSettings.DefinitionUnit.ToMassUnit()
            };
            var minExtTestWeightRange = new MassValue
            {
                Value = (0M).ToRpcDecimal(this._loadcellSettings.BalancePrecision),
                Unit = this._loadcellSettings.DefinitionUnit.ToMassUnit()
            };

            var rangeType = GetRangeType(this._loadcellSettings.TotalRange, this._loadcellSettings.FineRanges);
            // If the finest range reaches higher than the total range, the finest range's
            // precision and resolution are reported as the coarse ones. Example: total maximum 220
            // and finest maximum 52 gives 220 < 52 false, so the total range's values are used.
            var coarseRangePrecision = this._loadcellSettings.TotalRange.Range.Maximum < this._loadcellSettings.FinestRange.Range.Maximum ?
                                       this._loadcellSettings.FinestRange.Precision :
                                       this._loadcellSettings.TotalRange.Precision;
            var coarseRangeResolution = this._loadcellSettings.TotalRange.Range.Maximum < this._loadcellSettings.FinestRange.Range.Maximum ?
                                        this._loadcellSettings.FinestRange.Resolution.ToRpcDecimal(coarseRangePrecision) :
                                        this._loadcellSettings.TotalRange.Resolution.ToRpcDecimal(coarseRangePrecision);
            // A single-range balance reports fine range precision 0 and null fine capacity and
            // resolution. The other range types report the finest range's values formatted at that
            // range's precision.
            var fineRangePrecision = rangeType != RangeType.Single ? this._loadcellSettings.FinestRange.Precision : 0;
            var weighingRanges = new WeighingRanges
            {
                BalancePrecision = this._loadcellSettings.DefinitionDP,
                BalanceResolution = WeightUnit.Internal.ConvertTo(this._loadcellSettings.DefinitionUnit, this._loadcellSettings.BalanceResolution).ToRpcDecimal(),
                Capacity = this._loadcellSettings.TotalRange.Range.Maximum.ToRpcDecimal(this._loadcellSettings.TotalRange.DecimalPlaces),
                DefinitionUnit = this._loadcellSettings.DefinitionUnit.ToMassUnit(),
                ExternalAdjustmentWeightRange = new WeightRange { Max = maxExtAdjWeightRange, Min = minExtAdjWeightRange },
                ExternalTestWeightRange = new WeightRange { Max = maxExtTestWeightRange, Min = minExtTestWeightRange },
                FineRangePrecision = fineRangePrecision,
                FineRangeCapacity = rangeType != RangeType.Single ?
                                    this._loadcellSettings.FinestRange.Range.Maximum.ToRpcDecimal(fineRangePrecision) : null,
                FineRangeResolution = rangeType != RangeType.Single ?
                                      this._loadcellSettings.FinestRange.Resolution.ToRpcDecimal(fineRangePrecision) : null,
                CoarseRangePrecision = coarseRangePrecision,
                CoarseRangeResolution = coarseRangeResolution,
                RangeType = rangeType,
                ZeroRangeStart = this._loadcellSettings.ZeroRange.Min.ToRpcDecimal(this._loadcellSettings.DefinitionDP),
                ZeroRangeEnd = this._loadcellSettings.ZeroRange.Max.ToRpcDecimal(this._loadcellSettings.DefinitionDP)
            };

            return weighingRanges;
        }

        private AdjustmentAndTestCapabilities CreateAdjustmentAndTestCapabilities()
        {
            // Most switches follow whether internal adjustment is allowed. The two branches below
            // then override them, and the GWP approved mode branch takes precedence over the
            // legal-for-trade branch.
            var adjustmentAndTestCapabilities = new AdjustmentAndTestCapabilities
            {
                FactTemperatureCriterion = this._loadcellSettings.FactTemperatureTriggerDeviation.ToRpcDecimal(),
                IsAdjustmentStrategySwitchable = this._loadcellSettings.IsFactSwitchable,
                IsNoAdjustmentPossible = !this._loadcellSettings.IsLegalForTrade,
                IsAsFoundTestSwitchable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsAsLeftTestSwitchable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsBlockingSwitchable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsControlLimitEditable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsExternalAdjustmentPossible = this._loadcellSettings.IsExternalAdjustmentAllowed,
                IsFactTimeTriggerAllowed = this._loadcellSettings.IsFactTimeTriggerAllowed,
                IsInternalAdjustmentPossible = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsStartAfterLevelingSwitchable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsTemperatureTriggerSwitchable = this._loadcellSettings.IsInternalAdjustmentAllowed,
                IsWarningLimitEditable = this._loadcellSettings.IsInternalAdjustmentAllowed
            };

            // In GWP approved mode, strategy, temperature trigger, as-found test and blocking
            // cannot be switched, and external adjustment is reported as impossible, whatever the
            // loadcell settings say.
            if (SystemSettings.QualityManagement.GwpApprovedModeEnabled)
            {
                adjustmentAndTestCapabilities.IsAdjustmentStrategySwitchable = false;
                adjustmentAndTestCapabilities.IsTemperatureTriggerSwitchable = false;
                adjustmentAndTestCapabilities.IsAsFoundTestSwitchable = false;
                adjustmentAndTestCapabilities.IsBlockingSwitchable = false;
                adjustmentAndTestCapabilities.IsExternalAdjustmentPossible = false;
            }
            else if (this._loadcellSettings.IsLegalForTrade)
            {
                // A legal-for-trade balance outside GWP mode keeps every other setting-based
                // switch but cannot switch the temperature trigger.
                adjustmentAndTestCapabilities.IsTemperatureTriggerSwitchable = false;
            }

            return adjustmentAndTestCapabilities;
        }

        public MaintenanceData GetMaintenanceData()
        {
            // Each query asks for at most one newest passed adjustment of a single type.
            // FirstOrDefault yields null when there is none, and the matching timestamp below is
            // then reported as null.
            var lastSuccessfulExternalAdjustment =
                this._adjustmentService.FilterNewestPassedAdjustmentsByType(new[] { AdjustmentType.External }, 1)
                    .FirstOrDefault();

            var lastSuccessfulInternalAdjustment =
                this._adjustmentService.FilterNewestPassedAdjustmentsByType(new[] { AdjustmentType.Internal }, 1)
                    .FirstOrDefault();

            var time = this._loadcell.Uptime;

            var maintenanceData = new MaintenanceData
            {
                LastServiceDate = TypeDataSettings.Service.LastServiceDate.ToRpcDateTime(),
                NextServiceDate = TypeDataSettings.Service.NextServiceDate.ToRpcDateTime(),
                LastSuccessfulExternalAdjustment = lastSuccessfulExternalAdjustment != null ?
                    lastSuccessfulExternalAdjustment.AdjustmentTimestamp.ToRpcDateTime() : null,
                LastSuccessfulInternalAdjustment = lastSuccessfulInternalAdjustment != null ?
                    lastSuccessfulInternalAdjustment.AdjustmentTimestamp.ToRpcDateTime() : null,
                SecondsSincePowerUp = time.Day * 24 * 3600 + time.Hour * 3600 + time.Minute * 60 + time.Second,
            };

            return maintenanceData;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
        /// <summary>
        /// The capabilities LabX asks for that the terminal keeps: legal for trade, the alibi memory and its
        /// retention period, and whether static charge detection is present. The others keep their defaults.
        /// </summary>
        public BalanceCapabilities GetCapabilities()
        {
            // A null alibi memory service reports alibi memory as disabled with retention 0, and a
            // missing retention period also becomes 0. Static detection counts as present whenever
            // its service reference is not null.
            var capabilities = new BalanceCapabilities
            {
                IsLegalForTrade = this._loadcellSettings.IsLegalForTrade,
                IsAlibiMemoryEnabled = this._alibiMemory != null && this._alibiMemory.IsEnabled,
                AlibiMemoryRetentionPeriod = this._alibiMemory != null ? this._alibiMemory.RetentionPeriodInDays.GetValueOrDefault() : 0,
                HasEsDetection = this._readOnlyStaticDetectionService != null
            };

            return capabilities;
        }

        public BalanceStatusInfo GetStatusInfo()
        {
            // Only the GWP flag is filled in, read from the quality management settings on each
            // call.
            var status = new BalanceStatusInfo
            {
                IsGwpModeEnabled = SystemSettings.QualityManagement.GwpApprovedModeEnabled
            };

            return status;
        }

        public DosingModuleInfo GetDosingModuleInfo()
        {
            // Only manual dosing, automatic dosing and sample changer communication modules count.
            // ToList fixes the selection so the module type lookup and the component loop see the
            // same devices.
            var relevantDeviceInfos =
                this._bridgeInfo.InternalDevicesInfo.Where(
                    device =>
                    device.DeviceType == DeviceType.ManualDosingCommunicationModule ||
                    device.DeviceType == DeviceType.AutomaticDosingCommunicationModule ||
                    device.DeviceType == DeviceType.SampleChangerCommunication)
                    .ToList();

            // With none of those modules on the bridge, the method returns null instead of an
            // empty info object.
            if (relevantDeviceInfos.Any())
            {
                var hasSampleChanger = this._sampleChangerService.IsSampleChangerAvailable;

                var info = new DosingModuleInfo
                {
                    ModuleType = GetModuleType(relevantDeviceInfos, hasSampleChanger),
                    SerialNumber = GetSerialNumberOfDevice(DeviceType.ManualDosingCommunicationModule,
                                                           DeviceType.AutomaticDosingCommunicationModule)
                };

                var softwareVersionList = new List<DosingModuleSoftwareComponentInfo>();

                // When a sample changer is present, its serial number and software version are
                // listed as components ahead of the bridge's module entries.
                if (hasSampleChanger)
                {
                    softwareVersionList.Add(new DosingModuleSoftwareComponentInfo
                    {
                        SoftwareComponentName = "SampleChangerSerialNumber",
                        SoftwareComponentVersion = GetSerialNumberOfDevice(DeviceType.ModulusSampleChanger)
                    });

                    softwareVersionList.Add(new DosingModuleSoftwareComponentInfo
                    {
                        SoftwareComponentName = "SampleChangerSoftwareVersion",
                        SoftwareComponentVersion = this._sampleChangerService.DeviceInfo.SoftwareInfo.Version
                    });
                }

                // Each selected internal device adds one component entry named after its software,
                // so the array holds two extra entries when a sample changer is present.
                foreach (var internalDeviceInfo in relevantDeviceInfos)
                {
                    softwareVersionList.Add(new DosingModuleSoftwareComponentInfo
                    {
                        SoftwareComponentName = internalDeviceInfo.SoftwareInfo.Name,
                        SoftwareComponentVersion = internalDeviceInfo.SoftwareInfo.Version
                    });
                }

                info.SoftwareComponents = softwareVersionList.ToArray();

                return info;
            }
            
            return null;
        }

        /// <summary>
        /// Example: a total range of 0 to 220 with one fine range of 0 to 52 has 52 &lt; 220, so
        /// the balance is multi-range, and multi-point if any fine range has a non-zero anchor. No
        /// fine ranges, or one fine range covering exactly the total range, stays single.
        /// </summary>
        private static RangeType GetRangeType(BalanceRange totalRange, ICollection<BalanceRange> fineRanges)
        {
            var loadcellType = RangeType.Single;

            if (fineRanges.Count > 1 ||
                (fineRanges.Count == 1 &&
                 (fineRanges.First().Range.Minimum > totalRange.Range.Minimum ||
                  fineRanges.First().Range.Maximum < totalRange.Range.Maximum)))
            {
                loadcellType = RangeType.MultiRange;
                if (fineRanges.Any(range => range.Anchor != 0))
                {
                    loadcellType = RangeType.MultiPointRange;
                }
            }

            return loadcellType;
        }

        /// <summary>
        /// The drive type follows only the first available door: a sleeve gives Small, any other
        /// door gives Wide, and no doors gives Off.
        /// </summary>
        private static DoorDriveType GetDriveType(IDoorService doorService)
        {
            var driveType = DoorDriveType.Off;
            if (doorService.AvailableDoors.Any())
            {
                driveType = doorService.AvailableDoors.First() == DoorIdentifier.Sleeve ? DoorDriveType.Small : DoorDriveType.Wide;
            }

            return driveType;
        }

        /// <summary>
        /// The decimal constructor builds 1 scaled down by decimalPlacesCount, which is 10 to the
        /// minus decimal places. Example: 4 places, step 2 and factor 5 give 0.0001 * 2 * 5 =
        /// 0.0010. The decimal constructor rejects a scale above 28.
        /// </summary>
        private static decimal GetReadability(int readabilityFactor, byte decimalPlacesCount, ushort balanceRangeStep)
        {
            var baseReadability = new decimal(1, 0, 0, false, decimalPlacesCount) * balanceRangeStep;
            return readabilityFactor * baseReadability;
        }

        /// <summary>
        /// The interval is the readability for the multiplier named by the legal-for-trade mode.
        /// Example: Lft0x10 with 3 decimal places and step 1 gives 10 * 0.001 = 0.010.
        /// </summary>
        private static RpcDecimal GetVerificationScaleInterval(LftMode lftMode, byte decimalPlacesCount, ushort balanceRangeStep)
        {
            var factor = 1;
            switch (lftMode)
            {
                case LftMode.Lft0x1:
                    break;

                case LftMode.Lft0x100:
                    factor = 100;
                    break;

                case LftMode.Lft0x10:
                    factor = 10;
                    break;

                case LftMode.Lft0x1000:
                    factor = 1000;
                    break;

                case LftMode.Lft0x10000:
                    factor = 10000;
                    break;

                case LftMode.Lft0x100000:
                    factor = 100000;
                    break;

                // Any mode not listed gets factor 0, which makes the returned interval zero.
                default:
                    factor = 0;
                    break;
            }

            var readability = GetReadability(factor, decimalPlacesCount, balanceRangeStep);
            return readability.ToRpcDecimal();
        }

        /// <summary>
        /// Each readability setting is computed in the base unit and then converted to the
        /// requested unit. When the conversion yields no value, the entry keeps its setting but has
        /// a null readability.
        /// </summary>
        private static IEnumerable<SupportedReadability> GetSupportedReadabilities(IEnumerable<Readability> readabilitySettings, WeightUnit unit, WeightUnit baseUnit, byte decimalPlacesCount, ushort balanceRangeStep)
        {
            var supportedReadabilities = readabilitySettings.Select(setting =>
                {
                    var readability = GetReadability(GetReadabilityFactor(setting), decimalPlacesCount, balanceRangeStep);
                    var convertedReadability = baseUnit.ConvertTo(unit, readability);

                    var supportedReadability = new SupportedReadability { Readability = convertedReadability.HasValue ? convertedReadability.Value.ToRpcDecimal() : null, ReadabilitySetting = LabXValueConverter.ToReadabilitySetting(setting) };
                    return supportedReadability;
                });

            // ToList runs the projection once here. Any setting that GetReadabilityFactor rejects
            // therefore throws during this call, not later while the result is being enumerated.
            return supportedReadabilities.ToList();
        }

        /// <summary>
        /// Maps each readability setting to the whole-number multiplier applied to the base step.
        /// FactorOne keeps the starting value 1, and any value not listed throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static int GetReadabilityFactor(Readability readabilitySetting)
        {
            var weighValue = 1;
            switch (readabilitySetting)
            {
                case Readability.FactorFifth:
                    weighValue = 5;
                    break;
                case Readability.FactorHalf:
                    weighValue = 2;
                    break;
                case Readability.FactorKilo:
                    weighValue = 1000;
                    break;
                case Readability.FactorHundredth:
                    weighValue = 100;
                    break;
                case Readability.FactorTen:
                    weighValue = 10;
                    break;
                case Readability.FactorTwenty:
                    weighValue = 20;
                    break;
                case Readability.FactorFifty:
                    weighValue = 50;
                    break;
                case Readability.FactorTwoHundred:
                    weighValue = 200;
                    break;
                case Readability.FactorFiveHundred:
                    weighValue = 500;
                    break;
                case Readability.FactorOne:
                    break;
                default:
                    throw new ArgumentOutOfRangeException("readabilitySetting");
            }

            return weighValue;
        }

        /// <summary>
        /// With a sample changer, the bridge must also report a sample changer communication
        /// module, or NotSupportedException is thrown. Otherwise the first dosing communication
        /// module decides between manual and automatic. First throws InvalidOperationException when
        /// the list holds only a sample changer communication module.
        /// </summary>
        private static ModuleType GetModuleType(IList<DeviceInfo> deviceInfos, bool hasSampleChanger)
        {
            if (hasSampleChanger)
            {
                if (deviceInfos.All(info => info.DeviceType != DeviceType.SampleChangerCommunication))
                {
                    throw new NotSupportedException("Sample changer without dosing lift.");
                }
                return ModuleType.DosingAndSampleChangerModule;
            }

            var dosingModuleDeviceType =
                DosingModule.GetModuleType(
                    deviceInfos.First(info => info.DeviceType == DeviceType.ManualDosingCommunicationModule || info.DeviceType == DeviceType.AutomaticDosingCommunicationModule)
                    .DeviceType);

            switch (dosingModuleDeviceType)
            {
                case DosingModuleType.Manual:
                    return ModuleType.DosingModuleManually;

                case DosingModuleType.Automatic:
                    return ModuleType.DosingModuleAutomatically;

                default:
                    throw new NotSupportedException("Unknown module type.");
            }
        }

        /// <summary>
        /// The device types are tried in argument order and the first one the device configuration
        /// reports as available supplies the serial number. If none is available, the result is an
        /// empty string.
        /// </summary>
        private string GetSerialNumberOfDevice(params DeviceType[] deviceTypes)
        {
            var serialNumber = string.Empty;
            foreach (var deviceType in deviceTypes)
            {
                if (this._deviceConfigurationService.AvailableDevices.Contains(deviceType))
                {
                    serialNumber = this._deviceConfigurationService.GetSerialNumber(deviceType);
                    break;
                }
            }

            return serialNumber;
        }

        /// <summary>
        /// True only for an entry with unit None on either of the two XSR dosing bridge types.
        /// Every other unit, or any other bridge type, gives false.
        /// </summary>
        private bool SupportAdditionalUnits(SupportedUnit unit)
        {
            return unit.Unit == MassUnit.None && (this._bridgeInfo.BridgeType == BridgeType.XsrDosing || this._bridgeInfo.BridgeType == BridgeType.XsrDosingEmbedded);
        }

        /// <summary>
        /// Maps the loadcell's weighing mode to the LabX contract enum through LabXValueConverter.
        /// The environment and value release methods below do the same for their types.
        /// </summary>
        private static PRIRONOR.DaVinci.LabXContracts.Midl.WeighingMode ConvertWeighingMode(Devices.Loadcell.Generated.WeighingMode mode)
        {
            return LabXValueConverter.ToWeighingMode(mode);
        }

        private static WeighingEnvironment ConvertEnvironment(Devices.Loadcell.Generated.EnvironmentMode env)
        {
            return LabXValueConverter.ToWeighingEnvironment(env);
        }

        private static ValueRelease ConvertValueRelease(Devices.Loadcell.Generated.ValueReleaseMode mode)
        {
            return LabXValueConverter.ToValueRelease(mode);
        }
    }
}
