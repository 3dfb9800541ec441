using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using Weight = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue;
using WeightUnit = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit;
using PRIRONOR.DaVinci.Devices.Services.Settings.Parameters.Weighing;
using Exceptions = PRIRONOR.DaVinci.Devices.MtRpc.Exceptions;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public interface ILoadcellProxy : IProxy
   {
      
      void ClearTare();

      void ClearTare(int? millisecondsTimeout);
      
      TareWeightResult GetTare();

      TareWeightResult GetTare(int? millisecondsTimeout);
      
      void SetTare(Weight tareValue);

      void SetTare(Weight tareValue, int? millisecondsTimeout);
      
      void SetUnit(WeightChannel channel, WeightUnit unit);

      void SetUnit(WeightChannel channel, WeightUnit unit, int? millisecondsTimeout);
      
      void StartHostWeightStream(byte updateRate);

      void StartHostWeightStream(byte updateRate, int? millisecondsTimeout);
      
      void StartMainWeightStream(byte updateRate);

      void StartMainWeightStream(byte updateRate, int? millisecondsTimeout);
      
      void StartWeighingDisplayWeightStream(byte updateRate, WeightChannel channel);

      void StartWeighingDisplayWeightStream(byte updateRate, WeightChannel channel, int? millisecondsTimeout);
      
      void StopHostWeightStream();

      void StopHostWeightStream(int? millisecondsTimeout);
      
      void StopMainWeightStream();

      void StopMainWeightStream(int? millisecondsTimeout);
      
      void StopWeighingDisplayWeightStream();

      void StopWeighingDisplayWeightStream(int? millisecondsTimeout);
      
      void StartTare();

      void StartTare(int? millisecondsTimeout);
      
      bool TareImmediately();
      
      bool TareImmediately(int? millisecondsTimeout);

      void StartZero();

      void StartZero(int? millisecondsTimeout);
      
      bool ZeroImmediately();
      
      bool ZeroImmediately(int? millisecondsTimeout);
      
      void SetReadability(Readability readability);

      void SetReadability(Readability readability, int? millisecondsTimeout);
      
      float StartServiceAdjustment(MtRpc.Adjustment.AdjustmentMethod adjustmentMethod, float nominalWeightToUse);

      float StartServiceAdjustment(MtRpc.Adjustment.AdjustmentMethod adjustmentMethod, float nominalWeightToUse, int? millisecondsTimeout);
      
      void Clear();

      void Clear(int? millisecondsTimeout);
      
      SensorValues GetSensorValues();

      SensorValues GetSensorValues(int? millisecondsTimeout);
      
      GetInternalWeightPositionResult GetInternalWeightPosition();

      GetInternalWeightPositionResult GetInternalWeightPosition(int? millisecondsTimeout);
      
      void SetInternalWeightPosition(InternalWeightPosition position);

      void SetInternalWeightPosition(InternalWeightPosition position, int? millisecondsTimeout);
      
      GetCurrentStatusResult GetCurrentStatus();

      GetCurrentStatusResult GetCurrentStatus(int? millisecondsTimeout);
      
      void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability);

      void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability, int? millisecondsTimeout);
      
      void CancelMainResult();

      void CancelMainResult(int? millisecondsTimeout);
      
      void CreateHostResult(ushort timeout, bool waitUntilStable, bool suppressAlibiId);

      void CreateHostResult(ushort timeout, bool waitUntilStable, bool suppressAlibiId, int? millisecondsTimeout);
      
      void CancelHostResult();

      void CancelHostResult(int? millisecondsTimeout);
      
      Readability GetReadability();

      Readability GetReadability(int? millisecondsTimeout);
      
      void StartExternalAdjustment();

      void StartExternalAdjustment(int? millisecondsTimeout);
      
      void StartInternalAdjustment(float asFoundLimit, float asLeftLimit);

      void StartInternalAdjustment(float asFoundLimit, float asLeftLimit, int? millisecondsTimeout);
      
      void PostponeInternalAdjustment();

      void PostponeInternalAdjustment(int? millisecondsTimeout);
      
      void ReadyForFact();

      void ReadyForFact(int? millisecondsTimeout);
      
      void SetExternalAdjustmentWeight(Weight weight);

      void SetExternalAdjustmentWeight(Weight weight, int? millisecondsTimeout);
      
      void SetUserAdjustment();

      void SetUserAdjustment(int? millisecondsTimeout);
      
      void SetServiceAdjustment();

      void SetServiceAdjustment(int? millisecondsTimeout);
      
      MtRpc.Common.SensorTimestamp GetUpTime();

      MtRpc.Common.SensorTimestamp GetUpTime(int? millisecondsTimeout);
      
      BalanceWeightState GetCurrentBalanceWeightState();

      BalanceWeightState GetCurrentBalanceWeightState(int? millisecondsTimeout);
      
      AdjustmentStateMachineState GetAdjustmentStateMachineState();

      AdjustmentStateMachineState GetAdjustmentStateMachineState(int? millisecondsTimeout);
      
      void CreateMeanValueResult(ushort captureDelay, ushort captureDuration);

      void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, int? millisecondsTimeout);
      
      void CancelMeanValueResult();

      void CancelMeanValueResult(int? millisecondsTimeout);
      
      void StartIntervalWeighingStream(ushort sampleRatio);

      void StartIntervalWeighingStream(ushort sampleRatio, int? millisecondsTimeout);
      
      void StopIntervalWeighingStream();

      void StopIntervalWeighingStream(int? millisecondsTimeout);
      
      bool IsCreateMeanValueResultAvailable();

      bool IsCreateMeanValueResultAvailable(int? millisecondsTimeout);
      
      double[] GetUnitRangeResolution(byte rangeIndex, ushort[] weightUnits);

      double[] GetUnitRangeResolution(byte rangeIndex, ushort[] weightUnits, int? millisecondsTimeout);
      
      SignalProcessingSample GetCurrentDeadLoad();

      SignalProcessingSample GetCurrentDeadLoad(int? millisecondsTimeout);
      
      void StartInitZero();

      void StartInitZero(int? millisecondsTimeout);
      
   }
}
