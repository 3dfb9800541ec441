/*
 * Decides when an adjustment system message may pop up. The constructor rejects any other message
 * type and builds a list of extra blocking checks from the message's severity. CanExecute allows
 * the job only when the base checks pass and none of these checks returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.Adjustment;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.DaVinci.Gui.Navigation;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class AdjustmentSystemMessageUiJob : SystemMessageUiJob
    {
        private readonly List<Func<bool>> _conditions;

        public AdjustmentSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
            var message = systemMessage as AdjustmentSystemMessage;
            if (message == null)
            {
                throw new InvalidOperationException("System message is not of type AdjustmentSystemMessageUiJob");
            }

            _conditions = new List<Func<bool>>();
            // Information, Warning and Error get six checks. End gets none, so CanExecute then
            // rests on the base checks alone. Any other value, Fatal included, reaches default and
            // throws.
            switch (message.Severity)
            {
                case SystemMessageSeverity.Information:
                case SystemMessageSeverity.Warning:
                case SystemMessageSeverity.Error:
                    _conditions.Add(IsApplicationNotInUserMode);
                    _conditions.Add(IsServiceActive);
                    _conditions.Add(IsLoggedOut);
                    _conditions.Add(IsRoutineTestRunning);
                    // These lambdas run at each CanExecute call. A message whose type is
                    // LevelingAid is blocked whenever it has one of these severities. The
                    // adjustment service is resolved anew each time, so IsExecuting reflects its
                    // current state.
                    _conditions.Add(() => message.MessageType == AdjustmentSystemMessageType.LevelingAid);
                    _conditions.Add(() => ServiceLocator.Default.GetInstance<IAdjustmentService>().IsExecuting);
                    break;
                case SystemMessageSeverity.End:
                    break;
                default:
                    throw new InvalidOperationException($"Unknown {nameof(SystemMessageSeverity)}: {message.Severity}");
            }
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                // All stops at the first check that returns true, so later checks, including the
                // service lookup, are not run once one blocks.
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }
    }
}
