/*
 * Decides when a routine test system message may pop up, using six extra blocking checks that run
 * after the base checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;

namespace PRIRONOR.DaVinci.Gui
{
    public class RoutineTestSystemMessageUiJob : SystemMessageUiJob
    {
        private readonly List<Func<bool>> _conditions;

        public RoutineTestSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
            // No type check is made here, so any system message is accepted. IsWorkScreenNotShown
            // blocks whenever the task work screen is not the active standalone context, so the
            // pop-up can appear only on that screen.
            _conditions = new List<Func<bool>>
                     {
                         IsApplicationNotInUserMode,
                         IsServiceActive,
                         IsLoggedOut,
                         IsWorkScreenNotShown,
                         IsRoutineTestRunning,
                         IsAdjustmentRunning
                     };
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                // All short-circuits, so the checks after the first blocking one are not run.
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }
    }
}
