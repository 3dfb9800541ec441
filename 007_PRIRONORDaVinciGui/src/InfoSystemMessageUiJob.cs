/*
 * Decides when an info system message may pop up. The constructor rejects other message types,
 * then builds blocking checks in two independent steps, one by severity and one by info message
 * type, and the results of both steps add up. CanExecute allows the job only when the base checks
 * pass and none of these checks returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.SystemMessage;
using PRIRONOR.Spectra.GuiFramework.Navigation;

namespace PRIRONOR.DaVinci.Gui
{
    public class InfoSystemMessageUiJob : SystemMessageUiJob
    {
        private readonly List<Func<bool>> _conditions;

        public InfoSystemMessageUiJob(BusinessLogic.SystemMessage.SystemMessage systemMessage, INavigationRoot navigationRoot, string contextKey)
            : base(systemMessage, navigationRoot, contextKey)
        {
            var message = systemMessage as InfoSystemMessage;
            if (message == null)
            {
                throw new InvalidOperationException("System message is not of type InfoSystemMessage");
            }

            _conditions = new List<Func<bool>>();
            // Information through Fatal add three checks. End adds none. Any other value throws.
            switch (message.Severity)
            {
                case SystemMessageSeverity.Information:
                case SystemMessageSeverity.Warning:
                case SystemMessageSeverity.Error:
                case SystemMessageSeverity.Fatal:
                    _conditions.Add(IsApplicationNotInUserMode);
                    _conditions.Add(IsServiceActive);
                    _conditions.Add(IsLoggedOut);
                    break;

                case SystemMessageSeverity.End:
                    break;

                default:
                    throw new InvalidOperationException($"Unknown {nameof(SystemMessageSeverity)}: {message.Severity}");
            }

            // Types not listed here add nothing. For example, a LevelingAidOk message with End
            // severity has only IsLevelingAidShown, while with Warning severity it has four
            // checks.
            switch (message.InfoSystemMessageType)
            {
                case InfoSystemMessageType.CreepSpeedLaboratoryManufacturer:
                case InfoSystemMessageType.CreepSpeedLaboratorySite:
                    // Both creep-speed types block while IsAdjustmentRunningOrPending returns
                    // true.
                    _conditions.Add(IsAdjustmentRunningOrPending);
                    break;

                case InfoSystemMessageType.LevelingAidOk:
                    _conditions.Add(IsLevelingAidShown);
                    break;
            }
        }

        public override bool CanExecute()
        {
            if (base.CanExecute())
            {
                return _conditions.All(condition => { return !condition(); });    // none of conditions is true
            }

            return false;
        }
    }
}
