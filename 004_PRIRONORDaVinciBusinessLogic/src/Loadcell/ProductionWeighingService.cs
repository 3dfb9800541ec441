using System;
using System.ComponentModel;

using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.BusinessLogic.Loadcell
{
   /// <summary>
   /// Provides all the functionality of the LoadcellProxy at the moment.
   /// + results are retrieved via callback delegate
   /// </summary>
   public sealed class ProductionWeighingService : WeighingServiceBase, IWeighingService, IWeightStreamProvider
   {
      private readonly ILoadcell _loadcell;
      private readonly ILoadcellSettings _loadcellSettings;

      #region constructor and destructor

      public ProductionWeighingService(ILoadcell loadcell, ILoadcellSettings loadcellSettings) :
         base(loadcell, loadcellSettings)
      {
         // Each dependency is checked before the PropertyChanged handler is attached, so a null
         // argument throws before any subscription exists on the load cell.
         _loadcell = loadcell.ThrowIfNull("loadcell");
         _loadcellSettings = loadcellSettings.ThrowIfNull("loadcell");
         // This subscription is never removed here, so the load cell keeps this service reachable
         // for as long as the load cell lives.
         _loadcell.PropertyChanged += OnLoadcellPropertyChanged;
      }
      #endregion

      /// <summary>
      /// Only the two result-creation states are forwarded. Subscribers get an empty EventArgs and
      /// must read MainResultCreationState or MeanValueResultCreationState themselves.
      /// </summary>
      private void OnLoadcellPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
      {
         // Both checks are independent, so one notification naming both properties raises both
         // events.
         if (propertyChangedEventArgs.IsPropertyNotified("MainResultCreationState"))
         {
            // Events declared in this class are raised only from here, and only when the load cell
            // reports a change.
            MainResultCreationStateUpdate.WhenNotNull(eventHandler => eventHandler.Invoke(this, EventArgs.Empty));
         }

         if (propertyChangedEventArgs.IsPropertyNotified("MeanValueResultCreationState"))
         {
            MeanValueResultCreationStateUpdate.WhenNotNull(eventHandler => eventHandler.Invoke(this, EventArgs.Empty));
         }
      }

      #region Methods
      /// <summary>
      /// Initial zero is available when legal for trade is configured.
      /// </summary>
      public bool IsInitialZeroAvailable
      {
         get { return _loadcellSettings.IsLegalForTradeConfigured; }
      }

      /// <summary>
      /// The events below are forwarded straight to the load cell. Handlers are raised with the
      /// load cell's sender and on whatever thread it uses, not through this service.
      /// </summary>
      public event EventHandler<StateChangedEventArgs> StateChanged
      {
         add { _loadcell.StateChanged += value; }
         remove { _loadcell.StateChanged -= value; }
      }

      public event EventHandler<IntervalWeighingUpdateEventArgs> IntervalWeighingUpdate
      {
         add { _loadcell.IntervalWeighingUpdate += value; }
         remove { _loadcell.IntervalWeighingUpdate -= value; }
      }

      public event EventHandler<MainWeightUpdateEventArgs> MainWeightUpdate
      {
         add { _loadcell.MainWeightUpdate += value; }
         remove { _loadcell.MainWeightUpdate -= value; }
      }

      public event EventHandler<HostWeightUpdateEventArgs> HostWeightUpdate
      {
         add { _loadcell.HostWeightUpdate += value; }
         remove { _loadcell.HostWeightUpdate -= value; }
      }

      public event EventHandler<BalanceWeightStateUpdateEventArgs> BalanceWeightStateUpdate
      {
         add { _loadcell.BalanceWeightStateUpdate += value; }
         remove { _loadcell.BalanceWeightStateUpdate -= value; }
      }

      public OperatingState OperatingState
      {
         get { return _loadcell.OperatingState; }
      }

      public BalanceWeightState BalanceWeightState
      {
         get { return _loadcell.BalanceWeightState; }
      }

      /// <summary>
      /// Reads and writes pass through unchanged; any range check happens in the load cell.
      /// </summary>
      public byte HostWeightUpdateRate
      {
         get { return _loadcell.HostWeightUpdateRate; }
         set { _loadcell.HostWeightUpdateRate = value; }
      }

      /// <summary>
      /// The result arrives through resultCallback, not as a return value. TareImmediately is the
      /// synchronous counterpart and returns a success flag.
      /// </summary>
      public void StartTare(Action<AdjustmentState> resultCallback, Initiator initiator)
      {
        _loadcell.StartTare(resultCallback, initiator);
      }

      public bool TareImmediately()
      {
        return _loadcell.TareImmediately();
      }

      public void SetTare(WeightValue tareValue)
      {
         _loadcell.SetTare(tareValue);
      }

      public TareWeightResult GetTare()
      {
        return _loadcell.GetTare();
      }

      public void ClearTare()
      {
         _loadcell.ClearTare();
      }

      public void StartZero(Action<AdjustmentState> resultCallback, Initiator initiator)
      {
        _loadcell.StartZero(resultCallback, initiator);
      }

      public bool ZeroImmediately()
      {
        return _loadcell.ZeroImmediately();
      }

      /// <summary>
      /// Callers should check IsInitialZeroAvailable first. This method forwards without checking
      /// it.
      /// </summary>
      public void StartInitialZero(Action<AdjustmentState> resultCallback,
         Initiator initiator)
      {
         _loadcell.StartInitialZero(resultCallback, initiator);
      }

      public Initiator ZeroTareInitiator
      {
         get { return _loadcell.ZeroTareInitiator; }
      }

      public FullWeightSample DisplayWeight
      {
         get { return _loadcell.DisplayWeight; }
      }

      public WeightUnit DisplayUnit
      {
         get { return _loadcell.DisplayUnit; }
         set { _loadcell.DisplayUnit = value; }
      }


      public WeightUnit InfoUnit
      {
         get { return _loadcell.InfoUnit; }
         set { _loadcell.InfoUnit = value; }
      }

      public void Clear()
      {
        _loadcell.Clear();
      }

      /// <summary>
      /// As request object this operation returns a decimal value of the
      /// weighing resolution for the unit and range indexes passed in the
      /// request parameters.
      /// </summary>
      /// <param name="unit">The unit.</param>
      /// <param name="rangeIndex">The range index.</param>
      /// <returns></returns>
      public decimal GetUnitRangeResolution(WeightUnit unit, int rangeIndex)
      {
         return _loadcell.GetUnitRangeResolution(unit, rangeIndex);
      }

      public void CancelMainResult()
      {
        _loadcell.CancelMainResult();
      }

      /// <summary>
      /// Asynchronous request, which is completed, when the result is delivered via the callback. This callback is raised
      /// with status error, when timeout runs out; in case captureDelay and timout are incompatible, ArgumentException is thrown
      /// </summary>
      /// <param name="timeout"></param>
      /// <param name="captureDelay"></param>
      /// <param name="suppressAlibiId"></param>
      /// <param name="resultCallback"></param>
      public void CreateMainResult(ushort timeout, int captureDelay, bool suppressAlibiId, Action<MainResult> resultCallback)
      {
        // This overload always passes false for dosing stability, so the result is governed by
        // timeout and captureDelay only.
        _loadcell.CreateMainResult(timeout, captureDelay, suppressAlibiId, false, resultCallback);
      }

      /// <summary>
      /// Asynchronous request, which is completed, when the result is delivered via the callback.
      /// The measurement is only completed if the zero band checker has detected a stable entry in the zero band.
      /// </summary>
      /// <param name="suppressAlibiId">if set to <c>true</c> [suppress alibi identifier].</param>
      /// <param name="resultCallback">The result callback.</param>
      public void CreateMainResultWithDosingStability(bool suppressAlibiId, Action<MainResult> resultCallback)
      {
         // This path passes 0 as timeout, -1 as capture delay and true for dosing stability.
         // Completion then depends on the zero band check rather than a caller-given time.
         _loadcell.CreateMainResult(0, -1, suppressAlibiId, true, resultCallback);
      }

      public ResultCreationState MainResultCreationState
      {
         get { return _loadcell.MainResultCreationState; }
      }

      /// <summary>
      /// Updated only when relevant values change.
      /// E.g. Start maani => state 'pending'
      /// E.g. Recognition of result => state "active"
      /// E.g. maani completed successfully => state "inactive"
      /// E.g. Error => state "error"
      /// Proxy and users have to fetch the result, if they would like to obtain it.
      /// </summary>
      public event EventHandler MainResultCreationStateUpdate;

      /// <summary>
      /// This is false on XSR terminals even when the load cell itself offers mean value results.
      /// </summary>
      public bool IsCreateMeanValueResultAvailable
      {
         get { return _loadcell.IsCreateMeanValueResultAvailable && !TypeDataSettings.IsXsrTerminal; }
      }

      public void CreateMeanValueResult(ushort captureDelay, ushort captureDuration, Action<MainResult> resultCallback)
      {
         _loadcell.CreateMeanValueResult(captureDelay, captureDuration, resultCallback);
      }

      public ResultCreationState MeanValueResultCreationState
      {
         get { return _loadcell.MeanValueResultCreationState; }
      }

      public event EventHandler MeanValueResultCreationStateUpdate;

      public void CancelMeanValueResult()
      {
        _loadcell.CancelMeanValueResult();
      }

      /// <summary>
      /// Get/set the Host unit
      /// </summary>
      /// <remarks>
      /// The host unit is a fix unit, that is independent of the display unit.
      /// The host unit will not change after a unit switching operation.
      /// </remarks>
      public WeightUnit HostUnit
      {
         get { return _loadcell.HostUnit; }  
         set { _loadcell.HostUnit = value; }
      }

      public void CancelHostResult()
      {
        _loadcell.CancelHostResult();
      }

      /// <summary>
      /// Unlike CreateMainResult, the capture delay here is a decimal, and there is no dosing
      /// stability option.
      /// </summary>
      public void CreateHostResult(ushort timeout, decimal captureDelay, bool suppressAlibiId, Action<HostResult> resultCallback)
      {
         _loadcell.CreateHostResult(timeout, captureDelay, suppressAlibiId, resultCallback);
      }

      public void StartIntervalWeighingStream(ushort sampleRatio)
      {
        _loadcell.StartIntervalWeighingStream(sampleRatio);
      }

      public void StopIntervalWeighingStream()
      {
        _loadcell.StopIntervalWeighingStream();
      }

      /// <summary>
      /// This operation reads the analog sensor inputs signal. 
      /// These signals are result of weighing measures represented as a sensor-raw-value.
      /// </summary>
      public SensorValues GetSensorValues()
      {
        return _loadcell.GetSensorValues();
      }

      /// <summary>
      /// This is a plain property write on the load cell. Any movement or validation is up to the
      /// load cell.
      /// </summary>
      public void SetInternalWeightPosition(InternalWeightPosition internalWeightPosition)
      {
         _loadcell.InternalWeightPosition = internalWeightPosition;
      }

      public InternalWeightPosition GetInternalWeightPosition()
      {
        return _loadcell.InternalWeightPosition;
      }

      #endregion
   }
}
