/*
 * Runs a one-time start-up initialization of the sample changer once its device software is up to
 * date, and publishes progress through InitializationStatus and its change event. Activate
 * subscribes to the device's connection-state changes, and each change re-checks readiness; the
 * first ready check claims a run-once flag under _lock. The run brings the dosing lift home first
 * if it is above the home position, reserving and releasing the lift around the move, then
 * reserves, initializes and releases the sample changer. Each asynchronous step continues in the
 * callback of the previous one. Cancelled branches, SpectraException faults and unsuccessful
 * results set FinishedAndFailed.
 */
using System;
using log4net;
using log4net.Core;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.MtRpc.Adjustment;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingLift;
using PRIRONOR.DaVinci.Devices.SampleChanger;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using Decimal = System.Decimal;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger
{
  public class SampleChangerInitializer : ISampleChangerInitializer, IActivatableService
  {
    /// <summary>
    /// Timeout passed to both Reserve calls, for the dosing lift and for the sample changer.
    /// </summary>
    private const Int32 ReservationTimeout = 10000;

    private static readonly ILog Log = LogManager.GetLogger(typeof(SampleChangerInitializer));

    /// <summary>
    /// Lift positions at or below this value count as home, so Initialize skips the homing move for
    /// them.
    /// </summary>
    private static readonly Decimal HomePosition = 1;

    /// <summary>
    /// Guards _initializationStatus and _initializeTriggered, so the status compare-and-set and the
    /// run-once check each happen atomically.
    /// </summary>
    private readonly Object _lock = new Object();
    private readonly ISampleChangerService _sampleChangerService;
    private readonly IDosingLiftService _dosingLiftService;
    /// <summary>
    /// Called only in Activate, after the availability check, so no device is requested when the
    /// sample changer is absent.
    /// </summary>
    private readonly Func<IUpdateableDevice> _getSampleChangerDevice;
    private readonly IWeighingService _weighingService;

    private SampleChangerInitializationStatus _initializationStatus;
    /// <summary>
    /// Run-once flag, set by the first InitializeIfReady that finds the software up to date and
    /// cleared by Deactivate.
    /// </summary>
    private Boolean _initializeTriggered;
    /// <summary>
    /// Stays null when Activate returns early because the sample changer is not available, which is
    /// why Deactivate checks it.
    /// </summary>
    private IUpdateableDevice _updateableSampleChanger;

    public SampleChangerInitializer(ISampleChangerService sampleChangerService, IDosingLiftService dosingLiftService, IWeighingService weighingService, Func<IUpdateableDevice> getSampleChangerDevice)
    {
      _sampleChangerService = ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
      _dosingLiftService = ParameterHelper.ThrowIfNull(dosingLiftService, "dosingLiftService");
      _weighingService = ParameterHelper.ThrowIfNull(weighingService, "weighingService");
      _getSampleChangerDevice = ParameterHelper.ThrowIfNull(getSampleChangerDevice, "getSampleChangerDevice");

      // Goes through the setter, which raises InitializationStatusChanged only if the value
      // differs from the field's current value.
      InitializationStatus = SampleChangerInitializationStatus.None;
    }

    public void Activate()
    {
      if (!_sampleChangerService.IsSampleChangerAvailable)
      {
        InitializationStatus = SampleChangerInitializationStatus.NotAvailable;
        return;
      }

      _updateableSampleChanger = _getSampleChangerDevice().ThrowIfNull("updateableSampleChanger");

      _updateableSampleChanger.ConnectionStateChanged += UpdateableSampleChangerOnConnectionStateChanged;

      // Checks right away as well, because an already up-to-date device would otherwise wait for
      // the next connection-state change.
      InitializeIfReady();
    }

    public void Deactivate()
    {
      // Activate may have returned before assigning the device, so there may be no handler to
      // detach.
      if (_updateableSampleChanger != null)
      {
        _updateableSampleChanger.ConnectionStateChanged -= UpdateableSampleChangerOnConnectionStateChanged;
      }

      lock (_lock)
      {
        // Clearing the flag means a later Activate can start another initialization run.
        _initializeTriggered = false;
      }
    }

    public event EventHandler<EventArgs> InitializationStatusChanged;

    public SampleChangerInitializationStatus InitializationStatus
    {
      get
      {
        lock (_lock)
        {
          return _initializationStatus;
        }
      }
      // Compares and stores under the lock but raises the event outside it, so handlers don't run
      // while the lock is held; setting the same value again raises nothing.
      private set
      {
        lock (_lock)
        {
          if (_initializationStatus == value)
          {
            return;
          }

          _initializationStatus = value;
        }

        InitializationStatusChanged.Raise(this, new EventArgs());
      }
    }

    private void UpdateableSampleChangerOnConnectionStateChanged(Object sender, StateChangedEventArgs<UsbRpcPeripheralConnectionState> stateChangedEventArgs)
    {
      InitializeIfReady();
    }

    private void InitializeIfReady()
    {
      // Any other software status leaves the work to a later connection-state change.
      if (_updateableSampleChanger.SoftwareStatus == DeviceSoftwareStatus.UpToDate)
      {
        lock (_lock)
        {
          // A second event arriving during or after a run returns here, so Initialize runs once
          // per activation.
          if (_initializeTriggered)
          {
            return;
          }

          _initializeTriggered = true;
        }

        InitializationStatus = SampleChangerInitializationStatus.Initializing;
        Initialize();
        // Initialize only starts the asynchronous chain; Deactivate then detaches the handler so
        // no connection change can restart it, while the pending callbacks keep running.
        Deactivate();
      }
      else
      {
        InitializationStatus = SampleChangerInitializationStatus.WaitingForInitialization;
      }
    }

    private void Initialize()
    {
      try
      {
        // Example: at position 1 or 0.5 the sample changer is initialized directly; at 3 the lift
        // is homed first and InitializeSampleChanger is passed on as the continuation.
        if (_dosingLiftService.GetCurrentPosition() <= HomePosition)
        {
          InitializeSampleChanger();
        }
        else
        {
          MoveDosingLiftToHome(InitializeSampleChanger);
        }
      }
      catch (SpectraException ex)
      {
        // Only SpectraExceptions thrown synchronously by the position read or the start calls land
        // here; later failures arrive in the callbacks.
        Log.LogSpectraException(Level.Error, "Exception occured", ex);
        InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
      }
    }

    private void MoveDosingLiftToHome(Action initializeSampleChanger)
    {
      // The reservation id delivered on completion is needed by GoToHomePosition and by Release.
      _dosingLiftService.Reserve(ReservationTimeout, delegate(AsyncResult<Guid> asyncResult)
      {
        asyncResult.Handle(
          delegate(AsyncResult<Guid> completedResult)
          {
            MoveDosingLiftToHome(completedResult.Result, initializeSampleChanger);
          },
          delegate(AsyncResult<Guid> canceledResult)
          {
            Log.Fatal("InitializeSampleChanger with unexpected result canceled.");
            InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;

            // The status is set before throwing so listeners see the failure even though the
            // exception escapes the callback.
            throw new InvalidOperationException("InitializeSampleChanger with unexpected result canceled.");
          },
          delegate(AsyncResult<Guid> faultedResult)
          {
            try
            {
              // RethrowException surfaces the stored fault so it can be filtered by type; only
              // SpectraException is caught and turned into a failed status.
              faultedResult.RethrowException();
            }
            catch (SpectraException ex)
            {
              Log.Error("InitializeSampleChanger failed.", ex);
              InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
            }
          });
      });
    }

    private void MoveDosingLiftToHome(Guid reservationId, Action initializeSampleChanger)
    {
      _dosingLiftService.GoToHomePosition(
        reservationId,
        delegate(AsyncResult<DosingLiftResult> asyncResult)
        {
          // Released before the outcome is examined, so the lift is freed on success, cancellation
          // and fault alike.
          _dosingLiftService.Release(reservationId);

          asyncResult.Handle(
            delegate(AsyncResult<DosingLiftResult> completedResult)
            {
              DosingLiftResult moveToHomeDosingLiftResult = completedResult.Result;

              // Any result other than Positioned counts as failure, and the sample changer is then
              // not initialized.
              if (moveToHomeDosingLiftResult == DosingLiftResult.Positioned)
              {
                initializeSampleChanger();
              }
              else
              {
                Log.ErrorFormat("MoveDosingLiftToHome failed with result {0}.", completedResult.Result);
                InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
              }
            },
            delegate(AsyncResult<DosingLiftResult> canceledResult)
            {
              Log.Fatal("MoveDosingLiftToHome with unexpected result canceled.");
              InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;

              throw new InvalidOperationException("MoveDosingLiftToHome with unexpected result canceled.");
            },
            delegate(AsyncResult<DosingLiftResult> faultedResult)
            {
              try
              {
                faultedResult.RethrowException();
              }
              catch (SpectraException ex)
              {
                Log.Error("MoveDosingLiftToHome failed.", ex);
                InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
              }
            });
        });
    }

    private void InitializeSampleChanger()
    {
      _sampleChangerService.Reserve(ReservationTimeout, delegate(AsyncResult<Guid> asyncResult)
      {
        // Unlike the other handlers, cancellation and fault share one branch here, which rethrows
        // the stored exception and handles SpectraException like the others.
        asyncResult.HandleWithNotCompleted(
          delegate(AsyncResult<Guid> completedResult)
          {
            InitializeSampleChanger(completedResult.Result);
          },
          delegate(AsyncResult<Guid> notCompletedResult)
          {
            try
            {
              notCompletedResult.RethrowException();
            }
            catch (SpectraException ex)
            {
              Log.Error("Reserve SampleChangerService failed.", ex);
              InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
            }
          });
      });
    }

    private void InitializeSampleChanger(Guid reservationId)
    {
      _sampleChangerService.Initialize(
        reservationId,
        delegate(AsyncResult<SampleChangerInitializeResult> asyncResult)
        {
          // Released before the result is evaluated, matching the dosing lift step.
          _sampleChangerService.Release(reservationId);

          asyncResult.Handle(
            delegate(AsyncResult<SampleChangerInitializeResult> completedResult)
            {
              if (completedResult.Result == SampleChangerInitializeResult.Done)
              {
                Log.Debug("SampleChanger initialization done.");
                // Ready is reported before initial zeroing starts, so listeners don't wait for the
                // zero to finish.
                InitializationStatus = SampleChangerInitializationStatus.FinishedAndReady;

                // After the initial zero, the dead load is recorded whatever AdjustmentState the
                // callback receives.
                _weighingService.StartInitialZero(delegate(AdjustmentState state)
                {
                  _sampleChangerService.SetInitialDeadLoad();
                }, Initiator.Balance);
              }
              else
              {
                Log.Error("SampleChanger initialization failed.");
                InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
              }
            },
            delegate(AsyncResult<SampleChangerInitializeResult> canceledResult)
            {
              Log.Fatal("InitializeSampleChanger with unexpected result canceled.");
              InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;

              throw new InvalidOperationException("InitializeSampleChanger with unexpected result canceled.");
            },
            delegate(AsyncResult<SampleChangerInitializeResult> faultedResult)
            {
              try
              {
                faultedResult.RethrowException();
              }
              catch (SpectraException ex)
              {
                Log.Error("InitializeSampleChanger failed.", ex);
                InitializationStatus = SampleChangerInitializationStatus.FinishedAndFailed;
              }
            });
        });
    }
  }
}
