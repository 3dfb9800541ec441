/*
 * Decides when a calibration system message may pop up. The constructor rejects other message
 * types and adds three blocking checks, which are evaluated only after the base checks pass.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class CalibrationSystemMessageUiJob : SystemMessageUiJob
    {
        private readonly List<Func<bool>> _conditions;

        public CalibrationSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
            var message = systemMessage as CalibrationSystemMessage;
            if (message == null)
            {
                throw new InvalidOperationException("System message is not of type CalibrationSystemMessage");
            }

            // Unlike the adjustment and info jobs, this list does not depend on severity, so every
            // severity gets the same three checks.
            _conditions = new List<Func<bool>>
                     {
                         IsApplicationNotInUserMode,
                         IsServiceActive,
                         IsLoggedOut,
                     };
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                // Returns true only when no check returns true. All stops at the first blocking
                // check.
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }
    }
}
