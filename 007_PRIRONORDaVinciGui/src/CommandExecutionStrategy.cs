using System;
using System.ComponentModel;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DosingJobList;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Decides from the state of the GUI which key commands may run. While a dialog, message box
    /// or overlay is open, weighing commands, fly-ins and barcodes are held back; while a dosing
    /// job list runs, the weighing commands, standby, logout, home and the doors are held back.
    /// The state is re-evaluated after each navigation and each change of the dosing job list
    /// process; every change raises PropertyChanged for all flags.
    /// </summary>
    public class CommandExecutionStrategy : ICommandExecutionStrategy, IDisposable
    {
        private static readonly string[] BlockingScopes =
        {
            ScopeKeys.Dialog,
            ScopeKeys.MessageBox,
            ScopeKeys.Overlay,
            ScopeKeys.OverlayLevel2,
            ScopeKeys.FatalError,
            ScopeKeys.ElevatedPermissionLogin
        };

        private readonly INavigationRoot _navigationRoot;
        private readonly IWorker _guiWorker;
        private readonly IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private readonly IDosingJobListExecutor _dosingJobListExecutor;
        private bool _isOverlayShown;
        private bool _isDosingJobListRunning;
        private bool _isStarted;
        private bool _disposed;

        public CommandExecutionStrategy(INavigationRoot navigationRoot, IWorker guiWorker, IWeighingTaskApplicationFacade weighingTaskApplicationFacade, IDosingJobListExecutor dosingJobListExecutor)
        {
            _navigationRoot = navigationRoot;
            _guiWorker = guiWorker;
            _weighingTaskApplicationFacade = weighingTaskApplicationFacade;
            _dosingJobListExecutor = dosingJobListExecutor;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsZeroAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsInitialZeroAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsAutoZeroTareAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsTareAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsAddResultAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsProceedItemWorkflowAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsAutomaticProceedAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsAutomaticAddResultAllowed
        {
            get { return IsWeighingCommandAllowed; }
        }

        public bool IsHomeAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsManualStandbyAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsAutomaticStandbyAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsAutomaticLogoutAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsDoorAllowed
        {
            get { return !_isDosingJobListRunning; }
        }

        public bool IsTopFlyInAllowed
        {
            get { return !_isOverlayShown; }
        }

        public bool IsRightFlyInAllowed
        {
            get { return !_isOverlayShown; }
        }

        public bool IsLeftFlyInAllowed
        {
            get { return !_isOverlayShown; }
        }

        public bool IsBarcodeProcessingAllowed
        {
            get { return !_isOverlayShown; }
        }

        private bool IsWeighingCommandAllowed
        {
            get { return !_isOverlayShown && !_isDosingJobListRunning; }
        }

        /// <summary>
        /// Starts following navigation and the dosing job list process.
        /// </summary>
        public void Start()
        {
            if (_isStarted || _disposed)
            {
                return;
            }

            _isStarted = true;
            _navigationRoot.ContextNavigated += OnContextNavigated;
            _dosingJobListExecutor.ProcessStateChanged += OnDosingJobListProcessStateChanged;
            Update();
        }

        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;
            if (_isStarted)
            {
                _navigationRoot.ContextNavigated -= OnContextNavigated;
                _dosingJobListExecutor.ProcessStateChanged -= OnDosingJobListProcessStateChanged;
            }
        }

        private void OnContextNavigated(object sender, NavigatedEventArgs e)
        {
            Update();
        }

        private void OnDosingJobListProcessStateChanged(object sender, EventArgs e)
        {
            if (_guiWorker.CheckAccess())
            {
                Update();
            }
            else
            {
                _guiWorker.DoTask(Update);
            }
        }

        private void Update()
        {
            if (_disposed)
            {
                return;
            }

            bool isOverlayShown = BlockingScopes.Any(scope => !string.IsNullOrEmpty(_navigationRoot.GetActiveContextKey(scope)));
            bool isDosingJobListRunning = _dosingJobListExecutor.IsProcessRunning;
            if (isOverlayShown == _isOverlayShown && isDosingJobListRunning == _isDosingJobListRunning)
            {
                return;
            }

            _isOverlayShown = isOverlayShown;
            _isDosingJobListRunning = isDosingJobListRunning;

            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(string.Empty));
            }
        }
    }
}
