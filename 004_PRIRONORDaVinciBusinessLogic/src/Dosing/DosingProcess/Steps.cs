/*
 * Holds the inputs of a dose step and implements the liquid dosing strategy. The strategy first
 * reads algorithm parameters, substance data and production data from the dosing head's RFID tag
 * as a chain of asynchronous calls. It then writes the algorithm parameters to the dosing module
 * and starts dosing, and afterwards deducts the dosed weight from the tag's remaining quantity and
 * writes it back. StartDosing, LogHeadInfo and UpdateAndWriteRfidData depend on the three read
 * results kept in fields, so ReadRfidData must complete first. With RFID access turned off, tag
 * reads and writes are skipped and the service's default algorithm parameters are used.
 */
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.Generated;
using PRIRONOR.DaVinci.WebServiceContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using System;
using System.Globalization;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Devices.MtRpc.CanWingSeal;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.MtRpc.EventCollector;
using PRIRONOR.DaVinci.Base.Payload;
using AsyncCallback = PRIRONOR.DaVinci.Base.Threading.AsyncCallback;
using DosingResult = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.DosingResult;
using AlgorithmType = PRIRONOR.DaVinci.Devices.MtRpc.DosingModule.AlgorithmType;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  /// <summary>
  /// Value holder for one dose request: target weight in grams, tolerances in percent, whether to
  /// bypass RFID, and the stream helper; it does no checks on the values.
  /// </summary>
  public class DoseStepParameter
  {
    public decimal TargetWeightInG { get; private set; }
    public decimal LowerToleranceInPercent { get; private set; }
    public decimal UpperToleranceInPercent { get; private set; }
    public bool WithoutRfidAccess { get; private set; }
    public IDosingStreamHelper DosingStreamHelper { get; private set; }

    public DoseStepParameter(
      decimal targetWeightInG,
      decimal lowerToleranceInPercent,
      decimal upperToleranceInPercent,
      bool withoutRfidAccess,
      IDosingStreamHelper dosingStreamHelper)
    {
      this.TargetWeightInG = targetWeightInG;
      this.LowerToleranceInPercent = lowerToleranceInPercent;
      this.UpperToleranceInPercent = upperToleranceInPercent;
      this.WithoutRfidAccess = withoutRfidAccess;
      this.DosingStreamHelper = dosingStreamHelper;
    }
  }

  public class LiquidDoseStepStrategy : IDoseStepStrategy
  {
    private static readonly log4net.ILog Logger = log4net.LogManager.GetLogger(typeof(LiquidDoseStepStrategy));
    private readonly IDosingModuleService _dosingModuleService;
    private readonly IReservationProvider<Guid> _dosingModuleReservationProvider;
    private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
    private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
    /// <summary>
    /// When true, no tag is read or written and only default algorithm parameters are used.
    /// </summary>
    private readonly bool _withoutRfidAccess;

    /// <summary>
    /// Filled in step by step by ReadRfidData; without RFID access only this field is set and the
    /// other two stay unset.
    /// </summary>
    private LiquidAlgorithmParameterData _algorithmParameterData;
    private LiquidDosingHeadSubstanceData _dosingHeadSubstanceData;
    private DosingHeadProductionData _dosingHeadProductionData;

    public LiquidDoseStepStrategy(
      IDosingModuleService dosingModuleService,
      IReservationProvider<Guid> dosingModuleReservationProvider,
      IReservationProvider<Guid> dosingHeadReservationProvider,
      ILiquidDosingHeadDataService liquidDosingHeadDataService,
      bool withoutRfidAccess)
    {
      this._dosingModuleService = ParameterHelper.ThrowIfNull<IDosingModuleService>(dosingModuleService, "dosingModuleService");
      this._dosingModuleReservationProvider = ParameterHelper.ThrowIfNull<IReservationProvider<Guid>>(dosingModuleReservationProvider, "dosingModuleReservationProvider");
      this._dosingHeadReservationProvider = ParameterHelper.ThrowIfNull<IReservationProvider<Guid>>(dosingHeadReservationProvider, "dosingHeadReservationProvider");
      this._liquidDosingHeadDataService = ParameterHelper.ThrowIfNull<ILiquidDosingHeadDataService>(liquidDosingHeadDataService, "liquidDosingHeadDataService");
      this._withoutRfidAccess = withoutRfidAccess;
    }

    public void ReadRfidData(AsyncCallback readRfidDataFinished)
    {
      if (this._withoutRfidAccess)
      {
        // Default parameters replace the tag read, and completion is reported right away.
        this._algorithmParameterData = this._liquidDosingHeadDataService.DefaultAlgorithmParameter;
        AsyncResult.NotifyCompleted(readRfidDataFinished);
      }
      else
      {
        // Each read's callback starts the next read: algorithm data, then substance data, then
        // production data. The caller's callback is notified only at the end, or at the first read
        // that does not complete.
        this._liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(this._dosingHeadReservationProvider.Reservation, (AsyncCallback<LiquidAlgorithmParameterData>) (asyncResult => this.OnReadLiquidDosingAlgorithmDataFinished(asyncResult, readRfidDataFinished)));
      }
    }

    private void OnReadLiquidDosingAlgorithmDataFinished(AsyncResult<LiquidAlgorithmParameterData> asyncResult, AsyncCallback readRfidDataFinished)
    {
      // IsCompleted has already forwarded a read that did not complete to the caller, so the chain
      // just stops here.
      if (!IsCompleted((AsyncResult) asyncResult,(AsyncCallback) readRfidDataFinished))
      {
        return;
      }

      this._algorithmParameterData = asyncResult.Result;
      this.ReadSubstanceData(readRfidDataFinished);
    }

    private void ReadSubstanceData(AsyncCallback readRfidDataFinished)
    {
      this._liquidDosingHeadDataService.ReadSubstanceData(this._dosingHeadReservationProvider.Reservation, (AsyncCallback<LiquidDosingHeadSubstanceData>) (asyncResult => this.OnReadSubstanceDataFinished(asyncResult, readRfidDataFinished)));
    }

    private void OnReadSubstanceDataFinished(AsyncResult<LiquidDosingHeadSubstanceData> asyncResult, AsyncCallback readRfidDataFinished)
    {
      if (IsCompleted((AsyncResult)asyncResult,(AsyncCallback)readRfidDataFinished))
      {
        this._dosingHeadSubstanceData = asyncResult.Result;
        this.ReadProductionData(readRfidDataFinished);
      }
    }

    private void ReadProductionData(AsyncCallback readRfidDataFinished)
    {
      this._liquidDosingHeadDataService.ReadProductionData(this._dosingHeadReservationProvider.Reservation, (AsyncCallback<DosingHeadProductionData>) (asyncResult => this.OnReadProductionDataFinished(asyncResult, readRfidDataFinished)));
    }

    private void OnReadProductionDataFinished(AsyncResult<DosingHeadProductionData> asyncResult, AsyncCallback readRfidDataFinished)
    {
      if (!IsCompleted((AsyncResult) asyncResult,(AsyncCallback) readRfidDataFinished))
      {
        return;
      }
      
      this._dosingHeadProductionData = asyncResult.Result;
      AsyncResult.NotifyCompleted(readRfidDataFinished);
    }

    /// <summary>
    /// Needs the substance data from a completed ReadRfidData when RFID access is on.
    /// </summary>
    public void UpdateAndWriteRfidData(decimal weightInGram, bool updateAlgorithmParameter, AsyncCallback writeRfidDataFinished)
    {
      if (this._withoutRfidAccess)
      {
        AsyncResult.NotifyCompleted(writeRfidDataFinished);
      }
      else
      {
        // A head with zero filled-up quantity keeps its remaining quantity unchanged, but the
        // substance data is still written back. Otherwise the dosed weight is deducted and clamped
        // at zero: 50 g remaining minus 12.5 g gives 37.5 g, while 5 g minus 8 g gives 0.
        if (this._dosingHeadSubstanceData.FilledUpQuantity != 0M)
        {
          decimal number = this._dosingHeadSubstanceData.RemainingQuantity - weightInGram;
          if (number < 0M)
          {
            number = 0.0M;
          }
          // ChangeRemainingQuantity returns the value that is stored back, so the field holds the
          // updated data that gets written.
          this._dosingHeadSubstanceData = this._dosingHeadSubstanceData.ChangeRemainingQuantity(number);
        }

        this._liquidDosingHeadDataService.WriteLiquidDosingSubstanceData(this._dosingHeadReservationProvider.Reservation, this._dosingHeadSubstanceData, (AsyncCallback) (asyncResult => OnWriteSubstanceDataFinished(asyncResult, writeRfidDataFinished)));
      }
    }

    private static void OnWriteSubstanceDataFinished(AsyncResult asyncResult, AsyncCallback writeRfidDataFinished)
    {
      if (!IsCompleted(asyncResult,writeRfidDataFinished))
      {
        return;
      }

      AsyncResult.NotifyCompleted(writeRfidDataFinished);
    }

    public void CancelDosing()
    {
      this._dosingModuleService.CancelDosing(this._dosingModuleReservationProvider.Reservation);
    }

    public void StartDosing(decimal targetWeightG, decimal lowerToleranceInPercent, decimal upperToleranceInPercent, bool isSafePosEqualDosingPos, AsyncCallback<DosingResult> dosingFinished)
    {
      try
      {
        // Algorithm parameters from the tag are written to the module before dosing starts;
        // without RFID access nothing is written here.
        if (!this._withoutRfidAccess)
        {
          this._dosingModuleService.WriteParamAlgoLiquid(this._dosingModuleReservationProvider.Reservation, (ParamAlgorithmLiquid) this._algorithmParameterData);
        }
      }
      catch(SpectraException spectraException)
      {
        // A failure while writing the parameters is reported to the caller as a fault, and dosing
        // is not started.
        AsyncResult<DosingResult>.NotifyFaulted(dosingFinished, spectraException);
        return;
      }

      this.LogHeadInfo();

      // Completed results go straight to dosingFinished. For a result that did not complete, the
      // stored exception is rethrown so that a SpectraException can be forwarded with the same
      // state and the exception unchanged.
      this._dosingModuleService.StartDosing(this._dosingModuleReservationProvider.Reservation, AlgorithmType.Liquid, targetWeightG, lowerToleranceInPercent, upperToleranceInPercent, isSafePosEqualDosingPos, (AsyncCallback<DosingResult>) delegate(AsyncResult<DosingResult> dosingResult)
      {
        try
        {
          dosingResult.HandleWithNotCompleted((AsyncCallback<DosingResult>) dosingFinished, (AsyncCallback<DosingResult>) (notCompletedResult =>
            {
              try
              {
                ((AsyncResult) notCompletedResult).RethrowException();
              }
              catch (SpectraException)
              {
                notCompletedResult.NotifyInheritNotCompleted<DosingResult>(dosingFinished, (MapException) (exception => exception));
              }
            }));
        }
        catch (SpectraException spectraException)
        {
          // A SpectraException raised while handling the result becomes a fault for the caller
          // instead of escaping the device callback.
          AsyncResult<DosingResult>.NotifyFaulted(dosingFinished, spectraException);
        }
      });
    }

    private void LogHeadInfo()
    {
      // Production data is only read from the tag, so without RFID access there is nothing to log.
      if (this._withoutRfidAccess)
      {
        return;
      }

      string info = String.Format(CultureInfo.CurrentCulture, "Head info: Id {0}, Type {1}, PumpPressure {2}",
                     this._dosingHeadProductionData.HeadId,
                     this._dosingHeadProductionData.HeadTypeName,
                     this._algorithmParameterData.PumpPressure);
      Logger.Info(info);
    }

    /// <summary>
    /// Turns an asynchronous result into a yes or no for the read and write chains. On completion
    /// it returns true; otherwise it forwards the not-completed state to asyncCallback, passes
    /// exceptions through unchanged, and returns false. The flag is read right after
    /// HandleWithNotCompleted returns, so this relies on the handler running before that call
    /// returns.
    /// </summary>
    private static bool IsCompleted(AsyncResult asyncResult, AsyncCallback asyncCallback)
    {
      bool isCompleted = false;
      asyncResult.HandleWithNotCompleted(
        (AsyncCallback)(completed => { isCompleted = true; }),
        (AsyncCallback)(notCompleted =>
        {notCompleted.NotifyInheritNotCompleted(asyncCallback, (MapException)(exception => exception)); isCompleted = false; }));
      return isCompleted;
    }
  }
}
