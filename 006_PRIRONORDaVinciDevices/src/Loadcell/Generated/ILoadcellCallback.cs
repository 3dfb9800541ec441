using System.CodeDom.Compiler;
using PRIRONOR.Spectra.MtRpc;
using PRIRONOR.Spectra.MtRpc.Attributes;
using PRIRONOR.DaVinci.Devices.MtRpc.Common;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using Weight = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightValue;
using WeightUnit = PRIRONOR.DaVinci.Devices.MtRpc.Weighing.WeightUnit;
using Exceptions = PRIRONOR.DaVinci.Devices.MtRpc.Exceptions;
namespace PRIRONOR.DaVinci.Devices.Loadcell.Generated
{
   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public interface ILoadcellCallbackProxy : IProxy
   {
      
      void OnHostWeightUpdate(NetWeightSample hostWeight);

      void OnMainWeightUpdate(FullWeightSample displayWeight, NetWeightSample infoWeight, CurrentWeightSampleWithoutUnit weightInGram);

      void OnWeighingDisplayWeightUpdate(NetWeightSample weighingDisplayWeight, TareStatus tareStatus, string netWeightValue);

      void OnStatusUpdate(OperatingState operatingState, AdjustmentState adjustmentState);

      void OnMainResult(MainResult newResult);

      void OnHostResult(HostResult newResult);

      void OnFactTriggered(FactTriggerType triggerType);

      void OnAdjustmentResult(AdjustmentResult result);

      void OnRequestServiceMode();

      void OnBalanceWeightStateUpdate(BalanceWeightState weightState);

      void OnAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState adjustmentStateMachineState);

      void OnMeanValueResult(MainResult newResult);

      void OnIntervalWeighingSample(IntervalWeighingSample sample);

   }

   [GeneratedCodeAttribute("PRIRONOR.Spectra.Tools.MidlCodeGenerator.Base", "4.1.177.4")]
   public interface ILoadcellCallbackServer : IServer
   {
      
      void OnHostWeightUpdate(NetWeightSample hostWeight);

      void OnMainWeightUpdate(FullWeightSample displayWeight, NetWeightSample infoWeight, CurrentWeightSampleWithoutUnit weightInGram);

      void OnWeighingDisplayWeightUpdate(NetWeightSample weighingDisplayWeight, TareStatus tareStatus, string netWeightValue);

      void OnStatusUpdate(OperatingState operatingState, AdjustmentState adjustmentState);

      void OnMainResult(MainResult newResult);

      void OnHostResult(HostResult newResult);

      void OnFactTriggered(FactTriggerType triggerType);

      void OnAdjustmentResult(AdjustmentResult result);

      void OnRequestServiceMode();

      void OnBalanceWeightStateUpdate(BalanceWeightState weightState);

      void OnAdjustmentStateMachineStateUpdate(AdjustmentStateMachineState adjustmentStateMachineState);

      void OnMeanValueResult(MainResult newResult);

      void OnIntervalWeighingSample(IntervalWeighingSample sample);

   }
}
