/*
 * Connects LabX peripheral requests to the static detection and antistatic services and reports
 * each outcome back through the peripheral notifier. Request methods acquire a shared service from
 * its resource manager, act on it, release it, and queue the answer on the business worker.
 * Activate subscribes to detection-state and door events and records each door's status. Later
 * door transitions can start the ionizers according to the stored configuration, and a one-shot
 * timer stops them again after a configured time. The lock serializes static detection requests,
 * detection events and door events, and it guards the door map and the last detection status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using log4net;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Antistatic;
using PRIRONOR.DaVinci.BusinessLogic.StaticDetect;
using PRIRONOR.DaVinci.Devices.Door;
using PRIRONOR.DaVinci.Devices.Door.Generated;
using PRIRONOR.DaVinci.Devices.InternalIonizer;
using PRIRONOR.DaVinci.Devices.InternalIonizer.Generated;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.PeripheralService
{
  /// <summary>
  /// Activation wires and unwires the event subscriptions, and disposal also stops and releases the
  /// after-door-closed timer.
  /// </summary>
  internal class LabXAntistaticService : IActivatableService, IDisposable
  {
    /// <summary>
    /// Duration value passed to every timed internal discharge start, whether from a client request
    /// or after all doors close; its unit is whatever StartTimedDischargingInternal expects.
    /// </summary>
    private const int InternalIonizerMaxDuration = 5;

    private static readonly ILog Log = LogManager.GetLogger(typeof(LabXAntistaticService));

    /// <summary>
    /// Taken by the static detection start and stop methods, the detection event handler and the
    /// door handler. The ionizer state methods and CancelAll do not take it.
    /// </summary>
    private readonly object _lockObj = new object();

    private readonly ILabXPeripheralNotifier _peripheralNotifier;
    private readonly ILoadcell _loadcell;
    private readonly IResourceManager<IStaticDetectionService> _staticDetectionServiceResourceManager;
    private readonly IResourceManager<IAntistaticService> _antistaticServiceResourceManager;
    private readonly IDoorService _doorService;
    private readonly IWorker _businessWorker;
    /// <summary>
    /// Read-only views are used for queries and event subscription without acquiring the shared
    /// resource.
    /// </summary>
    private readonly IAntistaticService _readOnlyAntistaticService;
    private readonly IInternalIonizerRpcDevice _internalIonizer;
    /// <summary>
    /// Created disabled and only armed by the door handler. Its callback disables it again, so it
    /// fires once per arming.
    /// </summary>
    private readonly ITimer _afterDoorClosedTimer;
    private readonly IStaticDetectionService _readOnlyStaticDetectionService;

    /// <summary>
    /// Null until Activate fills it; the door handler compares the before and after state of this
    /// map.
    /// </summary>
    private IDictionary<DoorIdentifier, Status> _doors;
    /// <summary>
    /// Starts default-constructed so the door handler has a configuration to read before any client
    /// sets one.
    /// </summary>
    private SetIonizerConfigurationRequest _currentConfiguration;
    /// <summary>
    /// Last detection status other than Unknown; it decides whether a Stopped event ends a
    /// detection that was actually running.
    /// </summary>
    private DetectionStatus _previousDetectionStatus;

    public LabXAntistaticService(
      IResourceManager<IAntistaticService> antistaticServiceResourceManager,
      IResourceManager<IStaticDetectionService> staticDetectionServiceResourceManager,
      IDoorService doorService,
      ITimerFactory timerFactory,
      ILabXPeripheralNotifier notifier,
      IInternalIonizerRpcDevice internalIonizer,
      IWorker businessWorker,
      ILoadcell loadcell)
    {
      _antistaticServiceResourceManager = antistaticServiceResourceManager.ThrowIfNull("antistaticServiceResourceManager");
      _staticDetectionServiceResourceManager = staticDetectionServiceResourceManager.ThrowIfNull("staticDetectionServiceResourceManager");
      _doorService = doorService.ThrowIfNull("doorService");
      // The factory is only validated, because it is used once below to build the timer and is not
      // kept.
      timerFactory.ThrowIfNull("timerFactory");
      _peripheralNotifier = notifier.ThrowIfNull("notifier");
      _internalIonizer = internalIonizer.ThrowIfNull("internalIonizer");
      _businessWorker = businessWorker.ThrowIfNull("businessWorker");
      _loadcell = loadcell.ThrowIfNull("loadcell");

      _readOnlyAntistaticService = _antistaticServiceResourceManager.ReadOnlyResource;
      _readOnlyStaticDetectionService = _staticDetectionServiceResourceManager.ReadOnlyResource;

      // Infinite due time and period leave the timer idle until Change arms it. The state argument
      // is not read by the callback.
      _afterDoorClosedTimer = timerFactory.CreateTimer(AfterDoorClosedDurationElapsed, this, Timeout.Infinite, Timeout.Infinite);

      _currentConfiguration = new SetIonizerConfigurationRequest();
    }

    public void StartStaticDetection(Weight threshold)
    {
      // If the shared service cannot be acquired, nothing is started and no notification is sent.
      lock (_lockObj)
      {
        IStaticDetectionService managedStaticDetectionService;
        if (_staticDetectionServiceResourceManager.TryAcquireShared(out managedStaticDetectionService))
        {
          try
          {
            // When detection is unavailable, the client still gets an Error result, carrying the
            // current environment setting, instead of silence.
            if (managedStaticDetectionService.IsStaticDetectionAvailable)
            {
              managedStaticDetectionService.StartDetection(threshold);
            }
            else
            {
              _businessWorker.DoTask(() =>
              {
                var answer = new DetectStaticChargeAnswer()
                {
                  Status = StaticDetectStatus.Error,
                  EnvironmentSetting = managedStaticDetectionService.RobustStaticDetectionModeEnabled
                    ? EsdEnvironmentSetting.SensitiveAndPrecise
                    : EsdEnvironmentSetting.Normal
                };
                _peripheralNotifier.SendDetectStaticChargeNotification(answer);
              });
            }
          }
          catch (Exception)
          {
            // A failure is reported to the client as an Error result and is then rethrown; the
            // finally block still releases the service.
            _businessWorker.DoTask(() =>
            {
              var answer = new DetectStaticChargeAnswer()
              {
                Status = StaticDetectStatus.Error,
                EnvironmentSetting = managedStaticDetectionService.RobustStaticDetectionModeEnabled
                    ? EsdEnvironmentSetting.SensitiveAndPrecise
                    : EsdEnvironmentSetting.Normal
              };
              _peripheralNotifier.SendDetectStaticChargeNotification(answer);
            });
            throw;
          }
          finally
          {
            _staticDetectionServiceResourceManager.Release(managedStaticDetectionService);
          }
        }
      }
    }

    public void StopStaticDetection()
    {
      lock (_lockObj)
      {
        // Captured by the notification closure in the finally block, so the queued answer carries
        // the value reached by the end of the try.
        bool isErrorOnStopStaticDetectOperation = false;
        try
        {
          IStaticDetectionService managedStaticDetectionService;
          if (_staticDetectionServiceResourceManager.TryAcquireShared(out managedStaticDetectionService))
          {
            try
            {
              if (managedStaticDetectionService.IsStaticDetectionAvailable)
              {
                managedStaticDetectionService.CancelDetectionAndResetStaticDetectionState();
              }
              else
              {
                // Unavailable detection and a failed acquire both count as a failed stop.
                isErrorOnStopStaticDetectOperation = true;
              }
            }
            finally
            {
              _staticDetectionServiceResourceManager.Release(managedStaticDetectionService);
            }
          }
          else
          {
            isErrorOnStopStaticDetectOperation = true;
          }
        }
        catch (Exception)
        {
          isErrorOnStopStaticDetectOperation = true;
          throw;
        }
        finally
        {
          // Runs on every path, including when the catch rethrows, so exactly one stop answer is
          // queued per call: false only when the cancel and reset call returned normally.
          _businessWorker.DoTask(() =>
          {
            var answer = new StopStaticDetectAnswer()
            {
              IsErrorOnStopStaticDetectOperation = isErrorOnStopStaticDetectOperation
            };
            _peripheralNotifier.SendStopStaticDetectNotification(answer);
          });
        }
      }
    }

    public void SetIonizerConfiguration(SetIonizerConfigurationRequest configuration)
    {
      // Stored without the lock or validation. A null configuration would be dereferenced by the
      // door handler on its next transition.
      _currentConfiguration = configuration;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void SetExternalIonizerState(bool discharging)
    {
      IAntistaticService managedAntistaticService;
      // If the shared service cannot be acquired, no answer at all is sent for this request.
      if (_antistaticServiceResourceManager.TryAcquireShared(out managedAntistaticService))
      {
        if (managedAntistaticService.IsAntistaticKitConnected)
        {
          try
          {
            // The answer maps true to Charged and false to Discharged, and it is only queued after
            // the start or stop call returned.
            if (discharging)
            {
              managedAntistaticService.StartDischargingExternal();
            }
            else
            {
              managedAntistaticService.StopDischargingExternal();
            }
            _businessWorker.DoTask(() =>
            {
              var answer = new SetOuterIonizerStateAnswer()
              {
                OuterIonizerState = discharging ? IonizerState.Charged : IonizerState.Discharged
              };
              _peripheralNotifier.SendSetOuterIonizerStateAnswer(answer);
            });
          }
          catch (Exception)
          {
            _businessWorker.DoTask(() =>
            {
              var answer = new SetOuterIonizerStateAnswer()
              {
                OuterIonizerState = IonizerState.Error
              };
              _peripheralNotifier.SendSetOuterIonizerStateAnswer(answer);
            });
          }
        }
        else
        {
          _businessWorker.DoTask(() =>
          {
            var answer = new SetOuterIonizerStateAnswer()
            {
              OuterIonizerState = IonizerState.NotAvailable,
            };
            _peripheralNotifier.SendSetOuterIonizerStateAnswer(answer);
          });
        }
        // Release sits after both branches, since exceptions from starting or stopping are caught
        // above.
        _antistaticServiceResourceManager.Release(managedAntistaticService);
      }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void SetInternalIonizerState(bool discharging)
    {
      IAntistaticService managedAntistaticService;
      if (_antistaticServiceResourceManager.TryAcquireShared(out managedAntistaticService))
      {
        // Unlike the external path, this checks module availability rather than whether the kit is
        // connected.
        if (managedAntistaticService.IsAntistaticModuleAvailable)
        {
          try
          {
            if (discharging)
            {
              // Internal discharging is always time-limited by the constant, while external
              // discharging runs until stopped.
              managedAntistaticService.StartTimedDischargingInternal(InternalIonizerMaxDuration);
            }
            else
            {
              managedAntistaticService.StopDischargingInternal();
            }
            _businessWorker.DoTask(() =>
            {
              var answer = new SetInnerIonizerStateAnswer()
              {
                InnerIonizerState = discharging ? IonizerState.Charged : IonizerState.Discharged
              };
              _peripheralNotifier.SendSetInnerIonizerStateAnswer(answer);
            });
          }
          catch (Exception e)
          {
            Log.Error("Stopping ionizer has failed.", e);
            _businessWorker.DoTask(() =>
            {
              var answer = new SetInnerIonizerStateAnswer()
              {
                InnerIonizerState = IonizerState.Error
              };
              _peripheralNotifier.SendSetInnerIonizerStateAnswer(answer);
            });
          }
        }
        else
        {
          _businessWorker.DoTask(() =>
          {
            var answer = new SetInnerIonizerStateAnswer()
            {
              InnerIonizerState = IonizerState.NotAvailable,
            };
            _peripheralNotifier.SendSetInnerIonizerStateAnswer(answer);
          });
        }
        _antistaticServiceResourceManager.Release(managedAntistaticService);
      }
    }

    public IonizerState GetExternalIonizerState()
    {
      // Reads the read-only view, so no shared acquisition or release is needed.
      if (_readOnlyAntistaticService.IsAntistaticKitConnected == false)
      {
        return IonizerState.NotAvailable;
      }
      return _readOnlyAntistaticService.IsDischargingExternal ? IonizerState.Charged : IonizerState.Discharged;
    }

    public IonizerState GetInternalIonizerState()
    {
      // Asks the ionizer device directly instead of the antistatic service. Any status other than
      // On is reported as Discharged.
      if (_internalIonizer.IsInternalIonizerAvailable == false)
      {
        return IonizerState.NotAvailable;
      }

      InternalIonizerStatus status = _internalIonizer.ReadInternalIonizerStatus();
      if (status == InternalIonizerStatus.On)
      {
        return IonizerState.Charged;
      }
      return IonizerState.Discharged;
    }

    public void Activate()
    {
      // The detection handler is only attached when detection is available at activation time.
      if (_readOnlyStaticDetectionService.IsStaticDetectionAvailable)
      {
        _readOnlyStaticDetectionService.DetectionStateChanged += StaticDetectionOnDetectionStateChanged;
      }
      _doorService.DoorStatusChanged += DoorServiceOnDoorStatusChanged;
      // Rebuilt on every activation from the current door statuses, so the first event compares
      // against the present state and not a stale one.
      _doors = new Dictionary<DoorIdentifier, Status>();
      foreach (var door in _doorService.AvailableDoors)
      {
        _doors.Add(door, _doorService.GetDoorStatus(door));
      }
    }

    public void Deactivate()
    {
      // Only removes subscriptions. An armed timer keeps running until it fires or Dispose stops
      // it.
      _doorService.DoorStatusChanged -= DoorServiceOnDoorStatusChanged;
      if (_readOnlyStaticDetectionService.IsStaticDetectionAvailable)
      {
        _readOnlyStaticDetectionService.DetectionStateChanged -= StaticDetectionOnDetectionStateChanged;
      }
    }

    public void CancelAll()
    {
      IStaticDetectionService managedStaticDetectionService;
      // Detection is cancelled first, and no notification is sent for that step; only the
      // antistatic stop below reports back.
      if (_staticDetectionServiceResourceManager.TryAcquireShared(out managedStaticDetectionService))
      {
        try
        {
          if (managedStaticDetectionService.IsStaticDetectionAvailable)
          {
            managedStaticDetectionService.CancelDetection();
          }
        }
        finally
        {
          _staticDetectionServiceResourceManager.Release(managedStaticDetectionService);
        }
      }

      IAntistaticService managedAntistaticService;
      if (_antistaticServiceResourceManager.TryAcquireShared(out managedAntistaticService))
      {
        try
        {
          // A SpectraException is logged and reported as an error without propagating. Any other
          // exception is reported and then rethrown, and both paths release the service.
          managedAntistaticService.StopDischarging();
          _businessWorker.DoTask(() =>
          {
            var answer = new StopStaticDetectAnswer()
            {
              IsErrorOnStopStaticDetectOperation = false
            };
            _peripheralNotifier.SendStopStaticDetectNotification(answer);
          });
        }
        catch (SpectraException e)
        {
          Log.Error("Stopping ionizer has failed.", e);
          _businessWorker.DoTask(() =>
          {
            var answer = new StopStaticDetectAnswer()
            {
              IsErrorOnStopStaticDetectOperation = true
            };
            _peripheralNotifier.SendStopStaticDetectNotification(answer);
          });
        }
        catch (Exception)
        {
          _businessWorker.DoTask(() =>
          {
            var answer = new StopStaticDetectAnswer()
            {
              IsErrorOnStopStaticDetectOperation = true
            };
            _peripheralNotifier.SendStopStaticDetectNotification(answer);
          });
          throw;
        }
        finally
        {
          _antistaticServiceResourceManager.Release(managedAntistaticService);
        }
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void StaticDetectionOnDetectionStateChanged(object sender, StaticDetectionStatusEventArgs args)
    {
      // Computed before taking the lock from the read-only resource, and attached to every result
      // sent below.
      EsdEnvironmentSetting environment = _staticDetectionServiceResourceManager.ReadOnlyResource.RobustStaticDetectionModeEnabled
        ? EsdEnvironmentSetting.SensitiveAndPrecise
        : EsdEnvironmentSetting.Normal;
      lock (_lockObj)
      {
        // Sent directly on the event's thread, not through the worker, while still holding the
        // lock.
        if (args.DetectionStatus == DetectionStatus.Stopped)
        {
          // A result is only sent for a Stopped event that follows Running; a Stopped event at any
          // other time yields only the stop answer below.
          if (_previousDetectionStatus == DetectionStatus.Running)
          {
            var answer = new DetectStaticChargeAnswer()
            {
              Status = LabXPeripheralValueConverter.ToStaticDetectStatus(args.DetectionStatus),
              WeighingError = null,
              EnvironmentSetting = environment,
            };
            _peripheralNotifier.SendDetectStaticChargeNotification(answer);
          }
          var stopStaticDetectAnswer = new StopStaticDetectAnswer()
          {
            IsErrorOnStopStaticDetectOperation = false,
          };
          _peripheralNotifier.SendStopStaticDetectNotification(stopStaticDetectAnswer);
        }
        else if (args.DetectionStatus != DetectionStatus.Running && args.DetectionStatus != DetectionStatus.Unknown)
        {
          DetectStaticChargeAnswer detectStaticChargeAnswer = new DetectStaticChargeAnswer
          {
            Status = LabXPeripheralValueConverter.ToStaticDetectStatus(args.DetectionStatus),
            WeighingError = args.WeighingError.WhenNotNull(weighingError => new WeightMeasurementValue
            {
              Value = new MassValue
              {
                Unit = weighingError.Unit.ToMassUnit(),
                Value = ((ValueWithPrecision)weighingError).Value.ToRpcDecimal()
              },
              Precision = ((ValueWithPrecision)weighingError).Precision,
              Resolution = _loadcell.GetUnitRangeResolution(weighingError.Unit, 0).ToRpcDecimal(),
            }),
            EnvironmentSetting = environment
          };

          var answer = detectStaticChargeAnswer;
          _peripheralNotifier.SendDetectStaticChargeNotification(answer);
        }
        // Unknown is not recorded, so a sequence of Running, Unknown and Stopped still counts as a
        // completed run and sends its result.
        if (args.DetectionStatus != DetectionStatus.Unknown)
        {
          _previousDetectionStatus = args.DetectionStatus;
        }
      }
    }

    private void AfterDoorClosedDurationElapsed(object state)
    {
      // Disarms the timer first and then moves the hardware calls onto the business worker, off
      // the timer's callback thread.
      _afterDoorClosedTimer.Change(Timeout.Infinite, Timeout.Infinite);
      _businessWorker.DoTask(() =>
      {
        IAntistaticService managedAntistaticService;
        if (_antistaticServiceResourceManager.TryAcquireShared(out managedAntistaticService))
        {
          try
          {
            // Both ionizers are stopped here, even though the door handler only started the
            // internal one with its own time limit.
            managedAntistaticService.StopDischargingExternal();
            managedAntistaticService.StopDischargingInternal();
          }
          catch (SpectraException e)
          {
            Log.Error("Stopping ionizer has failed.", e);
          }
          finally
          {
            _antistaticServiceResourceManager.Release(managedAntistaticService);
          }
        }
        else
        {
          Log.Warn("AfterDoorClosedDurationElapsed() Could not acquire shared resource 'ManagedAntistaticService'.");
        }
      });
    }

    private void DoorServiceOnDoorStatusChanged(object sender, DoorStatusChangedEventArgs args)
    {
      lock (_lockObj)
      {
        // Only a change in whether all doors are closed counts. For example, with two closed
        // doors, opening one gives true then false and acts, while opening the second afterwards
        // gives false then false and does nothing. An unknown door id is added by the indexer.
        bool allDoorsWereClosed = _doors.All(door => door.Value == Status.Closed);
        _doors[args.DoorIdentifier] = args.DoorStatus;
        bool allDoorsAreClosed = _doors.All(door => door.Value == Status.Closed);

        if (allDoorsWereClosed != allDoorsAreClosed)
        {
          // The door map is already updated at this point, so later transitions still compare
          // against the real state when automatic mode is off.
          if (!_currentConfiguration.IsIonizerAutomaticActive)
          {
            return;
          }
          IAntistaticService managedAntistaticService;
          if (_antistaticServiceResourceManager.TryAcquireShared(out managedAntistaticService))
          {
            try
            {
              // Every transition first stops both ionizers and the timer, so each transition
              // starts from a known idle state.
              managedAntistaticService.StopDischargingExternal();
              managedAntistaticService.StopDischargingInternal();
              _afterDoorClosedTimer.Change(Timeout.Infinite, Timeout.Infinite);

              // Seconds are converted to milliseconds for the one-shot timer, so 10 seconds arms
              // it at 10000. The checked context throws OverflowException instead of wrapping, and
              // that exception is not caught by the SpectraException handler.
              if (allDoorsAreClosed && _currentConfiguration.SetIonizationTimeAfterDoorClosedInSeconds > 0)
              {
                managedAntistaticService.StartDischargingExternal();
                managedAntistaticService.StartTimedDischargingInternal(InternalIonizerMaxDuration);
                _afterDoorClosedTimer.Change(checked(_currentConfiguration.SetIonizationTimeAfterDoorClosedInSeconds * 1000), Timeout.Infinite);
              }
              else if(allDoorsAreClosed == false && _currentConfiguration.SetIonizerActiveAfterDoorOpened)
              {
                managedAntistaticService.StartDischargingExternal();
              }
            }
            catch (SpectraException e)
            {
              // Hardware failures are logged without rethrowing, so the door event source never
              // sees them.
              Log.Error("Stopping ionizer has failed.", e);
            }
            finally
            {
              _antistaticServiceResourceManager.Release(managedAntistaticService);
            }
          }
          else
          {
            Log.Warn("DoorServiceOnDoorStatusChanged() Could not acquire shared resource 'ManageAntistaticService'.");
          }
        }
      }
    }

    private void Dispose(bool disposing)
    {
      if (disposing)
      {
        Deactivate();
        // The timer is disabled before it is disposed, after Deactivate has removed the event
        // handlers that could arm it again.
        _afterDoorClosedTimer.Change(Timeout.Infinite, Timeout.Infinite);
        _afterDoorClosedTimer.Dispose();
      }
    }
  }
}
