/*
 * Keeps the weighing display service's in-configuration item and custom unit in line with the
 * current weighing task, and owns the two icon controllers that drive the display's other icons.
 * Initialize resolves services from the service locator on the GUI worker thread, subscribes to
 * task, routine-test, service-mode and application events, and then pushes a first state. Teardown
 * or Dispose unsubscribes and drops every reference. Each event is passed through HandleEvent onto
 * the GUI worker and then into UpdateCurrentMethod, which tracks the current task's method and
 * refreshes both display properties under ServiceLock. The display is blanked whenever
 * HideWeighingDisplay reports a running test, active service mode or a missing GUI user.
 */
using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.QualityStates;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.Service;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.WeighingDisplay;
using PRIRONOR.DaVinci.Devices;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.WeighingDisplay.Generated;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.BaseFramework.Threading;

namespace PRIRONOR.DaVinci.Gui
{
    // MTSSW-3937: Changed code to support a new mode of operation, the "GWP Approved mode".
    public class WeighingDisplayController : IDisposable
    {
        #region Private Fields

        /// <summary>
        /// These service references are resolved in Initialize and set to null again in
        /// ReleaseResources, after their events have been unsubscribed.
        /// </summary>
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private IRoutineTestService _routineTestService;
        private IServiceModeController _serviceModeController;
        private IDaVinciApplication _application;

        /// <summary>
        /// Non-null only between Initialize and release; Initialize uses it as its
        /// already-initialized marker, and HandleEvent drops events once it is null.
        /// </summary>
        private IWeighingDisplayService _weighingDisplay;
        /// <summary>
        /// Method of the task last seen by UpdateCurrentMethod; while set, this controller is
        /// subscribed to its PropertyChanged, and ReleaseCurrentMethod undoes both together.
        /// </summary>
        private IWeighingMethod _currentMethod;

        // The mainForm and this instances lives outside of the WPF mainframe. This means that
        // the Dispatcher in WPF cannot be used for sending messages to the WPF mainframe GUI.
        private volatile IWorker _guiWorker;

        // MTSSW-3937
        private WeighingDisplayGwpIconController _gwpIconController;
        /// <summary>
        /// Both icon controllers are created and initialized by Initialize and disposed by
        /// ReleaseResources; this class manages their lifetime and never reads their state.
        /// </summary>
        private WeighingDisplayMessageIconController _messageIconController;

        /// <summary>
        /// Set by Dispose(bool); after that, handlers ignore events and the public entry points
        /// throw ObjectDisposedException. Teardown does not set it.
        /// </summary>
        private bool _disposed;
        
        #endregion

        #region Public Methods

        /// <summary>
        /// Must run on the GUI worker thread, so the worker is resolved before CheckThread uses it.
        /// A second call while initialized returns early because _weighingDisplay is already set.
        /// After Teardown that field is null, so a new call resolves every service again,
        /// subscribes again and builds fresh icon controllers.
        /// </summary>
        public void Initialize()
        {
            _guiWorker = _guiWorker ?? ServiceLocator.Default.GetInstance<IWorker>("GuiWorker");
            CheckThread();
            CheckDisposed();

            if (_weighingDisplay != null)
            {
                return;
            }

            _weighingDisplay = ServiceLocator.Default.GetInstance<IWeighingDisplayService>();
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            _routineTestService = ServiceLocator.Default.GetInstance<IRoutineTestService>();
            _serviceModeController = ServiceLocator.Default.GetInstance<IServiceModeController>();
            _application = ServiceLocator.Default.GetInstance<IDaVinciApplication>();

            var loadcell = ServiceLocator.Default.GetInstance<ILoadcell>();
            var adjustmentService = ServiceLocator.Default.GetInstance<IAdjustmentService>();
            var qualityStateService = ServiceLocator.Default.GetInstance<IQualityStateService>();
            var systemMessageService = ServiceLocator.Default.GetInstance<ISystemMessageService>();

            _gwpIconController = new WeighingDisplayGwpIconController(_weighingDisplay, loadcell, _routineTestService, adjustmentService, qualityStateService, _serviceModeController, _application); // MTSSW-3937
            _messageIconController = new WeighingDisplayMessageIconController(_weighingDisplay, systemMessageService, _serviceModeController, _application);

            // CurrentTasksPropertyChanged shares the task-changed handler, so both events cause a
            // forced method refresh.
            _weighingTaskApplicationFacade.CurrentTaskChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentTasksPropertyChanged += OnWeighingTaskApplicationFacadeCurrentTaskChanged;
            _weighingTaskApplicationFacade.CurrentItemChanged += OnWeighingTaskApplicationFacadeCurrentItemChanged;
            _routineTestService.PropertyChanged += OnRoutineTestServicePropertyChanged;
            _serviceModeController.IsLarsConnectedChanged += OnServiceModeControllerIsLarsConnectedChanged;
            _application.OperationStateChanged += OnApplicationOperationStateChanged;
            _application.GuiUserChanged += OnApplicationGuiUserChanged;

            // The icon controllers subscribe and push their first icon here, after this
            // controller's own subscriptions are in place.
            _gwpIconController.Initialize(); // MTSSW-3937
            _messageIconController.Initialize();

            // The first refresh runs unforced but _currentMethod is still null, so any task with a
            // method counts as a change and is subscribed; a missing task or method only refreshes
            // the item and unit.
            using (new LockScope(ServiceLock.Instance))
            {
                UpdateCurrentMethod(false);
            }
        }

