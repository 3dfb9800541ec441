/*
 * Streams weight values to a client port while a set of application, standby, service-mode and
 * settings conditions all allow it. SetClientPort wraps the port in a SicsPortQueueWriter and
 * activates the object, subscribing to those state sources. Every state event queues
 * EnableOrDisableWeightUpdates on the business worker, which recomputes the conditions and
 * subscribes to or unsubscribes from the weighing service's HostWeightUpdate. Each weight update
 * is moved onto the business worker, formatted by the formatter chosen from the settings, and sent
 * through the queue writer under _lock. When updates switch off, the update rate captured at
 * construction is written back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Communication;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Assemblers;
using PRIRONOR.DaVinci.BusinessLogic.Inactivity;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.PhysicalValues;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.BusinessLogic.MtSicsServer.ContinuousMode
{
  public class ContinuousModeServer : IContinuousModeServer
  {
    public ContinuousModeServer(
      bool isUsbMtSics, 
      ICommunicationSettings communicationSettings,
      IDaVinciWeighingService weighingService, 
      IWorker businessWorker, 
      IWorker outputWorker,
      IDaVinciApplication application, 
      IServiceModeController serviceModeController, 
      IStandbyService standbyService, 
      ILoadcell loadcell,
      IAdjustmentService adjustmentService, 
      ILevelingMonitor levelingMonitor, 
      IDateTimeAccess dateTimeAccess)
    {
      _isUsbMtSics = isUsbMtSics;
      _communicationSettings = communicationSettings.ThrowIfNull("communicationSettings");
      _weighingService = weighingService.ThrowIfNull("remoteWeighingService");
      _businessWorker = businessWorker.ThrowIfNull("businessWorker");
      _outputWorker = outputWorker.ThrowIfNull("outputWorker");
      _application = application.ThrowIfNull("application");
      _serviceModeController = serviceModeController.ThrowIfNull("serviceModeController");
      _standbyService = standbyService.ThrowIfNull("standbyService");
      _loadcell = loadcell.ThrowIfNull("loadcell");
      _adjustmentService = adjustmentService.ThrowIfNull("adjustmentService");
      _levelingMonitor = levelingMonitor.ThrowIfNull("levelingMonitor");
      _dateTimeAccess = dateTimeAccess.ThrowIfNull("dateTimeAccess");

      // Captured before this class changes the rate, so disabling updates can restore the
      // service's value.
      _hostWeightUpdateRate = _weighingService.HostWeightUpdateRate;
      // The formatter is still null here, so a formatter is always created even when the setting
      // equals the enum default; an unsupported format makes construction throw.
      SetContinuousModeOutputFormat(_communicationSettings.ContinuousModeOutputFormat);
    }

    public void SetClientPort(IWritableSicsPort writableSicsPort)
    {
      // Throws after Dispose, so a disposed instance cannot get a new writer.
      if (_disposed)
        throw new ObjectDisposedException(GetType().Name);
      // Held while swapping writers so SendResponse never writes to a writer that is being
      // disposed or replaced.
      lock (_lock)
      {
        if (_sicsPortQueueWriter != null)
        {
          // The old writer is deactivated before disposal; passing null stops output and leaves
          // the object inactive.
          Deactivate();

          _sicsPortQueueWriter.Dispose();
          _sicsPortQueueWriter = null;
        }

        if (writableSicsPort != null)
        {
          _sicsPortQueueWriter = new SicsPortQueueWriter(writableSicsPort, _dateTimeAccess, _outputWorker);
          Activate();
        }
      }
    }

    /// <summary>
    /// The _isActivated guard keeps handlers from being attached twice; a recheck is queued on
    /// every call so updates can switch on for the new port.
    /// </summary>
    private void Activate()
    {
      if (!_isActivated)
      {
        _communicationSettings.PropertyChanged += CommunicationSettingsOnPropertyChanged;
        _application.OperationStateChanged += ApplicationOnOperationStateChanged;
        _serviceModeController.IsLarsConnectedChanged += ServiceModeControllerOnIsLarsConnectedChanged;
        _application.BlockStateChanged += ApplicationOnBlockStateChanged;
        _application.GuiUserChanged += ApplicationGuiUserChanged;
        _standbyService.Standby += StandbyServiceOnStandby;
        _loadcell.PropertyChanged += LoadcellOnPropertyChanged;
      }
      _isActivated = true;
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    /// <summary>
    /// With _isActivated now false, the queued recheck always turns weight updates off.
    /// </summary>
    private void Deactivate()
    {
      DeregisterEvents();
      _isActivated = false;
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    /// <summary>
    /// Shared by Deactivate and Dispose.
    /// </summary>
    private void DeregisterEvents()
    {
      _communicationSettings.PropertyChanged -= CommunicationSettingsOnPropertyChanged;
      _application.OperationStateChanged -= ApplicationOnOperationStateChanged;
      _serviceModeController.IsLarsConnectedChanged -= ServiceModeControllerOnIsLarsConnectedChanged;
      _application.BlockStateChanged -= ApplicationOnBlockStateChanged;
      _application.GuiUserChanged -= ApplicationGuiUserChanged;
      _standbyService.Standby -= StandbyServiceOnStandby;
      _loadcell.PropertyChanged -= LoadcellOnPropertyChanged;
    }

    /// <summary>
    /// A new formatter is built only when the format differs or none exists. For example, switching
    /// from MtSics to Pm replaces the formatter with a ContinuousWeightPmFormatter, while
    /// reapplying MtSics keeps the current instance.
    /// </summary>
    private void SetContinuousModeOutputFormat(ContinuousModeOutputFormat continuousModeOutputFormat)
    {
      if (_continuousModeOutputFormat != continuousModeOutputFormat || _continuousWeightFormatter == null)
      {
        _continuousModeOutputFormat = continuousModeOutputFormat;
        switch (_continuousModeOutputFormat)
        {
          case ContinuousModeOutputFormat.MtSics:
            _continuousWeightFormatter = new ContinuousWeightMtSicsFormatter();
            break;
          case ContinuousModeOutputFormat.Pm:
            _continuousWeightFormatter = new ContinuousWeightPmFormatter();
            break;
          case ContinuousModeOutputFormat.AtMt:
            _continuousWeightFormatter = new ContinuousWeightAtMtFormatter();
            break;
          default:
            var message = string.Format(CultureInfo.InvariantCulture, "Continuous mode output format {0} is not supported.",
              continuousModeOutputFormat);
            throw new ArgumentOutOfRangeException(message);
        }
      }
    }

    private void WeighingServiceHostOnWeightUpdate(object? sender, HostWeightUpdateEventArgs e)
    {
      // Updates in the Ignore state are dropped before any thread switch.
      if (e.StreamState == StreamState.Ignore)
      {
        return;
      }
      
      // Re-posts itself so the checks and the ignore flag are handled on the same worker as
      // EnableOrDisableWeightUpdates.
      if (!_businessWorker.CheckAccess())
      {
        _businessWorker.DoTask(() => { WeighingServiceHostOnWeightUpdate(sender, e); });
        return;
      }

      // True only when the weight carries properties whose unit differs from the load cell's
      // display unit, for example a value still in the old unit just after the display unit
      // changed.
      var displayUnitChanged = e.HostWeight?.Properties != null &&
                               _loadcell.DisplayUnit != e.HostWeight.Properties.Unit;
      // Right after enabling, mismatched updates are dropped silently. The first matching update,
      // or one without properties, clears the flag, and after that a mismatch produces the error
      // response instead.
      if (_ignoreWeightUpdatesUntilDisplayUnitIsReceived)
      {
        if (displayUnitChanged)
        {
          return;
        }
      }

      _ignoreWeightUpdatesUntilDisplayUnitIsReceived = false;

      // In any of these states the client gets the formatter's error string instead of a value.
      if (_weighingService.IsSecretWeightEnabled || _adjustmentService.IsExecuting || displayUnitChanged ||
          !_levelingMonitor.ResultCreationAllowed)
      {
        SendResponse(_continuousWeightFormatter!.ErrorResponse);
      }
      else
      {
        // When no error condition holds, a null weight sends nothing.
        if (e.HostWeight != null)
        {
          var response = _continuousWeightFormatter!.CreateResponse(e.HostWeight, e.CustomUnit);
          SendResponse(response);
        }
      }
    }

    /// <summary>
    /// Does nothing when no port is set.
    /// </summary>
    private void SendResponse(string response)
    {
      lock (_lock)
      {
        if (_sicsPortQueueWriter != null)
        {
          _sicsPortQueueWriter.Send(response);
        }
      }
    }

    private void CommunicationSettingsOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
      // Output mode and MtSicsMode can switch updates on or off, so they trigger a full recheck.
      // Rate and format only need reapplying, which happens only while updates are enabled.
      if (e.IsPropertyNotified(nameof(_communicationSettings.AutomaticWeightValueOutputMode),
        nameof(_communicationSettings.MtSicsMode)))
      {
        _businessWorker.DoTask(EnableOrDisableWeightUpdates);
      }
      else if (nameof(_communicationSettings.ContinuousModeUpdatesPerSecond).Equals(e.PropertyName) ||
               nameof(_communicationSettings.ContinuousModeOutputFormat).Equals(e.PropertyName))
      {
        _businessWorker.DoTask(ApplyContinuousModeSystemSettings);
      }
    }

    /// <summary>
    /// These state handlers ignore their event args; the recheck reads the current state directly.
    /// </summary>
    private void ApplicationOnOperationStateChanged(object? sender, OperationStateChangedEventArgs e)
    {
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    private void ServiceModeControllerOnIsLarsConnectedChanged(object? sender, IsLarsConnectedChangedEventArgs e)
    {
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    private void StandbyServiceOnStandby(object? sender, StandbyEventArgs e)
    {
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    private void ApplicationGuiUserChanged(object? sender, GuiUserChangedEventArgs e)
    {
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    private void ApplicationOnBlockStateChanged(object? sender, EventArgs e)
    {
      _businessWorker.DoTask(EnableOrDisableWeightUpdates);
    }

    /// <summary>
    /// Updates are on only when output mode is Continuous, the object is activated, the USB check
    /// passes, standby is off, the application is in the User state with a GUI user, and
    /// IsLarsConnected is false. The method acts only on a change of that result.
    /// </summary>
    private void EnableOrDisableWeightUpdates()
    {
      bool isActive;
      // _isActivated is written under _lock in SetClientPort, so it is read under the same lock.
      lock (_lock)
      {
        isActive = _isActivated;
      }

      var isEnabled =
        _communicationSettings.AutomaticWeightValueOutputMode == AutomaticWeightValueOutputMode.Continuous &&
        isActive &&
        !IsInactive
        && !_standbyService.IsStandbyActive
        && _application.OperationState == OperationState.User &&
        _application.GuiUser != null
        && !_serviceModeController.IsLarsConnected;
      if (_isWeightUpdateEnabled != isEnabled)
      {
        // Set before the calls below, because ApplyContinuousModeSystemSettings and
        // SetHostUnitToDisplayUnit return early unless it is true.
        _isWeightUpdateEnabled = isEnabled;
        if (isEnabled)
        {
          ApplyContinuousModeSystemSettings();
          SetHostUnitToDisplayUnit();
          // Armed before subscribing so the very first updates are already filtered by unit.
          _ignoreWeightUpdatesUntilDisplayUnitIsReceived = true;
          _weighingService.HostWeightUpdate += WeighingServiceHostOnWeightUpdate;
        }
        else
        {
          _weighingService.HostWeightUpdate -= WeighingServiceHostOnWeightUpdate;
          // On disable, the rate saved at construction is written back.
          _weighingService.HostWeightUpdateRate = _hostWeightUpdateRate;
        }
      }
    }

    /// <summary>
    /// A USB port only serves continuous mode while MtSicsMode is Usb.
    /// </summary>
    private Boolean IsInactive =>
      _isUsbMtSics && _communicationSettings.MtSicsMode != MtSicsMode.Usb;

    private void ApplyContinuousModeSystemSettings()
    {
      if (_isWeightUpdateEnabled)
      {
        // The checked cast throws OverflowException for a setting above 255; for example, 300
        // would throw instead of wrapping to 44.
        _weighingService.HostWeightUpdateRate =
          checked((byte) _communicationSettings.ContinuousModeUpdatesPerSecond);
        SetContinuousModeOutputFormat(_communicationSettings.ContinuousModeOutputFormat);
      }
    }

    private void LoadcellOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
      if (e.IsPropertyNotified(nameof(_loadcell.DisplayUnit)))
      {
        _businessWorker.DoTask(SetHostUnitToDisplayUnit);
      }
    }

    /// <summary>
    /// Makes the service deliver weights in the display unit, which is what the unit-mismatch check
    /// in the weight handler compares against.
    /// </summary>
    private void SetHostUnitToDisplayUnit()
    {
      if (_isWeightUpdateEnabled)
      {
        var displayUnit = _loadcell.DisplayUnit;
        _loadcell.HostUnit = displayUnit;
      }
    }
    
    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Marks the object disposed, then detaches every handler, including the weight subscription,
    /// and disposes the writer under _lock so no SendResponse runs concurrently.
    /// </summary>
    protected virtual void Dispose(Boolean disposing)
    {
      if (!_disposed)
      {
        if (disposing)
        {
          _disposed = true;
          lock (_lock)
          {
            DeregisterEvents();
            _weighingService.HostWeightUpdate -= WeighingServiceHostOnWeightUpdate;

            if (_sicsPortQueueWriter != null)
            {
              _sicsPortQueueWriter.Dispose();
              _sicsPortQueueWriter = null;
            }
          }
        }
      }
    }
    
    /// <summary>
    /// The service's rate at construction, restored whenever updates are disabled.
    /// </summary>
    private readonly Byte _hostWeightUpdateRate;
    private volatile Boolean _disposed;
    private readonly Boolean _isUsbMtSics;
    private readonly ICommunicationSettings _communicationSettings;
    private readonly IDaVinciWeighingService _weighingService;
    private readonly IWorker _businessWorker;
    private readonly IWorker _outputWorker;
    private readonly IDaVinciApplication _application;
    private readonly IServiceModeController _serviceModeController;
    private readonly IStandbyService _standbyService;
    private readonly ILoadcell _loadcell;
    private readonly IAdjustmentService _adjustmentService;
    private readonly ILevelingMonitor _levelingMonitor;
    private readonly IDateTimeAccess _dateTimeAccess;
    private readonly Object _lock = new();
    private Boolean _isWeightUpdateEnabled;
    /// <summary>
    /// Set when updates are enabled and cleared by the first update whose unit matches the display
    /// unit.
    /// </summary>
    private Boolean _ignoreWeightUpdatesUntilDisplayUnitIsReceived;
    private ContinuousModeOutputFormat _continuousModeOutputFormat;
    /// <summary>
    /// Null only until the constructor's first SetContinuousModeOutputFormat call; the
    /// null-forgiving uses in the weight handler rely on that.
    /// </summary>
    private IContinuousWeightFormatter? _continuousWeightFormatter;
    private SicsPortQueueWriter? _sicsPortQueueWriter;
    private Boolean _isActivated;
  }
}
