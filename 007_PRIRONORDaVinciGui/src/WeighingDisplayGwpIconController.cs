/*
 * Chooses the GwpIcon value shown on the weighing display from the loadcell, routine-test,
 * adjustment, quality-state, service-mode and application state. The constructor only stores the
 * services. Initialize, run on the GUI worker thread, subscribes to their change events and
 * computes a first icon, and Dispose removes every subscription. Each event goes through
 * HandleEvent onto the GUI worker and ends in UpdateGwpIcon, which asks ShouldHideGwpIcon whether
 * any icon may show and then picks one. Two facts are cached from events rather than read live:
 * whether a routine test is running and whether the last display weight was below the minimum
 * weight.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    // This class is resposible for update of the GWP icon, it hides the logic to decide what icon should be showed on the weighing display.
    internal class WeighingDisplayGwpIconController : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// Passed in by the constructor, subscribed in Initialize and nulled in ReleaseResources.
        /// </summary>
        private ILoadcell _loadcell;
        private IRoutineTestService _routineTestService;
        private IAdjustmentService _adjustmentService;
        private IQualityStateService _qualityStateService;
        private IServiceModeController _serviceModeController;
        private IDaVinciApplication _application;

        private IWeighingDisplayService _weighingDisplay;

        /// <summary>
        /// Updated only by RoutineTestServiceOnPropertyChanged, so it stays false until the first
        /// ExecutingTest notification arrives, even if a test is already running at Initialize.
        /// </summary>
        private bool _isRoutineTestExecuting;
        /// <summary>
        /// Updated only by main weight updates; it is false until the first one arrives and false
        /// whenever DisplayWeight is null.
        /// </summary>
        private bool _isWeightBelowMinWeigh;

        private bool _disposed;

        // The mainForm and this instances lives outside of the WPF mainframe. This means that
        // the Dispatcher in WPF cannot be used for sending messages to the WPF mainframe GUI.
        private volatile IWorker _guiWorker;

        #endregion

        #region Constructors

        /// <summary>
        /// Stores the collaborators without subscribing; nothing is observed until Initialize.
        /// </summary>
        public WeighingDisplayGwpIconController(IWeighingDisplayService weighingDisplay
            , ILoadcell loadcell
            , IRoutineTestService routineTestService
            , IAdjustmentService adjustmentService
            , IQualityStateService quailtyStateService
            , IServiceModeController serviceModeController
            , IDaVinciApplication daVinciApplication)
        {
            _weighingDisplay = weighingDisplay;
            _loadcell = loadcell;
            _routineTestService = routineTestService;
            _adjustmentService = adjustmentService;
            _qualityStateService = quailtyStateService;
            _serviceModeController = serviceModeController;
            _application = daVinciApplication;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Must run on the GUI worker thread, so the worker is resolved before CheckThread uses it.
        /// It ends with one UpdateGwpIcon so the display reflects the current state before any
        /// event arrives.
        /// </summary>
        public void Initialize()
        {
            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            CheckThread();
            CheckDisposed();

            _loadcell.MainWeightUpdate += LoadcellOnMainWeightUpdate;
            // One handler serves the loadcell state, service-mode, operation-state and GUI-user
            // events, because it needs only the base EventArgs and recomputes everything from
            // scratch.
            _loadcell.StateChanged += HandleOnStateChanged;
            _routineTestService.PropertyChanged += RoutineTestServiceOnPropertyChanged;
            _adjustmentService.PropertyChanged += AdjustmentServiceOnPropertyChanged;
            _qualityStateService.PropertyChanged += QualityStateServiceOnPropertyChanged;
            _serviceModeController.IsLarsConnectedChanged += HandleOnStateChanged;
            _application.OperationStateChanged += HandleOnStateChanged;
            _application.GuiUserChanged += HandleOnStateChanged;

            // Update Gwp Icon
            UpdateGwpIcon();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Drops events after Dispose and moves the rest onto the GUI worker by queuing itself
        /// again. The disposed check therefore repeats when the queued call actually runs.
        /// </summary>
        private void HandleEvent(Action invoke)
        {
            if (_disposed)
            {
                return;
            }

            if (!_guiWorker.CheckAccess())
            {
                // Ensure that this event gets dispatched to the main GUI thread
                _guiWorker.DoTask(() => HandleEvent(invoke));
                return;
            }

            invoke();
        }

        /// <summary>
        /// The args are captured by the delegate and read on the GUI thread. A net value with
        /// status BelowMinWeight sets the flag to true; any other status or a null DisplayWeight
        /// sets it to false.
        /// </summary>
        private void LoadcellOnMainWeightUpdate(object sender, MainWeightUpdateEventArgs args)
        {
            HandleEvent(delegate
            {
                // Update event when display weight are lower than minimum weighing range
                _isWeightBelowMinWeigh = args.DisplayWeight != null && args.DisplayWeight.NetValue.Status == WeightStatus.BelowMinWeight;
                UpdateGwpIcon();
            });
        }

        private void HandleOnStateChanged(object sender, EventArgs args)
        {
            HandleEvent(UpdateGwpIcon);
        }

        /// <summary>
        /// A null or empty PropertyName follows the INotifyPropertyChanged convention for "all
        /// properties changed", so it also triggers. ExecutingTest is read under ServiceLock and
        /// cached before the icon is recomputed.
        /// </summary>
        private void RoutineTestServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "ExecutingTest" || string.IsNullOrEmpty(args.PropertyName))
            {
                HandleEvent(delegate
                {
                    ServiceLock.Instance.DoSafe(() => _isRoutineTestExecuting = _routineTestService.ExecutingTest != null);
                    UpdateGwpIcon();
                });
            }
        }

        /// <summary>
        /// Only IsExecuting matters here, and ShouldHideGwpIcon reads it live.
        /// </summary>
        private void AdjustmentServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "IsExecuting" || string.IsNullOrEmpty(args.PropertyName))
            {
                HandleEvent(UpdateGwpIcon);
            }
        }

        /// <summary>
        /// Reacts to the three quality-state properties that UpdateGwpIcon reads, or to an
        /// all-properties notification.
        /// </summary>
        private void QualityStateServiceOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == "GwpApprovedModeEnabled"  ||
                args.PropertyName == "GwpApprovedBalanceState" ||
                args.PropertyName == "GwpApprovedWeightState" ||
                string.IsNullOrEmpty(args.PropertyName))
            {
                HandleEvent(UpdateGwpIcon);
            }
        }

        /// <summary>
        /// The icon may show only when the operation state is Ready or DisplayAutoZero, a GUI user
        /// exists, the loadcell is Weighing, service mode is off, no adjustment runs, and the
        /// cached routine-test flag is false. For example, state Ready with the loadcell in any
        /// other operating state hides it, and any other operation state hides it regardless of the
        /// rest.
        /// </summary>
        private bool ShouldHideGwpIcon()
        {
            var returnValue = true;

            //This check is for PRIRONOR.DaVinci.BusinessLogic.Application.OperationState.DisplayAutoZero
            //which is exceptionally used in the IBR, not used by other clients (e.g. the CBI):
            //Issue exists in operation state "DisplayAutoZero"
            if (_application.OperationState == OperationState.Ready
                || _application.OperationState == OperationState.DisplayAutoZero)
            {
                //Issue exists when "GuiUser != null" (issue arises when going back from "Settings" view to "Info" view)
                if (_application.GuiUser != null
                   && _loadcell.OperatingState == OperatingState.Weighing
                   && _serviceModeController.IsServiceActive == false
                   && _adjustmentService.IsExecuting == false
                   && _isRoutineTestExecuting == false)
                {
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// When OperationState.IsBridgeConnected() is false, it returns before touching the
        /// display, so the previously set icon stays. In GWP approved mode a balance error outranks
        /// a weight-set error, which outranks the plain approved icon: balance OK with weight Error
        /// gives WeightSet. Outside approved mode, only the below-minimum-weight warning or None is
        /// shown.
        /// </summary>
        private void UpdateGwpIcon()
        {
            if (!_application.OperationState.IsBridgeConnected())
            {
                return;
            }

            if (ShouldHideGwpIcon())
            {
                _weighingDisplay.GwpIcon = GwpIcon.None;
                return;
            }

            if (_qualityStateService.GwpApprovedModeEnabled)
            {
                _weighingDisplay.GwpIcon = _qualityStateService.GwpApprovedBalanceState == GwpApprovedState.Error
                                               ? GwpIcon.Balance
                                               : (_qualityStateService.GwpApprovedWeightState == GwpApprovedState.Error
                                                      ? GwpIcon.WeightSet
                                                      : GwpIcon.ApprovedMode);
            }
            else
            {
                _weighingDisplay.GwpIcon = _isWeightBelowMinWeigh
                                               ? GwpIcon.WeightLowerThanMinWeigh
                                               : GwpIcon.None;
            }
        }

        #endregion

        #region Cleanup Methods

        /// <summary>
        /// Unsubscribes each handler added in Initialize and nulls the references, skipping fields
        /// that are already null. It runs only from Dispose, after _disposed is set, so events
        /// still queued are dropped by HandleEvent.
        /// </summary>
        private void ReleaseResources()
        {
            // Nullify the WeighingDisplay instance, as it comes from the Ddk (with a possibly longer lifetime),
            // and will cause the GC to complain.
            _weighingDisplay = null;

            if (_loadcell != null)
            {
                _loadcell.StateChanged -= HandleOnStateChanged;
                _loadcell.MainWeightUpdate -= LoadcellOnMainWeightUpdate;
                _loadcell = null;
            }

            if (_routineTestService != null)
            {
                _routineTestService.PropertyChanged -= RoutineTestServiceOnPropertyChanged;
                _routineTestService = null;
            }

            if (_adjustmentService != null)
            {
                _adjustmentService.PropertyChanged -= AdjustmentServiceOnPropertyChanged;
                _adjustmentService = null;
            }

            if (_qualityStateService != null)
            {
                _qualityStateService.PropertyChanged -= QualityStateServiceOnPropertyChanged;
                _qualityStateService = null;
            }

            if (_serviceModeController != null)
            {
                _serviceModeController.IsLarsConnectedChanged -= HandleOnStateChanged;
                _serviceModeController = null;
            }

            if (_application != null)
            {
                _application.OperationStateChanged -= HandleOnStateChanged;
                _application.GuiUserChanged -= HandleOnStateChanged;
                _application = null;
            }
        }

        #endregion

        #region Verification Methods

        /// <summary>
        /// Throws ObjectDisposedException; only Initialize calls it.
        /// </summary>
        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException off the GUI worker thread; only Initialize calls it.
        /// </summary>
        private void CheckThread()
        {
            if (!_guiWorker.CheckAccess())
            {
                throw new InvalidOperationException("Dispose must be called on UI thread");
            }
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// The owning controller calls this while releasing its resources; later calls do nothing
        /// because of the _disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing happens when disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !_disposed)
            {
                _disposed = true;
                ReleaseResources();
            }
        }

        #endregion
    }
}
