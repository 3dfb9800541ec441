using PRIRONOR.DaVinci.LabXContracts.Midl;
using System.Diagnostics.CodeAnalysis;

namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    /// <summary>
    /// GUI events forwarded to LabX. SendLoginScreenNotification returns true when there is no
    /// connection, so a true result does not mean the message was sent.
    /// SendingNotificationEventHandler returns a bool. With several subscribers, a plain invocation
    /// yields only the last handler's result, so the earlier handlers cannot veto a send.
    /// </summary>
    public interface ILabXGuiNotifier
    {
        /// <summary>
        /// Login Notification
        /// </summary>
        /// <param name="windowId">Command/Button ID causing this notification</param>
        /// <param name="button">OK,Abort,Logout</param>
        /// <param name="userName">Username</param>
        /// <param name="password">Password</param>
        /// <returns><c>true</c>, when no connection is available to send notification; otherwise <c>false</c></returns>
        bool SendLoginScreenNotification(string windowId, LogOnButton button, string userName, string password);

        /// <summary>
        /// FlyIn Notification.
        /// </summary>
        /// <param name="msg">Notification message</param>
        void SendFlyInNotification(FlyInNotification msg);

        /// <summary>
        /// Input notification
        /// </summary>
        /// <param name="msg">Notification message</param>
        void SendInputNotification(InputNotification msg);

        /// <summary>
        /// HardKey Notification
        /// </summary>
        /// <param name="msg">Notification message</param>
        void SendHardKeyNotification(HardKeyNotification msg);

        /// <summary>
        /// Notification for the OnSystemStatusButtonClicked
        /// </summary>
        void SendSystemStatusButtonNotification();

        /// <summary>
        /// Notification for the OnStartInclinometerWizardButtonClicked
        /// </summary>
        void SendStartInclinometerWizardButtonNotification();

        /// <summary>
        /// Notification for the OnUserInactivityChanged
        /// </summary>
        void SendUserInactivityNotification();

        /// <summary>
        /// Notification for the OnStandbyStateChanged
        /// </summary>
        void SendStandbyStateChangedNotification(bool isStandbyActive);

        /// <summary>
        /// Notification for the OnPnPDeviceWizard
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Pn")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Pn")]
        void SendPnPDeviceWizardNotification(PnPDeviceWizardNotification msg);

        /// <summary>
        /// Sends notification information about balance info screen exit
        /// </summary>
        void SendBalanceInfoScreenExitNotification();

        /// <summary>
        /// Carries inclinometer wizard data. SendStartInclinometerWizardButtonNotification only
        /// reports the button press and takes no data.
        /// </summary>
        void SendInclinometerWizardNotification(InclinometerWizardNotification msg);

        /// <summary>
        /// Sends notification event which can be evaluated by LabX on how to navigate back to sender screen.
        /// </summary>
        void SendSettingsScreenExitNotification();

        /// <summary>
        /// Event, which occurs, when an client (LabX, Ipad, etc.) starts or aborts the Define Dosing Position Wizard
        /// </summary>
        /// <param name="notification"></param>
        void SendDefineDosingPositionCompletedNotification(DefineDosingPositionCompletedNotification notification);

        /// <summary>
        /// Raised whenever a notification is about to be sent. The result of event handler determines whether is notification actually sent or not.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        event SendingNotificationEventHandler SendingNotification;

        /// <summary>
        /// Indicates whether or not there is a valid translation public key registered.
        /// </summary>
        bool IsLabXPublicKeyRegistered { get; }
    }
}