        /// <summary>
        /// Clears the two display properties before releasing, so the device does not keep showing
        /// the last item or custom unit. Unlike Dispose, it leaves the controller reusable by a
        /// later Initialize. If the controller is not initialized, it returns at the null check.
        /// </summary>
        public void Teardown()
        {
            CheckThread();
            CheckDisposed();

            // backup
            if (_weighingDisplay == null)
            {
                return;
            }

            _weighingDisplay.CustomUnit = null;
            _weighingDisplay.WeighingInConfiguration = null;

            ReleaseResources();
        }

        #endregion

        #region Private Update Methods

        /// <summary>
        /// Callers already hold ServiceLock, and this scope is nested inside theirs. With force
        /// false and the same method reference, only the item and unit are refreshed. Otherwise the
        /// old method is unsubscribed and replaced. For example, a switch from method A to B
        /// removes the handler from A, stores B and adds the handler to B. A task with no method
        /// leaves _currentMethod null with nothing subscribed.
        /// </summary>
        private void UpdateCurrentMethod(bool force)
        {
            IWeighingTask task;
            IWeighingMethod currentMethod;

            using (new LockScope(ServiceLock.Instance))
            {
                task = _weighingTaskApplicationFacade.CurrentTask;
                currentMethod = task?.Method;

                // Due to a possible dead lock hazard, see defect MTSSW-2682 for details
                if (_currentMethod == currentMethod && !force)
                {
                    UpdateCurrentItem();
                    UpdateCustomUnit();

                    return;
                }

                ReleaseCurrentMethod();
                _currentMethod = currentMethod;
            }

            if (_currentMethod != null)
            {
                _currentMethod.PropertyChanged += CurrentMethodOnPropertyChanged;
            }

            // Runs after the swap so that UpdateCustomUnit reads the new method's custom unit
            // definition.
            UpdateCurrentItem();
            UpdateCustomUnit();
        }

