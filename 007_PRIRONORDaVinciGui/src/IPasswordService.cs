using System;
using System.ComponentModel;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Describes a service that handles the GUI-related tasks of password dialogs.
    /// </summary>
    public interface IPasswordService : INotifyPropertyChanged
    {
        /// <summary>
        /// Show dialog to change a password
        /// </summary>
        /// <param name="title">Dialog-Title</param>
        /// <param name="oldPasswordVerification">Definition from what password to change</param>
        /// <param name="resultCallback">Callback function when action is finished</param>
        void ShowChangePasswordDialog(string title, PasswordVerification oldPasswordVerification, Action<Workaction, string> resultCallback);

        /// <summary>
        /// Show dialog to change a password
        /// </summary>
        /// <param name="title">Dialog-Title</param>
        /// <param name="oldPasswordVerification">Definition from what password to change</param>
        /// <param name="resultCallback">Callback function when action is finished</param>
        /// <param name="isCancelEnabled">Cancel button is shown if this parameter is true</param>
        void ShowChangePasswordDialog(string title, PasswordVerification oldPasswordVerification, Action<Workaction, string> resultCallback, bool isCancelEnabled);

        /// <summary>
        /// Show dialog to enter a password
        /// </summary>
        /// <param name="title">Dialog-Title</param>
        /// <param name="label">Dialog-Description</param>
        /// <param name="passwordVerification">Definition the password should be verified against</param>
        /// <param name="resultCallback">Callback function when action is finished</param>
        /// <param name="isCancelEnabled">Cancel button is shown if this parameter is true</param>
        void ShowEnterPasswordDialog(string title, string label, PasswordVerification passwordVerification, Action<Workaction, string> resultCallback, bool isCancelEnabled);

        /// <summary>
        /// Hides the currently shown dialog
        /// </summary>
        void HideDialog();

        /// <summary>
        /// Returns whether the change password dialog is shown
        /// </summary>
        bool IsDialogShown { get; }

        /// <summary>
        /// Returns whether a exclusive dialog is show
        /// Exclusive dialogs are dialogs that cannot be aborted, due to a important state.
        /// Example: WorkflowAction has to be executed
        /// </summary>
        bool IsExclusiveDialogShown { get; }
    }
}
