using System;
using System.Collections.Generic;
using PRIRONOR.DaVinci.Base.Ioc;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Provides global dialogs used in the entire application.
    /// </summary>
    public static class GlobalDialogs
    {
        /// <summary>
        /// Shows a small messagebox notifying that there are unsaved changes and asks whether to continue destructively
        /// discarding the changes or cancel.
        /// </summary>
        /// <param name="answerHandler">The delegate that will handle the user decision.</param>
        public static void AskDiscardChanges(Action<Workaction> answerHandler)
        {
            // The message box service is fetched from the service locator on every call rather
            // than cached, so these helpers only work once that service has been registered.
            IMessageBoxGuiService messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            // The destructive accept is passed as the primary action with Cancel as the only
            // alternative, so the handler receives either DestructiveAccept or Cancel. The second
            // text area uses the destructive style to make the data loss stand out.
            messageBox.ShowSmallMessageBox(
                LocalizationHelper.Translate("{GlobalDialogsDiscardChangesMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                Workaction.DestructiveAccept,
                new List<Workaction>
                    {
                        Workaction.Cancel
                    },
                new[]
                    {
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsDiscardChangesMessageBoxMessage}"))),
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsDiscardChangesMessageBoxWarning}"), TextStyle.Destructive))
                    },
                answerHandler);
        }

        /// <summary>
        /// Shows a small messagebox notifying that there are unsaved changes and asks whether to continue applying
        /// changes or cancel or discard.
        /// </summary>
        /// <param name="answerHandler">The delegate that will handle the user decision.</param>
        public static void AskApplyChanges(Action<Workaction> answerHandler)
        {
            IMessageBoxGuiService messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            // Apply is the primary action, and Cancel and Discard are the alternatives, so the
            // handler must deal with three outcomes. Unlike AskDiscardChanges, this dialog has no
            // text in the destructive style.
            messageBox.ShowSmallMessageBox(
                LocalizationHelper.Translate("{GlobalDialogsApplyChangesMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                Workaction.Apply,
                new List<Workaction>
                    {
                        Workaction.Cancel, 
                        Workaction.Discard
                    },
                new[]
                    {
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsApplyChangesMessageBoxMessage}")))
                    },
                answerHandler);
        }

        /// <summary>
        /// Shows a small messagebox warning, that the current change might result to loss of data.
        /// </summary>
        /// <param name="translatedWarningTitle">The translated warning title.</param>
        /// <param name="translatedWarningMessage">The translated warning message.</param>
        /// <param name="answerHandler">The delegate that will handle the user decision.</param>
        public static void WarnContinueChange(string translatedWarningTitle, string translatedWarningMessage, Action<Workaction> answerHandler)
        {
            // Neither the title nor the message is translated here; callers must pass text that is
            // already localized. Only the fixed trailing sentence is looked up.
            IMessageBoxGuiService messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            // The caller's warning comes first and is shown in the destructive style. The answer
            // is DestructiveYes or No, so any other outcome means the change must not go ahead.
            messageBox.ShowSmallMessageBox(
                translatedWarningTitle,
                MessageBoxIcon.Warning,
                Workaction.DestructiveYes,
                new List<Workaction>
                    {
                        Workaction.No 
                    },
                new[]
                    {
                        new TextArea(new TextElement(translatedWarningMessage, TextStyle.Destructive)),
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsWarnContinueChangeMessageBoxMessage}")))
                    },
                answerHandler);
        }

        /// <summary>
        /// Shows a small messagebox notifying the user, that there was an error while handling an action.
        /// </summary>
        public static void NotifyTransactionError()
        {
            IMessageBoxGuiService messageBox = ServiceLocator.Default.GetInstance<IMessageBoxGuiService>();

            // Passing null as the primary action leaves Close as the only button, and passing a
            // null answer handler means the user's choice is never reported back. The dialog is
            // purely a notice, and callers cannot tell when it has been dismissed.
            messageBox.ShowSmallMessageBox(
                LocalizationHelper.Translate("{GlobalDialogsTransactionErrorMessageBoxTitle}"),
                MessageBoxIcon.Warning,
                null,
                new List<Workaction>
                    {
                        Workaction.Close
                    },
                new[]
                    {
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsTransactionErrorMessageBoxMessage}"))),
                        new TextArea(new TextElement(LocalizationHelper.Translate("{GlobalDialogsTransactionErrorMessageBoxWarning}"), TextStyle.Emphasize))
                    },
                null);
        }
    }
}
