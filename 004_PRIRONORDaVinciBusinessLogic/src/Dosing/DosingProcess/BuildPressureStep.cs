/*
 * Pressurizes the reserved pump as one asynchronous process step. It reads the liquid dosing
 * algorithm data for the reserved dosing head, takes the pump pressure from it, and asks the pump
 * service to build that pressure. Each stage continues from the completion callback of the stage
 * before it, and the stored finish callback receives at most one outcome: Success, Abort with an
 * AbortReason, Exception with the stored Exception, or Canceled. Cancel sets a flag that is
 * checked between stages and requests a pressure release. One lock guards the callback, the cancel
 * flag and the result properties, because the caller and the service callbacks both read and write
 * them.
 */
using System;
using System.Globalization;
using log4net;
using PRIRONOR.DaVinci.Base.Exceptions;
using PRIRONOR.DaVinci.Base.Process;
using PRIRONOR.DaVinci.Base.Progress;
using PRIRONOR.DaVinci.Base.ResourceManagement;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Exceptions;

namespace PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingProcess
{
  public class BuildPressureStep : IStep<DosingProcessAbortReason>
  {
    private static readonly ILog Logger = LogManager.GetLogger(typeof(BuildPressureStep));
    private readonly object _lock = new object();
    private readonly IReservationProvider<Guid> _pumpReservationProvider;
    private readonly IPumpService _pumpService;
    private readonly IReservationProvider<Guid> _dosingHeadReservationProvider;
    private readonly ILiquidDosingHeadDataService _liquidDosingHeadDataService;
    /// <summary>
    /// Set just before ProcessOutcome.Exception is reported, so the exception is already readable
    /// when that outcome arrives.
    /// </summary>
    private Exception _exception;
    /// <summary>
    /// Non-null only between Execute and the first reported outcome; Cancel also treats its
    /// presence as proof that the step is running.
    /// </summary>
    private Action<ProcessOutcome> _onExecutionFinished;
    /// <summary>
    /// Set by Cancel and checked after each asynchronous stage completes, so a cancellation that
    /// comes in mid-operation is reported at the next stage boundary.
    /// </summary>
    private bool _stepCanceled;
    private DosingProcessAbortReason? _abortReason;

    public BuildPressureStep(IReservationProvider<Guid> pumpReservationProvider,
        IPumpService pumpService,
        IReservationProvider<Guid> dosingHeadReservationProvider,
        ILiquidDosingHeadDataService liquidDosingHeadDataService)
    {
      _pumpReservationProvider = ParameterHelper.ThrowIfNull(pumpReservationProvider, "pumpReservationProvider");
      _pumpService = ParameterHelper.ThrowIfNull(pumpService, "pumpService");
      _dosingHeadReservationProvider = ParameterHelper.ThrowIfNull(dosingHeadReservationProvider, "dosingHeadReservationProvider");
      _liquidDosingHeadDataService = ParameterHelper.ThrowIfNull(liquidDosingHeadDataService, "liquidDosingHeadDataService");
    }

    public DosingProcessAbortReason? AbortReason
    {
      get
      {
        DosingProcessAbortReason? abortReason;
        lock (_lock)
          abortReason = _abortReason;

        return abortReason;
      }

      private set
      {
        lock (_lock)
          _abortReason = value;
      }
    }

    public Exception Exception
    {
      get
      {
        Exception exception;
        lock (_lock)
          exception = _exception;

        return exception;
      }

      private set
      {
        lock (_lock)
          _exception = value;
      }
    }

    public void Execute(Action<ProcessOutcome> onExecutionFinished)
    {
      // The callback is stored before the read starts, so a read that completes at once still
      // finds it.
      lock (_lock)
        _onExecutionFinished = onExecutionFinished;

      ReadLiquidDosingAlgorithmData();
    }

    private void ReadLiquidDosingAlgorithmData()
    {
      // Only a SpectraException from a read that did not complete becomes an RfidTagError abort;
      // any other exception type rethrown here propagates out of the callback and no outcome is
      // reported.
      _liquidDosingHeadDataService.ReadLiquidDosingAlgorithmData(_dosingHeadReservationProvider.Reservation,
          result => result.HandleWithNotCompleted(completed => OnReadLiquidDosingAlgorithmDataFinished(completed.Result),
              failed =>
              {
                try
                {
                  failed.RethrowException();
                }
                catch (SpectraException)
                {
                  // The abort reason is set before reporting, so it is visible when the Abort
                  // outcome is delivered.
                  AbortReason = DosingProcessAbortReason.RfidTagError;
                  CallOnExecutionFinishedAction(ProcessOutcome.Abort);
                }
              }));
    }

