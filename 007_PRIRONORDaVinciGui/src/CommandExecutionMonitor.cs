/*
 * Keeps automatic weighing behaviour in step with the permission flags of a command execution
 * strategy. Start resolves the services, applies the current flags once, and then reapplies them
 * on each strategy property change unless the application is in Restricted operation state.
 * Automatic tare, automatic zero and net-weight triggers are suspended through the weighing
 * service, which returns a Guid token; each token is kept until the matching resume call hands it
 * back. Start must run before other members, because the service fields are null until then.
 */
using System;
using System.ComponentModel;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Threading;
using PRIRONOR.DaVinci.BusinessLogic.Application;
using PRIRONOR.DaVinci.BusinessLogic.CommandExecution;
using PRIRONOR.DaVinci.BusinessLogic.Loadcell;
using PRIRONOR.DaVinci.BusinessLogic.Methods;
using PRIRONOR.Spectra.BaseFramework.Ioc;

namespace PRIRONOR.DaVinci.Gui
{
    public class CommandExecutionMonitor : IDisposable
    {
        private ICommandExecutionStrategy _commandExecutionStrategy;
        private IWeighingTaskApplicationFacade _weighingTaskApplicationFacade;
        private IAutomaticWeighingService _automaticWeighingService;
        private IWeighingItemWorkflowGuiService _weighingItemWorkflowGuiService;
        /// <summary>
        /// Each token is Guid.Empty while this monitor holds no suspension for that trigger, and
        /// holds the id from the suspend call otherwise.
        /// </summary>
        private Guid _netWeightTriggerSuspendId = Guid.Empty;
        private Guid _zeroTriggerSuspendId = Guid.Empty;
        private Guid _tareTriggerSuspendId = Guid.Empty;

        public void Start()
        {
            _weighingTaskApplicationFacade = ServiceLocator.Default.GetInstance<IWeighingTaskApplicationFacade>();
            _automaticWeighingService = ServiceLocator.Default.GetInstance<IAutomaticWeighingService>();
            _weighingItemWorkflowGuiService = ServiceLocator.Default.GetInstance<IWeighingItemWorkflowGuiService>();
            _commandExecutionStrategy = ServiceLocator.Default.GetInstance<ICommandExecutionStrategy>();

            // The handler is attached first, and then the current flags are applied once, so flags
            // that were already set before Start take effect without waiting for a change event.
            _commandExecutionStrategy.PropertyChanged += CommandExecutionStrategyOnPropertyChanged;
            UpdateAutomaticProceed();
            UpdateAutomaticWeighing();
        }

        #region テアスイッチ、ゼロ設定スイッチ、秤量値自動登録の有効化と無効化

        private void UpdateAutomaticProceed()
        {
            var isAutomaticProceedAllowed = _commandExecutionStrategy.IsAutomaticProceedAllowed;
            _weighingItemWorkflowGuiService.UpdateAutomaticProceedAllowed(isAutomaticProceedAllowed);

            // Only the facade call runs under the ServiceLock scope; the GUI service update above
            // it does not.
            using (new LockScope(ServiceLock.Instance))
            {
                _weighingTaskApplicationFacade.HandleAutomaticProceedAllowed(isAutomaticProceedAllowed);
            }
        }

        private void UpdateAutomaticWeighing()
        {
            #region Tare

            // Guid.Empty marks "not suspended". Resume only when tare and auto zero/tare are both
            // allowed, and suspend when either of them is disallowed.
            if (_commandExecutionStrategy.IsTareAllowed &&
                _commandExecutionStrategy.IsAutoZeroTareAllowed &&
                _tareTriggerSuspendId != Guid.Empty)
            {
                _automaticWeighingService.ResumeAutomaticTare(_tareTriggerSuspendId);
                _tareTriggerSuspendId = Guid.Empty;
            }
            else if ((!_commandExecutionStrategy.IsTareAllowed ||
                      !_commandExecutionStrategy.IsAutoZeroTareAllowed) &&
                     _tareTriggerSuspendId == Guid.Empty)
            {
                _tareTriggerSuspendId = _automaticWeighingService.SuspendAutomaticTare();
            }

            #endregion Tare

            #region Zero

            // Worked case: zero allowed, auto zero/tare disallowed and token empty gives one
            // suspend, with the id stored. A later event with both flags allowed resumes with that
            // id and clears it. Further events with unchanged flags match neither branch, so
            // nothing is suspended twice.
            if (_commandExecutionStrategy.IsZeroAllowed &&
                _commandExecutionStrategy.IsAutoZeroTareAllowed &&
                _zeroTriggerSuspendId != Guid.Empty)
            {
                _automaticWeighingService.ResumeAutomaticZero(_zeroTriggerSuspendId);
                _zeroTriggerSuspendId = Guid.Empty;
            }
            else if ((!_commandExecutionStrategy.IsZeroAllowed ||
                      !_commandExecutionStrategy.IsAutoZeroTareAllowed) &&
                     _zeroTriggerSuspendId == Guid.Empty)
            {
                _zeroTriggerSuspendId = _automaticWeighingService.SuspendAutomaticZero();
            }

            #endregion Zero

            #region NetWeight

            // Net-weight triggers depend only on IsAutomaticAddResultAllowed and ignore the auto
            // zero/tare flag.
            if (_commandExecutionStrategy.IsAutomaticAddResultAllowed &&
                _netWeightTriggerSuspendId != Guid.Empty)
            {
                _automaticWeighingService.ResumeNetWeightTriggers(_netWeightTriggerSuspendId);
                _netWeightTriggerSuspendId = Guid.Empty;
            }
            else if (!_commandExecutionStrategy.IsAutomaticAddResultAllowed &&
                     _netWeightTriggerSuspendId == Guid.Empty)
            {
                _netWeightTriggerSuspendId = _automaticWeighingService.SuspendNetWeightTriggers();
            }

            #endregion NetWeight
        }

        private void CommandExecutionStrategyOnPropertyChanged(
            object sender,
            PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // The application is looked up on each event. In Restricted state the change is
            // ignored entirely, so existing suspensions stay as they are until a later event
            // arrives outside that state.
            if (ServiceLocator.Default.GetInstance<IDaVinciApplication>().OperationState != OperationState.Restricted)
            {
                UpdateAutomaticProceed();
                UpdateAutomaticWeighing();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The null check lets Dispose run before Start, or a second time, without touching a null
        /// strategy. Tokens still held in the suspend-id fields are not passed back to the weighing
        /// service here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_commandExecutionStrategy != null)
                {
                    _commandExecutionStrategy.PropertyChanged -= CommandExecutionStrategyOnPropertyChanged;
                    _commandExecutionStrategy = null;
                }

                _automaticWeighingService = null;
            }
        }

        #endregion テアスイッチ、ゼロ設定スイッチ、秤量値自動登録の有効化と無効化
    }
}
