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
   public interface ILoadcellServer : IServer
   {
      
      void ClearTare();
      
      TareWeightResult GetTare();
      
      void SetTare(Weight tareValue);
      
      void SetUnit(WeightChannel channel, WeightUnit unit);
      
      void StartHostWeightStream(byte updateRate);
      
      void StartMainWeightStream(byte updateRate);
      
      void StartWeighingDisplayWeightStream(byte updateRate, WeightChannel channel);
      
      void StopHostWeightStream();
      
      void StopMainWeightStream();
      
      void StopWeighingDisplayWeightStream();
      
      void StartTare();
      
      bool TareImmediately();
      
      void StartZero();
      
      bool ZeroImmediately();
      
      void SetReadability(Readability readability);
      
      float StartServiceAdjustment(MtRpc.Adjustment.AdjustmentMethod adjustmentMethod, float nominalWeightToUse);
      
      void Clear();
      
      SensorValues GetSensorValues();
      
      GetInternalWeightPositionResult GetInternalWeightPosition();
      
      void SetInternalWeightPosition(InternalWeightPosition position);
      
      GetCurrentStatusResult GetCurrentStatus();
      
      void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, bool dosingStability);
      
      void CancelMainResult();
      
      void CreateHostResult(ushort timeout, bool waitUntilStable, bool suppressAlibiId);
      
      void CancelHostResult();
      
      Readability GetReadability();
      
      void StartExternalAdjustment();
      
      void StartInternalAdjustment(float asFoundLimit, float asLeftLimit);
      
      void PostponeInternalAdjustment();
      
      void ReadyForFact();
      
      void SetExternalAdjustmentWeight(Weight weight);
      
      void SetUserAdjustment();
      
      void SetServiceAdjustment();
      
      MtRpc.Common.SensorTimestamp GetUpTime();
      
      BalanceWeightState GetCurrentBalanceWeightState();
      
      AdjustmentStateMachineState GetAdjustmentStateMachineState();
      
      void CreateMeanValueResult(ushort captureDelay, ushort captureDuration);
      
      void CancelMeanValueResult();
      
      void StartIntervalWeighingStream(ushort sampleRatio);
      
      void StopIntervalWeighingStream();
      
      bool IsCreateMeanValueResultAvailable();
      
      double[] GetUnitRangeResolution(byte rangeIndex, ushort[] weightUnits);
      
      SignalProcessingSample GetCurrentDeadLoad();
      
      void StartInitZero();
   }
}
