/*
 * Connects to a network share with the given credentials when constructed and cancels that
 * connection when disposed or finalized. The constructor allocates a 16-byte unmanaged block,
 * builds the user name, calls WNet.AddConnection and stores its result code in ErrorCode and a
 * localized text in ErrorMessage. It turns any exception from that call into a NetworkError code
 * with the exception's message. GetErrorMessage maps a code to a translated message key. Dispose
 * frees the block and calls WNet.CancelConnection, and the cleared pointer stops this from running
 * twice.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Communication.FileServer
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Net;
    using System.Runtime.InteropServices;

    using log4net;

    using PRIRONOR.DaVinci.Base.Localization;

    /// <summary>
    /// NetworkConnection class enables connecting to a remote share after specifying a set of user credentials as long as the client and remote computer are both members
    /// of a domain that trusts the domain that the user credentials belong to.
    /// </summary>
    public class NetworkConnection : INetworkConnection, IDisposable
    {
        private static readonly ILog Logger = LogManager.GetLogger(typeof(NetworkConnection));

        /// <summary>
        /// Kept so that disposal cancels the same network name that the constructor connected.
        /// </summary>
        private readonly string _networkName;
        /// <summary>
        /// Unmanaged block handed to AddConnection; a non-zero value also marks that teardown is
        /// still pending, and Dispose sets it back to IntPtr.Zero.
        /// </summary>
        private IntPtr _memory;

        /// <summary>
        /// Localized text for ErrorCode, or the exception's own message when the connect call
        /// threw.
        /// </summary>
        public string ErrorMessage { get; private set; }

        public int ErrorCode { get; private set; }

        /// <summary>
        /// Set only during disposal, from the result of WNet.CancelConnection.
        /// </summary>
        public int DisconnectErrorCode { get; private set; }

        /// <summary>
        /// Connect failures are reported through ErrorCode and ErrorMessage, not thrown, so callers
        /// must check ErrorCode after construction; a null credentials argument still throws,
        /// because the user name is built before the try.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public NetworkConnection(string networkName, NetworkCredential credentials)
        {
            this._networkName = networkName;
            this.ErrorCode = 0;

            // Allocate the needed memory - needed for unmanaged pointer to WNetAddConnection2 - for more details see http://msdn.microsoft.com/en-us/library/windows/desktop/aa385411%28v=vs.85%29.aspx
            this._memory = Marshal.AllocHGlobal(16);
            for (int i = 0; i < 16 - 1; i++)
            {
                Marshal.WriteByte(this._memory, i, (byte)0x00);
            }

            // Create the right string format used for UserName with domain credentials if the are domain credentials
            string userName = string.IsNullOrEmpty(credentials.Domain) ? credentials.UserName : string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", credentials.Domain, credentials.UserName);

            try
            {
                // The user name passed here is "CORP\alice" for Domain "CORP" and UserName
                // "alice", or just "alice" when Domain is null or empty.
                this.ErrorCode = WNet.AddConnection(this._memory, networkName, userName, credentials.Password);
                this.ErrorMessage = GetErrorMessage(this.ErrorCode);

                // A failed connect is only logged; the object still owns the unmanaged block and
                // must still be disposed.
                if (this.ErrorCode != 0)
                {
                    Logger.ErrorFormat("Could not create network connection. Received error code {0}", this.ErrorCode);
                }
            }
            catch (Exception ex)
            {
                // if there is something wrong, just return the exception message as error message and send a more specific error code.
                this.ErrorCode = (int)WNetError.NetworkError;
                // ErrorCode becomes NetworkError, but the raw exception text is kept instead of
                // the translated NetShareNetworkError message.
                this.ErrorMessage = ex.Message;
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Cannot not be simplified")]
        public static string GetErrorMessage(int errorCode)
        {
            WNetError wNetError = (WNetError)errorCode;

            switch (wNetError)
            {
                case WNetError.AccessDenied:
                    return LocalizationHelper.Translate("{NetShareAccessDenied}");
                case WNetError.AlreadyAssigned:
                    return LocalizationHelper.Translate("{NetShareAlreadyAssigned}");
                case WNetError.BadDevType:
                    return LocalizationHelper.Translate("{NetShareBadDeviceType}");
                case WNetError.BadDevice:
                    return LocalizationHelper.Translate("{NetShareBadDevice}");
                case WNetError.BadNetName:
                    return LocalizationHelper.Translate("{NetShareBadNetName}");
                case WNetError.BadProfile:
                    return LocalizationHelper.Translate("{NetShareBadProfile}");
                case WNetError.BadProvider:
                    return LocalizationHelper.Translate("{NetShareBadProvider}");
                case WNetError.Busy:
                    return LocalizationHelper.Translate("{NetShareBusy}");
                case WNetError.CannotOpenProfile:
                    return LocalizationHelper.Translate("{NetShareCannotOpenProfile}");
                case WNetError.DeviceAlreadyRemembered:
                    return LocalizationHelper.Translate("{NetShareDeviceAlreadyRemembered}");
                case WNetError.NetworkError:
                case WNetError.UnexpectedNetworkError:
                    return LocalizationHelper.Translate("{NetShareNetworkError}");
                case WNetError.InvalidParameter:
                    return LocalizationHelper.Translate("{NetShareInvalidParameters}");
                case WNetError.InvalidPassword:
                    return LocalizationHelper.Translate("{NetShareInvalidCredentials}");
                case WNetError.NetworkPathNotFound:
                    return LocalizationHelper.Translate("{NetShareNetworkPathNotFound}");
                // The no-error case returns an empty string rather than a translated text.
                case WNetError.NoError:
                    return string.Empty;
                case WNetError.NoNetOrBadPath:
                    return LocalizationHelper.Translate("{NetShareNoNetOrBadPath}");
                case WNetError.NoNetwork:
                    return LocalizationHelper.Translate("{NetShareNoNetwork}");
                case WNetError.NetworkResourceOrDeviceNoLongerAvailable:
                    return LocalizationHelper.Translate("{NetShareDeviceNoLongerAvailable}");
                case WNetError.ServerCannotPerformRequested:
                    return LocalizationHelper.Translate("{NetShareServerCannotRespond}");
                case WNetError.InvalidDrive:
                    return LocalizationHelper.Translate("{NetShareInvalidDrive}");
                case WNetError.MoreData:
                    return LocalizationHelper.Translate("{NetShareMoreData}");
                case WNetError.NoMoreItems:
                    return LocalizationHelper.Translate("{NetShareNoMoreItems}");
                case WNetError.Cancelled:
                    return LocalizationHelper.Translate("{NetShareCancelled}");
                case WNetError.WrongPassword:
                    return LocalizationHelper.Translate("{NetShareInvalidCredentials}");
                case WNetError.UserLockedOut:
                    return LocalizationHelper.Translate("{NetShareLockedCredentials}");
                default:
                    return LocalizationHelper.Translate("{NetShareNetworkError}");
            }
        }

        /// <summary>
        /// Runs the same cleanup when Dispose was never called.
        /// </summary>
        ~NetworkConnection()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Cleanup has already run, so the finalizer is not needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // A zero pointer means cleanup already ran, so a second Dispose call or the finalizer
            // after Dispose does nothing.
            if (this._memory == IntPtr.Zero)
            {
                return;
            }

            Marshal.FreeHGlobal(this._memory);
            // The pointer is cleared before the cancel call, so the block is never freed twice,
            // even if the cancel call throws.
            this._memory = IntPtr.Zero;
            this.DisconnectErrorCode = WNet.CancelConnection(this._networkName, 0, true);

            // A disconnect failure is only logged and kept in DisconnectErrorCode; it is not
            // thrown.
            if (this.DisconnectErrorCode != 0)
            {
                Logger.ErrorFormat("Error during network disconnection. Received error code {0}", this.DisconnectErrorCode);
            }
        }
    }
}
