using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.QualityManagement;

namespace PRIRONOR.DaVinci.Devices.Loadcell
{
   /// <summary>
   /// Combines read-only balance properties with a few settable ones and setter methods; most
   /// weighing modes change only through the methods below.
   /// </summary>
   public interface ILoadcellSettings : IRpcDeviceService, IDisposable
   {
      // Disposable, because it consists of some supporting services.
      #region Additional informations

      event EventHandler<EventArgs> DateTimeModified;

      string BridgeType { get; }

      string BalanceModelDesignation { get; }

      string BridgeSubtype { get; }

      /// <summary>
      /// Bridge serial number.
      /// </summary>
      /// <remarks>
      /// This information is read only once during device init.
      /// If the serial number of the balance changes after init, then nevertheless this value is not updated.
      /// So this value might be inaccurate.
      /// </remarks>
      string BridgeSerialNumber { get; }

      /// <summary>
      /// Reloads the stored <see cref="BridgeSerialNumber"/>. Use this method followed by
      /// <c>ReloadBalanceConfiguration</c> of <see cref="DeviceManager"/> if the
      /// <see cref="BridgeSerialNumber"/> should be updated explicitly.
      /// </summary>
      void ReloadBridgeSerialNumber();

      /// <summary>
      /// Bridge TDNR.<para>
      /// This information is read only once at device init.
      /// If the TDNR of the balance changes after init, then this value is not updated and might be inaccurate.</para>
      /// </summary>
      string BridgeTdnr { get; }

      string LoadcellId { get; }

      IList<WeightUnit> AvailableDisplayUnits { get; }

      bool IsCustomDisplayUnitAvailable { get; }

      IList<Readability> AvailableReadabilities { get; }

      IList<WeighingMode> AvailableWeighingModes { get; }

      IList<EnvironmentMode> AvailableEnvironmentModes { get; }

      IList<ValueReleaseMode> AvailableValueReleaseModes { get; }

      /// <summary>
      /// The name Date matches a keyword in some .NET languages; the analysis warning is suppressed
      /// to keep the name.
      /// </summary>
      [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords", MessageId = "Date")]
      DateTime Date { get; set; }

      DateTime LocalDate { get; }

      short LocalTimeOffset { get; set; }
      
      DateTime NextBatteryChangeDate { get; set; }

      int StabilityTimeout { get; }

      WeightUnit DefinitionUnit { get; }
      
      int DefinitionDP { get; }

      BalanceRange TotalRange { get; }

      IList<BalanceRange> FineRanges { get; }

      /// <summary>
      /// The finest range among the fine ranges.
      /// </summary>
      /// <remarks>This property is needed when initially preselecting the range.</remarks>
      /// <value>The finest range.<para/>The property value is <c>null</c> if no range is defined.</value>
      BalanceRange FinestRange { get; }

      Range ZeroRange { get; }

      IList<SignalProcessingBlock> GetSignalProcessingBlocks(ushort[] blockIds);

      /// <summary>
      /// WeighingMode, EnvironmentMode, ValueReleaseMode and AutomaticZeroDrift have no setters;
      /// change them together through SetWeighingSettings.
      /// </summary>
      WeighingMode WeighingMode { get; }
      /// <summary>
      /// Default value depends on WeighingModule.
      /// </summary>
      WeighingMode DefaultWeighingMode { get; }

      EnvironmentMode EnvironmentMode { get; }
      /// <summary>
      /// Each default sits beside its current mode, so a caller can pass the defaults back to
      /// SetWeighingSettings.
      /// </summary>
      EnvironmentMode DefaultEnvironmentMode { get; }

      ValueReleaseMode ValueReleaseMode { get; }
      ValueReleaseMode DefaultValueReleaseMode { get; }

      byte BalancePrecision { get; }

      decimal BalanceResolution { get; }

      bool IsReadabilitySwitchable { get; }

      bool IsAutomaticZeroDriftSwitchable { get; }

      bool AutomaticZeroDriftDefault { get; }

      bool AutomaticZeroDrift { get; }

      /// <summary>
      /// customUnit is an index from Pieces (0) to CurrencyUnit2 (5).
      /// </summary>
      CustomUnitDefinition GetCustomUnit(CustomUnit customUnit);

      byte GetCustomUnitId(CustomUnit customUnit);

      void SetCustomUnit(CustomUnit customUnit, CustomUnitDefinition customUnitDefinition);

      #endregion

      #region Scale adjustment settings

      bool IsExternalAdjustmentAllowed { get; }

      WeightValue MinExternalAdjustmentWeight { get; }

      WeightValue MaxExternalAdjustmentWeight { get; }

      bool IsInternalAdjustmentAllowed { get; }

      bool IsFactTimeTriggerAllowed { get; }

      /// <remarks>
      /// <para>Setter does not replace old values!</para>
      /// <para>At least one value needs to be set, otherwise FactStart is not permitted!</para>
      /// <para>Setter causes service restart!</para>
      /// </remarks>
      FactDayTimeTrigger FactTimeTrigger { get; set; }

      bool IsFactAllowed { get; }

      bool IsFactSwitchable { get; }

      bool IsFactEnabled { get; set; }

      bool IsFactTemperatureTriggerEnabled { get; set; }

      decimal FactTemperatureTriggerDeviation { get; }

      AdjustmentMethod InternalAdjustmentMethod { get; }
      AdjustmentMethod ExternalAdjustmentMethod { get; }

      ushort AdjustmentTolerance { get; }

      #endregion

      #region Legal for trade

      LftMode CurrentLftMode { get; }

      LftMode ConfiguredLftMode { get; }

      bool IsLegalForTrade { get; }

      bool IsLegalForTradeConfigured { get; }

      #endregion

      #region Various

      OperatingMode OperatingMode { get; }

      /// <summary>
      /// OperatingMode has no setter; the mode changes only through this method.
      /// </summary>
      void SetOperatingMode(OperatingMode mode);

      /// <summary>
      /// Kept as a method rather than a property; the analysis warning asking for a property is
      /// suppressed.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
      WeightValue GetInternalWeightsValue();

      void FormatApplicationStoragePartitions();

      uint FormatStoragePartitions(uint partitions);

      /// <summary>
      /// Both counts come back from one call through out parameters, so the warning about them is
      /// suppressed.
      /// </summary>
      [SuppressMessage("Microsoft.Design", "CA1021:AvoidOutParameters")]
      void GetStoragePartitions(out uint availablePartitions, out uint corruptPartitions);

      PositionFeetVariant PositionFeetVariant { get; set; }

      InclinationControlBehavior InclinationControlBehavior { get; set; }

      MinWeighMode MinWeighMode { get; }

      MinWeighValues MinWeighValues { get; }

      decimal SampleRate { get; }

      //
      // Methods
      //
      void SetWeighingSettings(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation);

      /// <summary>
      /// Takes the same four settings as SetWeighingSettings, plus the min-weigh limits.
      /// </summary>
      void SetMinWeighValues(EnvironmentMode environmentMode, WeighingMode weighingMode, ValueReleaseMode valueReleaseMode, bool automaticZeroDriftCompensation, IMinWeighLimits minWeighLimits);

      #endregion
   }
}
