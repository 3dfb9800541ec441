/*
 * Builds up the liquid pump pressure from data stored on the attached dosing head, either when
 * standby ends or when BuildupPumpPressure is called. Activate subscribes to standby events, and
 * each build-up runs as a chain of asynchronous callbacks: reserve the head's data source, read
 * production data, read algorithm data, release the head, validate the pressure, reserve the pump,
 * build pressure, release the pump. One lock guards _activated and _disposed. The conditions are
 * checked again just before pressure is built, because state can change while the reads run.
 * Failed calls are logged as warnings, except cancellations.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.AutomatedDosing
{
  public class WeighingTaskLiquidPressureControl : IWeighingTaskLiquidPressureControl, IDisposable
  {
    private static readonly ILog Log = LogManager.GetLogger(typeof(WeighingTaskLiquidPressureControl));

    /// <summary>
    /// Used as the reservation timeout for both the dosing head data source and the pump.
    /// </summary>
    private const int ReservationTimeout = 5000;

    private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
    private readonly IPumpService                 _pumpService;
    private readonly IStandbyService              _standbyService;
    private readonly IDosingHeadDataValidator     _dosingHeadDataValidator;

    private readonly object _lock = new object();

    /// <summary>
    /// Set by Activate and Deactivate under _lock. It is one of the conditions checked before every
    /// build-up step.
    /// </summary>
    private bool _activated;
    private bool _disposed;

    public WeighingTaskLiquidPressureControl(ILiquidDosingHeadDataService liquidDosingHeadDataService,
                                             IPumpService                 pumpService,
                                             IStandbyService              standbyService,
                                             IDosingHeadDataValidator     dosingHeadDataValidator)
    {
      _liquidDosingHeadDataService = liquidDosingHeadDataService.ThrowIfNull("liquidDosingHeadDataService");
      _pumpService                 = pumpService.ThrowIfNull("pumpService");
      _standbyService              = standbyService.ThrowIfNull("standbyService");
      _dosingHeadDataValidator     = dosingHeadDataValidator.ThrowIfNull("dosingHeadDataValidator");
    }

    #region IWeighingTaskLiquidPressureControl Members

    /// <summary>
    /// Events keep one entry per subscription. Calling Activate twice therefore adds the handler
    /// twice, and a single standby exit then starts two build-up chains.
    /// </summary>
    public void Activate()
    {
      lock (_lock)
      {
        _activated = true;
      }

      _standbyService.Standby += OnStandbyServiceOnStandby;
    }

    public void Deactivate()
    {
      lock (_lock)
      {
        _activated = false;
      }

      _standbyService.Standby -= OnStandbyServiceOnStandby;
    }

    public void BuildupPumpPressure()
    {
      BuildUpPumpPressureIfConditionsAreOk();
    }

    #endregion

    /// <summary>
    /// Only leaving standby (IsStandbyActive false) starts a build-up. The nested lock in
    /// BuildUpPumpPressureIfConditionsAreOk is allowed because C# locks are reentrant for the same
    /// thread.
    /// </summary>
    private void OnStandbyServiceOnStandby(object sender, StandbyEventArgs e)
    {
      if (e.IsStandbyActive)
      {
        return;
      }

      lock (_lock)
      {
        if (_disposed)
        {
          return;
        }

        BuildUpPumpPressureIfConditionsAreOk();
      }
    }

    private void BuildUpPumpPressureIfConditionsAreOk()
    {
      lock (_lock)
      {
        if (!CheckConditionsForBuildUpPumpPressure())
        {
          return;
        }

        var dosingHeadId = _liquidDosingHeadDataService.GetAttachedCompatibleDosingHeadId(DosingHeadLocation.DosingModule);
        // An empty Guid means no compatible head is attached at the dosing module, so nothing is
        // started.
        if (dosingHeadId == default(Guid))
        {
          return;
        }

        // The reservation completes asynchronously, and its result carries the reservation id used
        // by every later read and release.
        _liquidDosingHeadDataService.ReserveDosingHeadDataSource(dosingHeadId, ReservationTimeout,
                                                                 asyncResult => Handle(asyncResult, OnReserveDosingHeadDataSourceFinished));
      }
    }

    private bool CheckConditionsForBuildUpPumpPressure()
    {
      return !_disposed && _activated && !_standbyService.IsStandbyActive && _pumpService.IsPumpAvailable;
    }

    private void OnReserveDosingHeadDataSourceFinished(Guid reservationId)
    {
      _liquidDosingHeadDataService.ReadProductionData(
        reservationId, 
        readProductionDataResult => readProductionDataResult.HandleWithNotCompleted(
          completedResult =>
            {
              // Data written with a newer general version than this service supports is not read
              // further. The head is released directly.
              if (completedResult.Result.GeneralVersion > _liquidDosingHeadDataService.CurrentGeneralVersion)
              {
                _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
                return;
              }

              // ReleaseDosingHeadAndHandle frees the head before handling the result, so the
              // reservation ends on both success and failure.
              _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(reservationId, asyncResult => ReleaseDosingHeadAndHandle(asyncResult, OnReadLiquidDosingAlgorithmDataFinished, reservationId));
            },
          notCompletedResult => ReleaseDosingHeadAndHandle(notCompletedResult, null, reservationId)));
    }

    private void OnReadLiquidDosingAlgorithmDataFinished(LiquidAlgorithmParameterData algorithmParameterData)
    {
      // The invariant culture keeps the decimal point fixed, for example 2.5 rather than "2,5".
      // The validator signals a valid value with a null or empty message.
      var validationMessage = _dosingHeadDataValidator.ValidatePumpPressure(algorithmParameterData.PumpPressure.ToString(CultureInfo.InvariantCulture));
      if (string.IsNullOrEmpty(validationMessage))
      {
        ReservePumpServiceAndBuildUpPumpPressure(algorithmParameterData.PumpPressure);
      }
      else
      {
        Log.WarnFormat("Invalid pump pressure {0} bar", algorithmParameterData.PumpPressure);
      }
    }

    private void ReservePumpServiceAndBuildUpPumpPressure(decimal pumpPressure)
    {
      _pumpService.Reserve(ReservationTimeout, 
        reservationResult => Handle(reservationResult, reservationId => BuildUpPumpPressure(pumpPressure, reservationId)));
    }

    /// <summary>
    /// Runs in the pump reservation callback. Standby, Deactivate or Dispose may have happened
    /// during the asynchronous reads, so the conditions are checked again under the lock.
    /// </summary>
    private void BuildUpPumpPressure(decimal pumpPressure, Guid reservationId)
    {
      lock (_lock)
      {
        try
        {
          if (!CheckConditionsForBuildUpPumpPressure())
          {
            return;
          }

          _pumpService.BuildPressure(reservationId, pumpPressure, buildPressureResult => Handle(buildPressureResult, null));
        }
        finally
        {
          // Runs on every path, including when the conditions no longer hold and no pressure is
          // requested.
          _pumpService.Release(reservationId);
        }
      }
    }

    private void ReleaseDosingHeadAndHandle<T>(AsyncResult<T> asyncResult, Action<T> action, Guid reservationId)
    {
      _liquidDosingHeadDataService.ReleaseDosingHeadDataSource(reservationId);
      Handle(asyncResult, action);
    }

    /// <summary>
    /// Completed results go to the action when one is given. Not-completed results are rethrown,
    /// and only SpectraException is caught, so other exception types leave this callback.
    /// Cancellations are caught silently, while other Spectra failures are logged.
    /// </summary>
    private static void Handle<T>(AsyncResult<T> asyncResult, Action<T> action)
    {
      asyncResult.HandleWithNotCompleted(
        completedResult =>
          {
            if (action != null)
            {
              action(completedResult.Result);
            }
          },
        notCompletedResult =>
          {
            try
            {
              notCompletedResult.RethrowException();
            }
            catch (SpectraException)
            {
              if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
              {
                Log.Warn("Async call failed.", notCompletedResult.Exception);
              }
            }
          });
    }

    /// <summary>
    /// Sets _disposed under the same lock as the callbacks, so any callback that runs later stops
    /// at its condition check. A second call does nothing.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      lock (_lock)
      {
        if (disposing && !_disposed)
        {
          _disposed = true;
          _standbyService.Standby -= OnStandbyServiceOnStandby;
        }
      }
    }

    #region IDisposable Members

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion
  }
}
