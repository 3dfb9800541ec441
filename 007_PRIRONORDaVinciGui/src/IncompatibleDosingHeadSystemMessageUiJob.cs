/*
 * Decides when an incompatible dosing head system message may pop up. Any other message type makes
 * the constructor throw, and three blocking checks are added on top of the base ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class IncompatibleDosingHeadSystemMessageUiJob : SystemMessageUiJob
    {
        private readonly List<Func<bool>> _conditions;

        public IncompatibleDosingHeadSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
            var message = systemMessage as IncompatibleDosingHeadSystemMessage;
            if (message == null)
            {
                throw new InvalidOperationException("System message is not of type AdjustmentSystemMessageUiJob");
            }

            // The same three checks are added for every severity, and the list is not changed
            // after construction.
            _conditions = new List<Func<bool>>();
            _conditions.Add(IsApplicationNotInUserMode);
            _conditions.Add(IsServiceActive);
            _conditions.Add(IsLoggedOut);
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                // The base checks run first; this list is tested only when they all pass.
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }
    }
}