        /// <summary>
        /// Sets WeighingInConfiguration to the current task's item only if that item is an
        /// IWeighingResultItem. Any other item type, no task, or a hidden display gives null.
        /// </summary>
        private void UpdateCurrentItem()
        {
            if (HideWeighingDisplay())
            {
                _weighingDisplay.WeighingInConfiguration = null;
            }
            else
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    var task = _weighingTaskApplicationFacade.CurrentTask;
                    var item = task?.CurrentItem as IWeighingResultItem;
                    _weighingDisplay.WeighingInConfiguration = item;
                }
            }
        }

        /// <summary>
        /// Shows the current method's custom unit definition only when one exists and its formula
        /// is not CustomUnitFormula.Unknown; otherwise, or when the display is hidden, CustomUnit
        /// is cleared.
        /// </summary>
        private void UpdateCustomUnit()
        {
            if (HideWeighingDisplay())
            {
                _weighingDisplay.CustomUnit = null;
            }
            else
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    CustomUnitDefinition customUnitDefinition = _currentMethod?.CurrentCustomUnitDefinition;
                    _weighingDisplay.CustomUnit = customUnitDefinition != null && customUnitDefinition.Formula != CustomUnitFormula.Unknown
                        ? customUnitDefinition
                        : null;
                }
            }
        }

        #endregion

        #region Cleanup Methods

        /// <summary>
        /// Unsubscribes every event hooked in Initialize and nulls each reference. The null checks
        /// let it run after a Teardown or on a controller that was never initialized, skipping
        /// fields already cleared. The current method's subscription is released last.
        /// </summary>
        private void ReleaseResources()
        {
            // Nullify the WeighingDisplay instance, as it comes from the Ddk (with a possibly longer lifetime), and will cause the GC to complain.
            _weighingDisplay = null;

            if (_weighingTaskApplicationFacade != null)
            {
                _weighingTaskApplicationFacade.CurrentTaskChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
                _weighingTaskApplicationFacade.CurrentTasksPropertyChanged -= OnWeighingTaskApplicationFacadeCurrentTaskChanged;
                _weighingTaskApplicationFacade.CurrentItemChanged -= OnWeighingTaskApplicationFacadeCurrentItemChanged;
                _weighingTaskApplicationFacade = null;
            }

            if (_routineTestService != null)
            {
                _routineTestService.PropertyChanged -= OnRoutineTestServicePropertyChanged;
                _routineTestService = null;
            }

            if (_serviceModeController != null)
            {
                _serviceModeController.IsLarsConnectedChanged -= OnServiceModeControllerIsLarsConnectedChanged;
                _serviceModeController = null;
            }

            if (_application != null)
            {
                _application.OperationStateChanged -= OnApplicationOperationStateChanged;
                _application.GuiUserChanged -= OnApplicationGuiUserChanged;
                _application = null;
            }

            if (_gwpIconController != null) // MTSSW-3937
            {
                _gwpIconController.Dispose();
                _gwpIconController = null;
            }

            if (_messageIconController != null) // Bug SWMTT-3238
            {
                _messageIconController.Dispose();
                _messageIconController = null;
            }

            ReleaseCurrentMethod();
        }

        #endregion

        #region Cleanup Methods

        /// <summary>
        /// Called both when the method changes and on release; it keeps _currentMethod and its
        /// PropertyChanged subscription paired, so no handler stays on a replaced method.
        /// </summary>
        private void ReleaseCurrentMethod()
        {
            // Release any resources kept by the current method
            if (_currentMethod != null)
            {
                _currentMethod.PropertyChanged -= CurrentMethodOnPropertyChanged;
                _currentMethod = null;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Every handler passes through here. Off the GUI thread it queues itself on the GUI worker
        /// and returns, so the disposed and display checks run again on the GUI thread when the
        /// task executes. An event queued before Dispose or Teardown is therefore dropped when it
        /// finally runs.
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

            // Due to a possible 'back channel' execution (as a result of a signal) of _weighingDisplay
            // in IBR/SBI during shutdown, a check here on the reference is needed. As the ViewModel's
            // Window_Closed event handler is executed, WeighingDisplayController takes this as a chanceS
            // to Release its resources, and null the reference. However this event might still be executed
            // after this, since its unsubscription may be lagging. (All events in Ddk is executed within
            // locks, but not within WPF's 'critical sections' possibly locking up during shutdown.)
            if (_weighingDisplay == null)
            {
                return;
            }

            invoke();
        }

        /// <summary>
        /// Any property change of the current method refreshes only the custom unit. By the time
        /// the queued delegate runs, the method may have been replaced or disposed, hence the
        /// check.
        /// </summary>
        private void CurrentMethodOnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    if (_currentMethod == null || _currentMethod.IsDisposed)
                    {
                        return;
                    }

                    UpdateCustomUnit();
                }
            });
        }

        /// <summary>
        /// Reacts only when IsPropertyNotified matches ExecutingTest, because a test starting or
        /// ending flips HideWeighingDisplay. The update is unforced, so an unchanged method just
        /// gets its item and unit refreshed.
        /// </summary>
        private void OnRoutineTestServicePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.IsPropertyNotified("ExecutingTest"))
            {
                HandleEvent(delegate
                {
                    using (new LockScope(ServiceLock.Instance))
                    {
                        UpdateCurrentMethod(false);
                    }
                });
            }
        }

        /// <summary>
        /// Forced, so even when the new task has the same method object, its subscription is
        /// dropped and added again before the item and unit are refreshed.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentTaskChanged(object sender, EventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateCurrentMethod(true);
                }
            });
        }

        /// <summary>
        /// An item change forces the same full method refresh as a task change.
        /// </summary>
        private void OnWeighingTaskApplicationFacadeCurrentItemChanged(object sender, EventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateCurrentMethod(true);
                }
            });
        }

        /// <summary>
        /// Operation state and GUI user changes can flip HideWeighingDisplay without changing the
        /// method, so an unforced update that refreshes the item and unit is enough.
        /// </summary>
        private void OnApplicationOperationStateChanged(object sender, OperationStateChangedEventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateCurrentMethod(false);
                }
            });
        }

        private void OnApplicationGuiUserChanged(object sender, GuiUserChangedEventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateCurrentMethod(false);
                }
            });
        }

        /// <summary>
        /// Service-mode connection changes take the same unforced path.
        /// </summary>
        private void OnServiceModeControllerIsLarsConnectedChanged(object sender, IsLarsConnectedChangedEventArgs args)
        {
            HandleEvent(delegate
            {
                using (new LockScope(ServiceLock.Instance))
                {
                    UpdateCurrentMethod(false);
                }
            });
        }
        #endregion

        #region Private Verification Methods

        /// <summary>
        /// True when a routine test is executing, service mode is active, or GuiUser is null. For
        /// example, a GUI user present with no test and no service mode gives false, so the item
        /// and custom unit are shown.
        /// </summary>
        private bool HideWeighingDisplay()
        {
            bool returnValue = _routineTestService.ExecutingTest != null
                               || _serviceModeController.IsServiceActive
                               || _application.GuiUser == null;
            return returnValue;
        }

        #endregion

        #region Thread and Dispose Verification Methods

        /// <summary>
        /// Guards the public entry points; event handlers instead return quietly through
        /// HandleEvent.
        /// </summary>
        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when called off the GUI worker thread, using the
        /// _guiWorker resolved by Initialize.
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
        /// Does not check the thread or clear the display's properties. It only marks the
        /// controller disposed and releases resources, and later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Nothing is done when disposing is false. The _disposed flag makes a second call return
        /// without releasing again.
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
