/*
 * Sends notifications from this device to the LabX GUI through a callback proxy that the
 * LabXNotifier base class provides. Each public send method hands a method name, an optional
 * message and a lambda that calls the matching proxy callback to the base-class helpers
 * InvokeWithLog or InvokeWithLogAndNotification. The login notification is the one that needs
 * extra work: it encrypts the password with RSA, using the exponent and modulus from the injected
 * key manager, and sends nothing if that fails. IsLabXPublicKeyRegistered uses the same encryption
 * path as a probe.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.MtRpc.LabX
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Runtime.CompilerServices;
    using System.Text;
    using log4net;
    using PRIRONOR.DaVinci.LabXContracts.Midl;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.Cryptography;

    /// <summary>
    /// Notifications to the LabX GUI.
    /// </summary>
    internal partial class LabXGuiNotifier : LabXNotifier<ILabXGuiServiceCallbackProxy>, ILabXGuiNotifier
    {
        /// <summary>
        /// Contains the notification functions.
        /// </summary>
        private SendingNotificationEventHandler _sendingNotification;

        /// <summary>
        /// Manages the public key of the LabX.
        /// </summary>
        private readonly ILabXEncryptionKeyManager _encryptionKeyManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="LabXGuiNotifier"/> class.
        /// </summary>
        /// <param name="encryptionKeyManager">The member to manage the public key.</param>
        public LabXGuiNotifier(ILabXEncryptionKeyManager encryptionKeyManager)
        {
            // The key manager is kept rather than its key, so each Encrypt call reads Exponent and
            // Modulus again. A key that is added or deleted later therefore takes effect on the
            // next send.
            _encryptionKeyManager = encryptionKeyManager;
        }

        /// <summary>
        /// Raised when a notification has been sent to LabX.
        /// </summary>
        /// <remarks>
        /// The event may not be raised if the notification could not be sent.
        /// </remarks>
        public event SendingNotificationEventHandler SendingNotification
        {
            // Synchronized on an instance accessor locks on this object, so concurrent subscribe
            // and unsubscribe calls cannot lose a handler when they combine or remove delegates.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _sendingNotification += value;
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _sendingNotification -= value;
            }
        }

        /// <summary>
        /// Reports whether a public key is available by encrypting a fixed sample string and
        /// throwing the ciphertext away. It is true only when Encrypt succeeds, so a missing
        /// exponent or modulus gives false.
        /// </summary>
        public bool IsLabXPublicKeyRegistered
        {
            [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1108:BlockStatementsMustNotContainEmbeddedComments", Justification = "Comment is still valid.")]
            get
            {
                try
                {
                    byte[] encryptedText;
                    /* returns false when no key registered yet */
                    return Encrypt("Password4Test!", out encryptedText);
                }
                catch (SpectraInvalidOperationException ex)
                {
                    // A failed probe is logged only at debug level, because it just means no
                    // usable key.
                    Log.Debug(ex.Message, ex);
                    return false;
                }
            }
        }

        /// <summary>
        /// Sends a login screen notification.
        /// </summary>
        /// <param name="windowId">The ID of the window the notification belongs to.</param>
        /// <param name="button">The button the LabX user hit.</param>
        /// <param name="userName">The user name entered by the LabX user.</param>
        /// <param name="password">The password entered by the LabX user.</param>
        /// <returns>True, if the notification could be sent; otherwise, false.</returns>
        public bool SendLoginScreenNotification(string windowId, LogOnButton button, string userName, string password)
        {
            // The parameter description lists the window, the button and the user name, but not
            // the password, so the clear-text password is kept out of the log text. The null Func
            // is cast so the call resolves to the overload whose callback returns bool.
            return InvokeWithLog(
                "SendLoginScreenNotification",
                () => string.Format(CultureInfo.InvariantCulture, "WindowId='{0}', Button={1}, UserName='{2}'", windowId, button, userName),
                (Func<bool, string>)null,
                proxy =>
                {
                    try
                    {
                        byte[] encryptedPassword;
                        // If the password cannot be encrypted, the proxy is never called and the
                        // send reports false.
                        if (!Encrypt(password, out encryptedPassword))
                        {
                            return false;
                        }

                        // Only the ciphertext is put into the message. The clear-text password
                        // never leaves this method.
                        LoginScreenNotification msg = new LoginScreenNotification
                        {
                            WindowId = windowId,
                            Button = button,
                            Username = userName,
                            EncryptedPassword = encryptedPassword
                        };

                        proxy.OnLoginScreen(msg);
                        return true;
                    }
                    catch (SpectraException ex)
                    {
                       // A SpectraException from the proxy call is logged at debug level and then
                       // falls through to return false, so callers see it as a failed send, not as
                       // an exception.
                       Log.Debug(ex.Message, ex);
                    }

                    return false;
                });
        }

        /// <summary>
        /// Encrypts the text and returns whether it succeeded.
        /// </summary>
        /// <param name="text">clear text password</param>
        /// <param name="encryptedText">password, encrypted with the RSA Key.</param>
        /// <returns>True is the text could be encrypted.</returns>
        [SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1108:BlockStatementsMustNotContainEmbeddedComments", Justification = "The comments are still valid for the code.")]
        private bool Encrypt(string text, out byte[] encryptedText)
        {
            try
            {
                // Both key parts must be present before an RsaEncrypter is built. With either one
                // null the method returns false and sets encryptedText to null.
                if (this._encryptionKeyManager.Exponent == null
                    || this._encryptionKeyManager.Modulus == null)
                {
                    Log.Warn("Exponent or Modulus not set, returning empty encrypted text!");
                    encryptedText = null;
                    return false;
                }

                var rsaWrapper = new RsaEncrypter(this._encryptionKeyManager.Exponent, this._encryptionKeyManager.Modulus);

                // A null text is treated as an empty string. The text is UTF-8 encoded before
                // encryption, so "abc" becomes 3 bytes and "ü" becomes 2.
                encryptedText = rsaWrapper.Encrypt(Encoding.UTF8.GetBytes(text ?? string.Empty));
                return true;
            }
            catch (SpectraInvalidOperationException ex)
            {
                // Encryption errors are turned into a false result with null output, so callers
                // only have to check the return value.
                Log.Error(ex.Message, ex);
                encryptedText = null;
                return false;
            }
        }

        /// <summary>
        /// Each send method passes its own name, the message (null for callbacks that take no
        /// argument) and a lambda that makes the matching proxy call. The base helper decides when
        /// that lambda runs.
        /// </summary>
        public void SendFlyInNotification(FlyInNotification msg)
        {
            this.InvokeWithLogAndNotification("SendFlyInNotification", msg, proxy => proxy.OnFlyIn(msg));
        }

        public void SendInputNotification(InputNotification msg)
        {
            this.InvokeWithLogAndNotification("SendInputNotification", msg, proxy => proxy.OnInput(msg));
        }

        public void SendHardKeyNotification(HardKeyNotification msg)
        {
            this.InvokeWithLogAndNotification("SendHardKeyNotification", msg, proxy => proxy.OnHardKey(msg));
        }

        public void SendSystemStatusButtonNotification()
        {
            this.InvokeWithLogAndNotification("SendSystemStatusButtonNotification", null, proxy => proxy.OnSystemStatusButton());
        }

        public void SendStartInclinometerWizardButtonNotification()
        {
            this.InvokeWithLogAndNotification("SendStartInclinometerWizardButtonNotification", null, proxy => proxy.OnStartInclinometerWizardButton());
        }

        public void SendUserInactivityNotification()
        {
            this.InvokeWithLogAndNotification("SendUserInactivityNotification", null, proxy => proxy.OnUserInactivity());
        }

        public void SendStandbyStateChangedNotification(bool isStandbyActive)
        {
            // The StandbyStateChangedNotification is built inside the lambda from isStandbyActive,
            // and null is passed as the message argument to the helper.
            this.InvokeWithLogAndNotification("SendStandbyStateChangedNotification", null, proxy => proxy.OnStandbyStateChanged(new StandbyStateChangedNotification
            {
                IsStanbyActive = isStandbyActive
            }));
        }

        public void SendPnPDeviceWizardNotification(PnPDeviceWizardNotification msg)
        {
            this.InvokeWithLogAndNotification("SendPnPDeviceWizardNotification", msg, proxy => proxy.OnPnPDeviceWizard(msg));
        }

        public void SendBalanceInfoScreenExitNotification()
        {
            this.InvokeWithLogAndNotification("SendBalanceInfoScreenExitNotification", null, proxy => proxy.OnBalanceInfoScreenExit());
        }

        public void SendInclinometerWizardNotification(InclinometerWizardNotification msg)
        {
            this.InvokeWithLogAndNotification("SendInclinometerWizardNotification", msg, proxy => proxy.OnInclinometerWizard(msg));
        }

        public void SendSettingsScreenExitNotification()
        {
            this.InvokeWithLogAndNotification("SendSettingsScreenExitNotification", null, proxy => proxy.OnSettingsScreenExit());
        }

        public void SendDefineDosingPositionCompletedNotification(DefineDosingPositionCompletedNotification notification)
        {
            this.InvokeWithLogAndNotification("SendDefineDosingPositionCompletedNotification", notification, proxy => proxy.OnDefineDosingPositionCompleted(notification));
        }
    }
}
