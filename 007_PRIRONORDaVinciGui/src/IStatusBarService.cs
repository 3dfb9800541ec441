/*
 * Shows status messages and progress in the status bar; each Show call returns a Guid that is
 * later passed to Hide or IsShown, HideAll covers every entry at once, and the remaining
 * properties summarise what is visible.
 */
using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles displaying and hiding status and progress in the status bar.
    /// </summary>
    public interface IStatusBarService : INotifyPropertyChanged
    {
        Guid ShowStatus(StatusBarMode mode, string message);

        Guid ShowStatus(StatusBarMode mode, string message, string buttonText, Action buttonCallback);

        /// <summary>
        /// Unlike the primary button, the secondary button gets no callback here and is paired with
        /// a message box definition instead.
        /// </summary>
        Guid ShowStatusWithMessageBox(
            StatusBarMode mode,
            string message,
            string primaryButtonText,
            Action primaryButtonCallback,
            string secondaryButtonText,
            MessageBoxDefinition infoMessageBoxDefinition);

        Guid ShowProgress(StatusBarMode mode, string message);

        Guid ShowProgress(StatusBarMode mode, bool enableWorkflowActionButton, string message, string buttonText, Action buttonCallback);

        void Hide(Guid id);

        void HideAll();

        bool IsShown(Guid id);

        bool IsStatusShown { get; }

        bool IsProgressShown { get; }

        bool IsAnyShown { get; }
    }
}