    private void OnReadLiquidDosingAlgorithmDataFinished(Rfid.TagData.LiquidAlgorithmParameterData algorithmParameterData)
    {
      bool stepCanceled;
      lock (_lock)
        stepCanceled = _stepCanceled;

      // If Cancel was requested while the read was running, Canceled is reported and the pump is
      // never asked to build pressure.
      if (stepCanceled)
      {
        CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
        return;
      }

      BuildPressure(algorithmParameterData.PumpPressure);
    }

    private void BuildPressure(decimal pumpPressure)
    {
      // A canceled build reports Canceled directly; a failed build with a SpectraException stores
      // that exception and reports ProcessOutcome.Exception.
      _pumpService.BuildPressure(_pumpReservationProvider.Reservation,
          pumpPressure,
          result => result.Handle(
              completed => OnBuildPressureFinished(completed.Result),
              canceled => CallOnExecutionFinishedAction(ProcessOutcome.Canceled),
              failed =>
              {
                try
                {
                  failed.RethrowException();
                }
                catch (SpectraException)
                {
                  Exception = failed.Exception;
                  CallOnExecutionFinishedAction(ProcessOutcome.Exception);
                }
              }));
    }

    private void OnBuildPressureFinished(BuildPressureResult buildPressureResult)
    {
      bool stepCanceled;
      lock (_lock)
        stepCanceled = _stepCanceled;

      if (stepCanceled)
      {
        CallOnExecutionFinishedAction(ProcessOutcome.Canceled);
        return;
      }

      // Partial pressurization counts as success, so AtLeastOnePressurized leads to Success just
      // as AllPressurized does; both error results abort with PumpError.
      switch (buildPressureResult)
      {
        case BuildPressureResult.AllPressurized:
        case BuildPressureResult.AtLeastOnePressurized:
          CallOnExecutionFinishedAction(ProcessOutcome.Success);
          break;
        case BuildPressureResult.NoPumpAvailable:
        case BuildPressureResult.AllError:
          AbortReason = DosingProcessAbortReason.PumpError;
          CallOnExecutionFinishedAction(ProcessOutcome.Abort);
          break;
        // Any BuildPressureResult value that is not listed throws here instead of reporting an
        // outcome.
        default:
          throw new NotSupportedException(String.Format(CultureInfo.InvariantCulture,
              "Value {0} of {1} is not yet supported.",
              buildPressureResult,
              typeof(BuildPressureResult)));
      }
    }

    public void Cancel()
    {
      lock (_lock)
      {
        // With no stored callback the step is either not started or already finished, so nothing
        // is flagged and no release is requested.
        if (_onExecutionFinished == null)
          return;

        _stepCanceled = true;
      }

      // The pressure release runs outside the lock; a successful release needs no action, and a
      // release that does not complete is only logged.
      _pumpService.ReleasePressure(_pumpReservationProvider.Reservation,
          releasePressureResult => releasePressureResult.HandleWithNotCompleted(completedResult =>
          {
          }, notCompletedResult => HandledNotCompleted(notCompletedResult, "Cancel() Release pump pressure failed.")));
    }

    /// <summary>
    /// Takes the callback out and clears it under the lock, so only the first caller delivers an
    /// outcome and later calls find null and do nothing. The callback itself runs after the lock
    /// has been released.
    /// </summary>
    private void CallOnExecutionFinishedAction(ProcessOutcome processOutcome)
    {
      Action<ProcessOutcome> onExecutionFinished;

      lock (_lock)
      {
        onExecutionFinished = _onExecutionFinished;
        _onExecutionFinished = null;
      }

      if (onExecutionFinished != null)
      {
        onExecutionFinished(processOutcome);
      }
    }

    /// <summary>
    /// Logs a warning for a result that did not complete, unless its exception is a
    /// SpectraOperationCanceledException; an exception that is not a SpectraException propagates
    /// from here.
    /// </summary>
    private static void HandledNotCompleted(AsyncResult notCompletedResult, string message)
    {
      try
      {
        notCompletedResult.RethrowException();
      }
      catch (SpectraException)
      {
        if (!(notCompletedResult.Exception is SpectraOperationCanceledException))
          Logger.Warn(message, notCompletedResult.Exception);
      }
    }
  }
}
