namespace PRIRONOR.Spectra.OperatingSystemInterface
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text;
    using PRIRONOR.Spectra.BaseFramework.Exceptions;
    using PRIRONOR.Spectra.DdkWrapper;
    using OpenNETCF.Net.NetworkInformation;

    /// <summary>
    ///     Service for network adapters, the host name and network share usage.
    /// </summary>
    internal class NetworkService : INetworkService
    {
        /// <summary>
        /// Size of the zeroed block passed as the window handle to WNetAddConnection3.
        /// </summary>
        private const int WindowHandleByteCount = 16;

        private readonly IList<INetworkAdapter> _networkAdapters = new List<INetworkAdapter>();

        private readonly IntPtr _nullWindowHandle;

        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="NetworkService"/> class.
        /// </summary>
        internal NetworkService()
        {
            this._nullWindowHandle = Marshal.AllocHGlobal(WindowHandleByteCount);

            // AllocHGlobal does not clear memory, so the block is zero-filled by hand.
            for (int i = 0; i < WindowHandleByteCount; i++)
            {
                Marshal.WriteByte(this._nullWindowHandle, i, 0x00);
            }
        }

        /// <summary>
        ///     Gets the associated network adapters on the computer.
        /// </summary>
        /// <value>The currently available network adapters.</value>
        public IList<INetworkAdapter> NetworkAdapters
        {
            // Syncs the cache with the live interfaces by Id. Cached {A,B} with live {B,C}
            // disposes A, adds C and returns {B,C}. B is kept, so its listener and unsaved edits
            // survive.
            get
            {
                var availableAdaptersList = NetworkInterface.GetAllNetworkInterfaces();
                
                IEnumerable<INetworkAdapter> disconnectedAdapters =
                   this._networkAdapters.Where(adapter => !availableAdaptersList.Any(i => i.Id.Equals(adapter.Id)));

                // ToList snapshots the lazy query so removing items does not alter the collection
                // being enumerated.
                foreach (INetworkAdapter disconnectedAdapter in disconnectedAdapters.ToList())
                {
                    disconnectedAdapter.Dispose();
                    this._networkAdapters.Remove(disconnectedAdapter);
                }

                foreach (var availableAdapter in availableAdaptersList)
                {
                    string id = availableAdapter.Id;
                    if (!this._networkAdapters.Any(i => i.Id.Equals(id)))
                    {
                        this._networkAdapters.Add(new NetworkAdapter(availableAdapter));
                    }
                }

                // The internal list itself is returned, not a copy.
                return this._networkAdapters;
            }
        }

        /// <summary>
        ///     Adding a remote network drive
        /// </summary>
        /// <param name="networkSharePath">The path of the remote share which will be connected</param>
        /// <param name="userName">The name of the remote user</param>
        /// <param name="password">The password of the remote user</param>
        public void ConnectNetworkShare(string networkSharePath, string userName, string password)
        {
            // LocalName is null, so no local drive name is mapped; only the remote path is
            // connected.
            var netResource = new OperatingSystemNativeMethods.NetResource
                                  {
                                      Scope = 0,
                                      DisplayType = OperatingSystemNativeMethods.DisplayType.RESOURCEDISPLAYTYPE_GENERIC,
                                      ResourceType = OperatingSystemNativeMethods.ResourceType.RESOURCETYPE_DISK,
                                      Usage = OperatingSystemNativeMethods.ResourceUsage.RESOURCEUSAGE_NONE,
                                      Provider = null,
                                      Comment = null,
                                      LocalName = null,
                                      RemoteName = networkSharePath
                                  };

            uint result = OperatingSystemNativeMethods.WNetAddConnection3(this._nullWindowHandle, ref netResource, password, userName, 0u);

            if (result != (uint)OperatingSystemNativeMethods.SystemReturnCode.NO_ERROR)
            {
                throw NetworkServiceErrorHandler.MapToException(result, networkSharePath, userName);
            }
        }
        
        /// <summary>
        /// Disconnects the network share.
        /// </summary>
        /// <param name="networkSharePath">The network share path.</param>
        public void DisconnectNetworkShare(string networkSharePath)
        {
            // The final argument forces the disconnect even if files on the share are open.
            uint result = OperatingSystemNativeMethods.WNetCancelConnection2(networkSharePath, 0u, true);

            if (result != (uint)OperatingSystemNativeMethods.SystemReturnCode.NO_ERROR)
            {
                throw new SpectraOperationFailedException(string.Format(CultureInfo.InvariantCulture, "Canceling the network connection failed with error code {0}", result));
            }
        }

        /// <summary>
        /// Sets the host name.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        public void SetHostName(string hostName)
        {
            // A terminating NUL is appended and counted in the length, so "dev" is sent as 4
            // bytes. ASCII turns non-ASCII characters into '?'.
            byte[] convertedHostName = Encoding.ASCII.GetBytes(string.Format(CultureInfo.CurrentCulture, "{0}{1}", hostName, '\0'));
            int returnCode = NativeMethods.sethostname(convertedHostName, convertedHostName.Length);

            // A failure is only logged; callers are not told.
            if (returnCode != 0)
            {
                OssLogManager.WriteLog(string.Format(CultureInfo.CurrentCulture, "SetHostName failed, ErrorCode: {0}", returnCode));
            }
        }

        /// <summary>
        ///     Destroy the object in a thread safe way.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="NetworkService" /> class.
        /// </summary>
        ~NetworkService()
        {
            this.Dispose(false);
        }

        /// <summary>
        ///     Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing">
        ///     disposing
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            if (this._disposed)
            {
                return;
            }

            if (disposing)
            {
                if (this._networkAdapters != null)
                {
                    foreach (var networkAdapter in this._networkAdapters.Where(adapter => adapter != null))
                    {
                        networkAdapter.Dispose();
                    }

                    this._networkAdapters.Clear();
                }

                this._disposed = true;
            }

            // The handle block is freed on both the Dispose and finalizer paths. The finalizer
            // only runs when Dispose was never called.
            Marshal.FreeHGlobal(this._nullWindowHandle);
        }
    }
}
