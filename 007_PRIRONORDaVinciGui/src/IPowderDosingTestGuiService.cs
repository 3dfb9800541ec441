/*
 * Declares the message boxes a powder dosing test can show when it is interrupted, blocked or
 * given invalid data, each taking a closeAction callback, plus a way to restart the test.
 */
using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.RoutineTest;

namespace PRIRONOR.DaVinci.Gui
{
    public interface IPowderDosingTestGuiService
    {
        void ShowTestCanceledDueToHeadRemoveMessageBox(string headId, Action closeAction);

        void ShowBalanceBlockedMessageBox(Action closeAction);

        void ShowNoUserLoggedInMessageBox(Action closeAction);

        void ShowServiceModeActiveMessageBox(Action closeAction);

        void ShowFinishPendingWorkScreenMessageBox(Action closeAction);

        void ShowInvalidDataMessageBox(IEnumerable<PowderDosingTestDataValidationError> errors, Action closeAction);

        void RestartPowderDosingTest();
    }
}
