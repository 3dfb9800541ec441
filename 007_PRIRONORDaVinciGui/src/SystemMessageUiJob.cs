/*
 * Base for jobs that show a system message as a pop-up in the system-message scope. CanExecute
 * runs a job only when UiJob permits it and no fixed blocking check returns true. Derived jobs
 * override CanExecute, call this version first and then test their own lists. Execute fills the
 * pop-up view model for ContextKey and navigates to it. The job finishes as Completed through the
 * view model's callback, or as Canceled through Cancel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;

namespace PRIRONOR.DaVinci.Gui
{
    public abstract class SystemMessageUiJob : UiJob
    {
        /// <summary>
        /// This list is private to this class; derived jobs keep separate lists of the same type.
        /// </summary>
        private readonly List<Func<bool>> _conditions;

        private readonly INavigationRoot _navigationRoot;

        protected SystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
        {
            _navigationRoot = ParameterHelper.ThrowIfNull(navigationRoot, nameof(navigationRoot));
            // Each condition returns true when it blocks the pop-up. The list is fixed at
            // construction. The block message itself is shown while the balance is blocked.
            _conditions = new List<Func<bool>> { () => IsBlocked() && !(systemMessage is BalanceBlockSystemMessage), IsFlyInShown, IsDialogShown, IsAnySystemMessageShown, IsSystemSettingsShown
                    , IsProgressBarShown
                    , IsApplicationNotInUserMode
                };

            SystemMessage = systemMessage;
            ContextKey = contextKey;
        }

        public BusinessLogic.SystemMessage.SystemMessage SystemMessage { get; private set; }

        public string ContextKey { get; private set; }

        public override void Execute()
        {
            // The context view model must derive from PopupNotificationViewModelBase; otherwise
            // Execute throws before any navigation happens.
            var systemMessageModel = _navigationRoot.GetContextViewModel(ScopeKeys.SystemMessageContent, ContextKey) as PopupNotificationViewModelBase;
            if (systemMessageModel == null)
            {
                throw new InvalidOperationException("Viewmodel instance is not of type PopupNotificationViewModelBase; context key: " + ContextKey);
            }

            // The view model is updated before the context is entered. The callback passed to it
            // is what ends the job as Completed.
            systemMessageModel.Update(SystemMessage, false, () => FireFinished(JobTerminationReason.Completed));
            _navigationRoot.NavigateToContext(ScopeKeys.SystemMessageContent, ContextKey);
        }

        public override void Cancel()
        {
            // Leaves the whole system-message scope, whatever context is active in it, and then
            // ends the job as Canceled.
            _navigationRoot.LeaveContext(ScopeKeys.SystemMessageContent);
            FireFinished(JobTerminationReason.Canceled);
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }

        protected bool IsWorkScreenNotShown()
        {
            // Returns true for any other key, including null when no standalone context is active.
            string key = _navigationRoot.GetActiveContextKey(ScopeKeys.StandaloneContent);
            return key != ContextKeys.TaskWorkScreen;
        }

        private bool IsDialogShown()
        {
            return _navigationRoot.GetActiveContextKey(ScopeKeys.Dialog) != null;
        }

        private bool IsFlyInShown()
        {
            var flyInService = ServiceLocator.Default.GetInstance<IFlyInGuiService>();

            // Top and left fly-ins block when shown but not in FlyInState.Shown. The right fly-in
            // blocks when shown in any state other than RightFlyInState.LowDetail.
            if (flyInService.IsTopFlyInShown && flyInService.TopFlyInState != FlyInState.Shown)
            {
                return true;
            }

            if (flyInService.IsLeftFlyInShown && flyInService.LeftFlyInState != FlyInState.Shown)
            {
                return true;
            }

            if (flyInService.IsRightFlyInShown && flyInService.RightFlyInState != RightFlyInState.LowDetail)
            {
                return true;
            }

            return false;
        }

        private bool IsAnySystemMessageShown()
        {
            // Any active system-message context blocks, so a new pop-up waits while another system
            // message occupies that scope.
            return _navigationRoot.GetActiveContextKey(ScopeKeys.SystemMessageContent) != null;
        }

        private bool IsSystemSettingsShown()
        {
            return _navigationRoot.GetActiveContextKey(ScopeKeys.Overlay) != null
                || _navigationRoot.GetActiveContextKey(ScopeKeys.SystemSettings) != null;
        }
    }
}
