/*
 * Keeps a fixed list of LabX manual operations and runs, cancels or asks to cancel the one that
 * was picked. The constructor builds the operations from the injected services, and Operations
 * hands that same list out. Execute looks up an operation by its id, stores it as the current
 * operation, shows the LabX content area where needed, and then starts the operation on the GUI
 * worker. TryCancel and Cancel both act on that stored operation, and all calls into an operation
 * are sent through the GUI worker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.DosingHead;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.PurgeProcess;
using PRIRONOR.DaVinci.BusinessLogic.Dosing.SampleChanger;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX;
using PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX.ManualOperationService;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess;
using PRIRONOR.DaVinci.BusinessLogic.ResourceAccess.SampleChanger;
using PRIRONOR.DaVinci.Devices.MtRpc.DosingModule;
using PRIRONOR.DaVinci.LabXContracts.Midl;
using PRIRONOR.DaVinci.Gui.GuiServices.Dosing;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Threading;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui.Screens.LabXInterface.ManualOperations
{
    internal class LabXManualOperationExecutor : ILabXManualOperationExecutor
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(LabXManualOperationExecutor));

        private readonly IMessageBoxGuiService _messageBoxGuiService;
        private readonly IGuiContentSetter _guiContentSetter;
        private readonly IWorker _guiWorker;
        /// <summary>
        /// Built once in the constructor and never changed afterwards. Its order is the order in
        /// which Operations lists the entries.
        /// </summary>
        private readonly IEnumerable<ILabXManualOperation> _manualOperations;

        /// <summary>
        /// The operation that Execute picked most recently, or null until Execute is first called.
        /// TryCancel and Cancel act on it, and each Execute call replaces it.
        /// </summary>
        private ILabXManualOperation _currentOperation;
        /// <summary>
        /// Handle of the cancel warning box that is currently shown, or Guid.Empty when none is
        /// shown. It is cleared when the user answers, and it is replaced each time a new box is
        /// shown.
        /// </summary>
        private Guid _cancelOperationMsg;

        public LabXManualOperationExecutor(IPurgeProcessFactory purgeProcessFactory, IDosingModuleService dosingModuleService, IPumpService pumpService,
            ISampleChangerService sampleChangerService, ISampleChangerAdjustmentApplicationFacade sampleChangerAdjustmentApplicationFacade, ILiquidDosingHeadDataService liquidDosingHeadDataService, ILabXManualOperationNotifier manualOperationNotifier, IMessageBoxGuiService messageBoxGuiService, IGuiContentSetter guiContentSetter, INavigationRoot navigationRoot, IWorker guiWorker, ILocalization localization, IManageDosingHeadDataGuiService manageDosingHeadDataGuiService)
        {
            #region parameter checks

            ParameterHelper.ThrowIfNull(dosingModuleService, "dosingModuleService");
            ParameterHelper.ThrowIfNull(pumpService, "pumpService");
            ParameterHelper.ThrowIfNull(sampleChangerService, "sampleChangerService");
            ParameterHelper.ThrowIfNull(sampleChangerAdjustmentApplicationFacade, "sampleChangerAdjustmentApplicationFacade");
            ParameterHelper.ThrowIfNull(manualOperationNotifier, "manualOperationNotifier");
            _messageBoxGuiService = ParameterHelper.ThrowIfNull(messageBoxGuiService, "messageBoxGuiService");
            _guiContentSetter = ParameterHelper.ThrowIfNull(guiContentSetter, "guiContentSetter");
            ParameterHelper.ThrowIfNull(navigationRoot, "navigationRoot");
            _guiWorker = ParameterHelper.ThrowIfNull(guiWorker, "guiWorker");
            ParameterHelper.ThrowIfNull(manageDosingHeadDataGuiService, "manageDosingHeadDataGuiService");
            #endregion
            
            // Each service checked above is passed on to the operations rather than kept here.
            // Operations that have nothing to do with the dosing module or sample changer still
            // get only the services their constructors take.
            _manualOperations = new List<ILabXManualOperation>
                                    {
                                        new ManualOperationSetDosingPosition(dosingModuleService, manualOperationNotifier, navigationRoot),
                                        new ManualOperationFineAdjustDosingPosition(dosingModuleService, manualOperationNotifier, navigationRoot),
                                        new ManualOperationMoveDosingHeadToHome(dosingModuleService, manualOperationNotifier, navigationRoot),
                                        new ManualOperationManageDosingHeadData(dosingModuleService, manualOperationNotifier, navigationRoot, manageDosingHeadDataGuiService),
                                        new ManualOperationPurgeLiquidHead(purgeProcessFactory, dosingModuleService, pumpService,  liquidDosingHeadDataService, manualOperationNotifier, navigationRoot),
                                        new ManualOperationControlSampleChanger(sampleChangerService, manualOperationNotifier, navigationRoot, localization),
                                        new ManualOperationAdjustSampleChanger(sampleChangerAdjustmentApplicationFacade, manualOperationNotifier, localization)
                                    };
        }

        public IEnumerable<ILabXManualOperation> Operations
        {
            get { return _manualOperations; }
        }

        public void Execute(string operationId, Permission[] permissions)
        {
            // FirstOrDefault returns the first entry whose id is equal, using an ordinal string
            // match, so a null or unknown id leaves the result null.
            _currentOperation = _manualOperations.FirstOrDefault(op => op.Id == operationId);
            if (_currentOperation == null)
            {
                // The unknown id is logged, because the exception carries no message.
                Logger.ErrorFormat("Could not find manual operation with id '{0}'", operationId);
                throw new InstrumentArgumentException();
            }

            // ManualOperationAdjustSampleChanger has no navigation root and opens no dialog screen
            // of its own, so the LabX content area is not switched for it.
            if (!(_currentOperation is ManualOperationAdjustSampleChanger))
            {
                _guiContentSetter.ShowLabXContent(NavigatedLabXView.Content);
            }
            // The lambda reads the _currentOperation field when the worker runs it, and not when
            // the task is queued.
            _guiWorker.DoTask(() => _currentOperation.Execute(permissions));
        }

        /// <summary>
        /// Returns false only when the current operation is running and cannot be cancelled. In
        /// that case the user is asked to confirm, and cancellation happens later, if at all. In
        /// every other case it returns true, including when nothing is running; a running operation
        /// that can be cancelled is cancelled on the GUI worker.
        /// </summary>
        public bool TryCancel()
        {
            if(_currentOperation != null && _currentOperation.IsRunning)
            {
                if(!_currentOperation.IsCancelable)
                {
                    _guiWorker.DoTask(() =>
                                          {
                                              // Only one cancel warning is kept open: a box that
                                              // is still showing from an earlier call is hidden
                                              // before the new one is shown.
                                              if (!_cancelOperationMsg.Equals(Guid.Empty))
                                              {
                                                  _messageBoxGuiService.HideMessageBox(_cancelOperationMsg);
                                              }
                                              _cancelOperationMsg = _messageBoxGuiService.ShowExtraSmallMessageBox(
                                                  LocalizationHelper.Translate("{CancelManualOperationWarningTitle}"), MessageBoxIcon.Warning,
                                                  Workaction.Accept, new[] { Workaction.Close }, LocalizationHelper.Translate("{CancelManualOperationWarningMessage}"),
                                                  workaction =>
                                                      {
                                                          // The handle is cleared before anything else, so the
                                                          // next TryCancel does not try to hide a box that is
                                                          // already gone.
                                                          _cancelOperationMsg = Guid.Empty;
                                                          if (workaction == Workaction.Accept)
                                                          {
                                                              _currentOperation.Cancel();
                                                          }
                                                      });
                                          });
                    return false;
                }
                _guiWorker.DoTask(() => _currentOperation.Cancel());
            }
            return true;
        }

        /// <summary>
        /// Cancels without asking the user and without checking IsCancelable. Both the running
        /// check and the cancel happen on the GUI worker, so they see the state at the time the
        /// task runs.
        /// </summary>
        public void Cancel()
        {
            _guiWorker.DoTask(
                () =>
                    {
                        if (_currentOperation != null && _currentOperation.IsRunning)
                        {
                            _currentOperation.Cancel();
                        }
                    }
                );
        }
    }
}
