using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using log4net;
using Microsoft.Win32;

namespace PRIRONOR.Spectra.OperatingSystemInterface
{
	/// <summary>
	/// Wrapping the native WLAN API.
	/// </summary>
	[SuppressMessage("Microsoft.Naming", "CA1704", Justification = "Used names from MSDN documentation to avoid confusion.")]
	[SuppressMessage("Microsoft.Naming", "CA1709", Justification = "Used names from MSDN documentation to avoid confusion.")]
	internal class WlanAPI : IDisposable
	{
		//// Directory containing all profiles of interfaces
		private const string ProfileDir = @"\windows\Wlan\CommonAppData\Microsoft\Wlansvc\Profiles\Interfaces";

		//// Token file. Indicates that profiles where restored and registry was cleaned
		private const string TokenFile = @"\windows\WlanProfilesRestored";

		//// Directory where profiles from device are saved to before a warm boot
		private const string PersistentDir = @"\FlashDisk\Windows\Wlan";

		//// Variable to detect redundant calls of dispose
		private bool _disposed;

		//// Handle to native wlan api
		private IntPtr _handle;

		/// <summary>
		/// Initializes a new instance of the <see cref="WlanAPI"/> class.
		/// </summary>
		/// <param name="callback">Method to be called on wlan events.</param>
		public WlanAPI(NativeWifiTypes.WLAN_NOTIFICATION_CALLBACK callback)
		{
			// The handle must exist before the restore, because loading profiles enumerates
			// interfaces and calls WlanSetProfile through it. If opening fails, the handle stays
			// zero and every later native call receives zero.
			this._handle = AquireHandle();
			this.RestorePersistentProfiles();
			// The callback is registered only after the restore, so it does not receive events
			// raised while profiles are being reloaded. The native side holds only a function
			// pointer, so the caller must keep the delegate referenced for as long as the
			// registration lasts.
			this.RegisterCallback(callback);
		}

		/// <summary>
		/// Disposes all resources acquired by this object.
		/// </summary>
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Disposes all resources acquired by this object.
		/// </summary>
		/// <param name="disposing">Indicates whether this is called on collection or on explicit dispose.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Only an explicit Dispose releases anything. A second call does nothing because the
			// flag is set at the end.
			if (disposing && !this._disposed)
			{
				// Unregistering needs the open handle, so it must come before FreeHandle.
				this.UnregisterCallback();
				FreeHandle(ref this._handle);
				// FreeHandle returns early without zeroing when the library cannot be loaded, so
				// the handle is cleared here as well.
				this._handle = IntPtr.Zero;

				this._disposed = true;
			}
		}

		/// <summary>
		/// Checks if WLAN is available, i.e. the according library is available on the target platform.
		/// </summary>
		/// <returns>Indicates whether WLAN is available.</returns>
		private static bool CheckWifiAvailable()
		{
			// Try to load library
			int libAdress = NativeMethods.LoadLibrary("Wlanapi.dll");

			//// Test if library was loaded
			if (libAdress == 0)
			{
				// Zero means the library could not be loaded. Every public member checks this
				// first and falls back to an empty or default result.
				return false;
			}

			return true;
		}

		/// <summary>
		/// Provides a collection of available networks on the wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>A collection of available networks on the wlan interface.</returns>
		public Collection<NativeWifiTypes.WLAN_AVAILABLE_NETWORK> GetNetworks(Guid interfaceId)
		{
			var result = new Collection<NativeWifiTypes.WLAN_AVAILABLE_NETWORK>();

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			// The flags add manually connected hidden-network profiles and ad hoc profiles to the
			// visible networks.
			int returnValue = NativeWifiMethods.WlanGetAvailableNetworkList(this._handle, ref interfaceId, NativeWifiTypes.WLAN_AVAILABLE_NETWORK_FLAGS.WLAN_AVAILABLE_NETWORK_INCLUDE_ALL_MANUAL_HIDDEN_PROFILES | NativeWifiTypes.WLAN_AVAILABLE_NETWORK_FLAGS.WLAN_AVAILABLE_NETWORK_INCLUDE_ALL_ADHOC_PROFILES, IntPtr.Zero, out handle);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				NativeWifiTypes.WLAN_AVAILABLE_NETWORK_LIST list = new NativeWifiTypes.WLAN_AVAILABLE_NETWORK_LIST(handle);

				for (int i = 0; i < list.NumberOfItems; i++)
				{
					NativeWifiTypes.WLAN_AVAILABLE_NETWORK network = list.WlanAvailableNetwork[i];
					result.Add(network);
				}

				// The items are read out of the native buffer before it is freed. After this call,
				// nothing may be read through handle.
				NativeWifiMethods.WlanFreeMemory(handle);
			}

			// A failed query and an empty network list both give an empty collection.
			return result;
		}

		/// <summary>
		/// Provides a collection of BSS (Basic Service Set) networks on the wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="networkId">ID of the network which the BSS list is queried for.</param>
		/// <param name="bssType">The basic service set (BSS) type of the network.</param>
		/// <param name="security">Indicates whether privacy bit must be set in beacon and probe response.</param>
		/// <returns>A collection of available networks on the wlan interface.</returns>
		public Collection<NativeWifiTypes.WLAN_BSS_ENTRY> GetNetworkBssList(Guid interfaceId, IntPtr networkId, NativeWifiTypes.DOT11_BSS_TYPE bssType, bool security)
		{
			var result = new Collection<NativeWifiTypes.WLAN_BSS_ENTRY>();

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			// A zero networkId requests entries without filtering by SSID.
			int returnValue = NativeWifiMethods.WlanGetNetworkBssList(this._handle, ref interfaceId, networkId, bssType, security, IntPtr.Zero, out handle);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				NativeWifiTypes.WLAN_BSS_LIST list = new NativeWifiTypes.WLAN_BSS_LIST(handle);

				for (int i = 0; i < list.NumberOfItems; i++)
				{
					NativeWifiTypes.WLAN_BSS_ENTRY network = list.WlanBssEntries[i];
					result.Add(network);
				}

				NativeWifiMethods.WlanFreeMemory(handle);
			}

			return result;
		}

		/// <summary>
		/// Collection of available <see cref="Guid"/> of the wlan interfaces on the device.
		/// </summary>
		public Collection<Guid> Interfaces
		{
			get
			{
				var result = new Collection<Guid>();

				if (!CheckWifiAvailable())
				{
					return result;
				}

				IntPtr handle = IntPtr.Zero;
				int returnValue = NativeWifiMethods.WlanEnumInterfaces(this._handle, IntPtr.Zero, out handle);

				if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
				{
					NativeWifiTypes.WLAN_INTERFACE_INFO_LIST list = new NativeWifiTypes.WLAN_INTERFACE_INFO_LIST(handle);

					for (int i = 0; i < list.NumberOfItems; i++)
					{
						result.Add(list.InterfaceInfo[i].InterfaceGuid);
					}

					NativeWifiMethods.WlanFreeMemory(handle);
				}

				return result;
			}
		}

		/// <summary>
		/// Registers a callback to handle wlan notifications.
		/// </summary>
		/// <param name="callback">The method to be called.</param>
		/// <returns>Indicates whether the callback was registered successfully.</returns>
		private bool RegisterCallback(NativeWifiTypes.WLAN_NOTIFICATION_CALLBACK callback)
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			NativeWifiTypes.WLAN_NOTIFICATION_SOURCE result;
			// Duplicate notifications are not suppressed, so the callback may see the same event
			// more than once.
			int returnValue = NativeWifiMethods.WlanRegisterNotification(this._handle, NativeWifiTypes.WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_ALL, false, callback, IntPtr.Zero, IntPtr.Zero, out result);

			return returnValue == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Unregisters any previously registered callback.
		/// </summary>
		/// <returns>Indicates whether callback was unregistered successfully.</returns>
		private bool UnregisterCallback()
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			NativeWifiTypes.WLAN_NOTIFICATION_SOURCE result;
			NativeWifiTypes.WLAN_NOTIFICATION_CALLBACK callback = null;
			// Registering with source NONE removes every notification registered on this handle.
			int returnValue = NativeWifiMethods.WlanRegisterNotification(this._handle, NativeWifiTypes.WLAN_NOTIFICATION_SOURCE.WLAN_NOTIFICATION_SOURCE_NONE, false, callback, IntPtr.Zero, IntPtr.Zero, out result);

			return returnValue == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Provides information about the current wlan connection of the wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>Structure containing information about the current wlan connection.</returns>
		public NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES GetInterfaceCurrentConnection(Guid interfaceId)
		{
			NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES result = new NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES();

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			UInt32 size;
			// When there is no current connection the query fails, and all fields of the default
			// structure stay zero.
			int returnValue = NativeWifiMethods.WlanQueryInterface(this._handle, ref interfaceId, NativeWifiTypes.WLAN_INTF_OPCODE.wlan_intf_opcode_autoconf_current_connection, IntPtr.Zero, out size, out handle, IntPtr.Zero);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				result = (NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES)Marshal.PtrToStructure(handle, typeof(NativeWifiTypes.WLAN_CONNECTION_ATTRIBUTES));
				NativeWifiMethods.WlanFreeMemory(handle);
			}

			return result;
		}

		/// <summary>
		/// Provides information about the current wlan state of the wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>value describing the current state of the wlan interface.</returns>
		public NativeWifiTypes.WLAN_INTERFACE_STATE GetInterfaceState(Guid interfaceId)
		{
			// When the library is missing or the query fails, the result is not_ready, not an
			// error.
			NativeWifiTypes.WLAN_INTERFACE_STATE result = NativeWifiTypes.WLAN_INTERFACE_STATE.wlan_interface_state_not_ready;

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			UInt32 size;
			int returnValue = NativeWifiMethods.WlanQueryInterface(this._handle, ref interfaceId, NativeWifiTypes.WLAN_INTF_OPCODE.wlan_intf_opcode_autoconf_interface_state, IntPtr.Zero, out size, out handle, IntPtr.Zero);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				// The interface state comes back as a single 32-bit value and is cast directly to
				// the enum.
				int nativeResult = Marshal.ReadInt32(handle);

				result = (NativeWifiTypes.WLAN_INTERFACE_STATE)nativeResult;

				NativeWifiMethods.WlanFreeMemory(handle);
			}

			return result;
		}

		/// <summary>
		/// Provides information about the current radio state of the wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>Value describing the current radio state of the wlan interface.</returns>
		public NativeWifiTypes.DOT11_RADIO_STATE GetRadioState(Guid interfaceId)
		{
			var result = NativeWifiTypes.DOT11_RADIO_STATE.dot11_radio_state_unknown;

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			UInt32 size;
			int returnValue = NativeWifiMethods.WlanQueryInterface(this._handle, ref interfaceId, NativeWifiTypes.WLAN_INTF_OPCODE.wlan_intf_opcode_autoconf_radio_state, IntPtr.Zero, out size, out handle, IntPtr.Zero);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				var state = new NativeWifiTypes.WLAN_RADIO_STATE(handle);
				// Only the hardware radio state of the first PHY is reported. The software state
				// and any further PHYs are ignored.
				result = state.PhyRadioState[0].Dot11HardwareRadioState;

				NativeWifiMethods.WlanFreeMemory(handle);
			}

			return result;
		}

		/// <summary>
		/// Tries to set radio state of wlan interface.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="state">Radio state to be set.</param>
		/// <returns>Indicates whether setting the radio state succeeded.</returns>
		public bool SetRadioState(Guid interfaceId, NativeWifiTypes.DOT11_RADIO_STATE state)
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			// 12 bytes is three 32-bit fields: PhyIndex, the software state and the hardware
			// state.
			uint size = 12;

			IntPtr dataPtr = Marshal.AllocHGlobal((int)size);

			// Only PHY 0 is addressed, and the same value is written as both software and hardware
			// state.
			Marshal.StructureToPtr(new NativeWifiTypes.WLAN_PHY_RADIO_STATE { Dot11HardwareRadioState = state, Dot11SoftwareRadioState = state, PhyIndex = 0 }, dataPtr, false);

			int success = NativeWifiMethods.WlanSetInterface(this._handle, ref interfaceId, NativeWifiTypes.WLAN_INTF_OPCODE.wlan_intf_opcode_autoconf_radio_state, size, dataPtr, IntPtr.Zero);

			Marshal.FreeHGlobal(dataPtr);

			return success == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Collects all known profiles of wlan interface that is described by the <paramref name="interfaceId"/> parameter.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>Collection of known wlan profiles.</returns>
		public Collection<NativeWifiTypes.WLAN_PROFILE_INFO> GetProfiles(Guid interfaceId)
		{
			var result = new Collection<NativeWifiTypes.WLAN_PROFILE_INFO>();

			if (!CheckWifiAvailable())
			{
				return result;
			}

			IntPtr handle = IntPtr.Zero;
			int returnValue = NativeWifiMethods.WlanGetProfileList(this._handle, ref interfaceId, IntPtr.Zero, out handle);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				NativeWifiTypes.WLAN_PROFILE_INFO_LIST list = new NativeWifiTypes.WLAN_PROFILE_INFO_LIST(handle);

				for (int i = 0; i < list.NumberOfItems; i++)
				{
					NativeWifiTypes.WLAN_PROFILE_INFO profile = list.ProfileInfo[i];
					result.Add(profile);
				}

				NativeWifiMethods.WlanFreeMemory(handle);
			}

			return result;
		}

		/// <summary>
		/// Retrieves profile as raw xml.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="profileName">Name of the profile.</param>
		/// <returns>Raw profile information as xml.</returns>
		[SuppressMessage("Microsoft.Usage", "CA1806", Justification = "Return code is ignored by purpose.")]
		public string GetProfile(Guid interfaceId, string profileName)
		{
			string result = string.Empty;

			if (!CheckWifiAvailable())
			{
				return result;
			}

			// The return code is not checked, so callers must treat an empty or null result as
			// failure.
			NativeWifiMethods.WlanGetProfile(this._handle, ref interfaceId, profileName, IntPtr.Zero, out result, IntPtr.Zero, IntPtr.Zero);

			return result;
		}

		/// <summary>
		/// Deletes all known profiles of a wlan interface.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806", Justification = "Return code is ignored by purpose.")]
		public void DeleteAllProfiles(Guid interfaceId)
		{
			if (!CheckWifiAvailable())
			{
				return;
			}

			IntPtr handle = IntPtr.Zero;
			int returnValue = NativeWifiMethods.WlanGetProfileList(this._handle, ref interfaceId, IntPtr.Zero, out handle);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				NativeWifiTypes.WLAN_PROFILE_INFO_LIST list = new NativeWifiTypes.WLAN_PROFILE_INFO_LIST(handle);

				for (int i = 0; i < list.NumberOfItems; i++)
				{
					NativeWifiTypes.WLAN_PROFILE_INFO profile = list.ProfileInfo[i];
					// The profile list is a snapshot held in the native buffer, so deleting while
					// iterating is possible. A failed deletion is ignored, and the loop continues.
					NativeWifiMethods.WlanDeleteProfile(this._handle, ref interfaceId, profile.ProfileName, IntPtr.Zero);
				}

				NativeWifiMethods.WlanFreeMemory(handle);

				// save to persistent memory
				SavePersistentProfiles();
			}
		}

		/// <summary>
		/// Deletes a certain profile.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="name">Profile wlan name.</param>
		/// <returns>Indicates whether deletion of profile succeeded.</returns>
		public bool DeleteProfile(Guid interfaceId, string name)
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			int returnValue = NativeWifiMethods.WlanDeleteProfile(this._handle, ref interfaceId, name, IntPtr.Zero);

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				// save to persistent memory
				SavePersistentProfiles();
			}

			return returnValue == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Creates a profile according to given xml document.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="profileXml">A string containing the profile definition.</param>
		/// <returns>The reason if creation of profile failed.</returns>
		public ErrorReason CreateProfile(Guid interfaceId, string profileXml)
		{
			if (!CheckWifiAvailable())
			{
				return ErrorReason.NotSupported;
			}

			ErrorReason result;
			NativeWifiTypes.WLAN_REASON_CODE reasonCode;
			// Overwrite is true, so a profile with the same name is replaced, not rejected.
			int returnValue = NativeWifiMethods.WlanSetProfile(this._handle, ref interfaceId, IntPtr.Zero, profileXml, IntPtr.Zero, true, IntPtr.Zero, out reasonCode);

			// The reason code is only meaningful for ERROR_BAD_PROFILE. Every other failure goes
			// through the int overload and therefore becomes OtherError.
			if (returnValue == NativeWifiTypes.ERROR_BAD_PROFILE)
			{
				result = ConvertToErrorReason(reasonCode);
			}
			else
			{
				result = ConvertToErrorReason(returnValue);
			}

			if (returnValue == NativeWifiTypes.ERROR_SUCCESS)
			{
				// save to persistent memory
				SavePersistentProfiles();
			}

			return result;
		}

		/// <summary>
		/// Connects with an already created profile.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <param name="profileName">Name of the profile.</param>
		/// <returns>The reason if connection attempt failed.</returns>
		public ErrorReason ConnectWithProfile(Guid interfaceId, string profileName)
		{
			if (!CheckWifiAvailable())
			{
				return ErrorReason.NotSupported;
			}

			ErrorReason result;

			NativeWifiTypes.WLAN_CONNECTION_PARAMETERS parameters = new NativeWifiTypes.WLAN_CONNECTION_PARAMETERS();
			// In profile mode the SSID and BSSID list stay zero, so the profile's own settings
			// select the network.
			parameters.WlanConnectionMode = NativeWifiTypes.WLAN_CONNECTION_MODE.wlan_connection_mode_profile;
			parameters.Profile = profileName;
			parameters.Dot11Ssid = IntPtr.Zero;
			parameters.DesiredBssidList = IntPtr.Zero;
			parameters.Dot11BssType = NativeWifiTypes.DOT11_BSS_TYPE.dot11_BSS_type_infrastructure;
			parameters.Flags = 0;

			IntPtr conListPtr = Marshal.AllocHGlobal(Marshal.SizeOf(parameters));

			Marshal.StructureToPtr(parameters, conListPtr, false);

			// WlanConnect returns once the request is accepted. Whether the connection succeeds
			// arrives later through the notification callback.
			int returnValue = NativeWifiMethods.WlanConnect(this._handle, ref interfaceId, conListPtr, IntPtr.Zero);

			result = ConvertToErrorReason(returnValue);

			Marshal.FreeHGlobal(conListPtr);

			return result;
		}

		/// <summary>
		/// Disconnects a connection of a wlan interface.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>Indicates whether disconnection was successful.</returns>
		public bool Disconnect(Guid interfaceId)
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			int returnValue = NativeWifiMethods.WlanDisconnect(this._handle, ref interfaceId, IntPtr.Zero);

			return returnValue == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Scans the wlan interface for networks.
		/// </summary>
		/// <param name="interfaceId">The id of the wlan interface.</param>
		/// <returns>Indicates whether scan was successful.</returns>
		public bool Scan(Guid interfaceId)
		{
			if (!CheckWifiAvailable())
			{
				return false;
			}

			// The scan runs asynchronously. Results appear in GetNetworks only after the scan has
			// completed.
			int returnValue = NativeWifiMethods.WlanScan(this._handle, ref interfaceId, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);

			return returnValue == NativeWifiTypes.ERROR_SUCCESS;
		}

		/// <summary>
		/// Converts wlan reason codes to concrete action to take.
		/// </summary>
		/// <param name="reasonCode">Reason code as provided by wlan functions.</param>
		/// <returns>Reason code converted to explicit enumeration.</returns>
		[SuppressMessage("Microsoft.Maintainability", "CA1502", Justification = "Code is readable as is.")]
		public static ErrorReason ConvertToErrorReason(NativeWifiTypes.WLAN_REASON_CODE reasonCode)
		{
			NativeWifiTypes.WLAN_REASON_CODE error = reasonCode;

			switch (error)
			{
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SUCCESS:
					{
						return ErrorReason.NoError;
					}

				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PROFILE_NOT_COMPATIBLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_BSS_TYPE_NOT_ALLOWED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_BSS_TYPE_UNMATCH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_PHY_TYPE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_PROFILE_NAME:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_KEY_MISMATCH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_PROFILE_SCHEMA:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_PROFILE_TYPE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_BSS_TYPE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_NON_BROADCAST_SET_FOR_ADHOC:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PHY_TYPE_UNMATCH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PROFILE_CHANGED_OR_DELETED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PROFILE_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PROFILE_SSID_INVALID:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SECURITY_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SSID_LIST_TOO_LONG:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_TOO_MANY_SSID:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_UNSUPPORTED_SECURITY_SET:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_UNSUPPORTED_SECURITY_SET_BY_OS:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_AUTO_SWITCH_SET_FOR_MANUAL_CONNECTION:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSM_SECURITY_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_CONFLICT_SECURITY:
					{
						return ErrorReason.ProfileError;
					}

				////Timeouts
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_AUTH_START_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_AUTH_SUCCESS_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_KEY_SUCCESS_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_ASSOCIATION_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_DISCONNECT_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SECURITY_TIMEOUT:
					{
						return ErrorReason.ConnectionTimeout;
					}

				// Wrong key or PSK length is reported as an invalid passphrase. Invalid passphrase
				// characters fall under ProfileError further down.
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_KEY_LENGTH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_PSK_LENGTH:
					{
						return ErrorReason.InvalidPassphrase;
					}

				////Connection failed
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_NETWORK:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_NIC:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_DISCOVERY:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_MIXED_CELL:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_TRANSITION_NETWORK:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_AUTH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_CIPHER:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_SAFE_MODE_NIC:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CAPABILITY_PROFILE_SAFE_MODE_NW:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_UI_REQUEST_FAILURE:
				// The key-start timeout is grouped with connection failures here, not with the
				// timeouts above.
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_KEY_START_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_M3_MISSING_KEY_DATA:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_M3_MISSING_IE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_M3_MISSING_GRP_KEY:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PR_IE_MATCHING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_SEC_IE_MATCHING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_NO_PAIRWISE_KEY:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_G1_MISSING_KEY_DATA:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_G1_MISSING_GRP_KEY:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PEER_INDICATED_INSECURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_NO_AUTHENTICATOR:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_NIC_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_CANCELLED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_KEY_FORMAT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_DOWNGRADE_DETECTED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PSK_MISMATCH_SUSPECTED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_FORCED_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_SECURITY_UI_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_ASSOCIATION_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_DATARATE_UNMATCH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_NETWORK_NOT_COMPATIBLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_NETWORK_NOT_AVAILABLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_NO_AUTO_CONNECTION:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_NOT_VISIBLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_PRE_SECURITY_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_START_SECURITY_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SECURITY_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_ROAMING_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_ROAMING_SECURITY_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IN_FAILED_LIST:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IN_BLOCKED_LIST:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_TOO_MANY_SECURITY_ATTEMPTS:
					{
						return ErrorReason.ConnectionFailed;
					}

				////Hw / Driver
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_CONNECT_CALL_FAIL:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_DRIVER_DISCONNECTED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_DRIVER_OPERATION_FAILURE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_NOT_AVAILABLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_NOT_RESPONDING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_SCAN_CALL_FAIL:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_SECURITY_NOT_SUPPORTED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_OUI_MISMATCH:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_OUI_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_SETTINGS_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_SECURITY_ONEX_MISSING:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_IHV_CONNECTIVITY_NOT_SUPPORTED:
					{
						return ErrorReason.DriverError;
					}

				////User interaction
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_USER_CANCELLED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_USER_DENIED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_UI_REQUEST_TIMEOUT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_USER_NOT_RESPOND:
					{
						// User interaction problems and internal errors both become OtherError, so
						// callers cannot tell them apart.
						return ErrorReason.OtherError;
					}

				////Windows errors
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_UNKNOWN:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_GP_DENIED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INTERNAL_FAILURE:
					{
						return ErrorReason.OtherError;
					}

				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_KEY_INDEX:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_PSK_PRESENT:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_NO_AUTH_CIPHER_SPECIFIED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_TOO_MANY_AUTH_CIPHER_SPECIFIED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_DUPLICATE_AUTH_CIPHER:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_RAWDATA_INVALID:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_AUTH_CIPHER:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_ONEX_ENABLED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_MODE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_SIZE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PMKCACHE_TTL:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PREAUTH_MODE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_PREAUTH_THROTTLE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_PREAUTH_ONLY_ENABLED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_PASSPHRASE_CHAR:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_KEYMATERIAL_CHAR:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_WRONG_KEYTYPE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_AUTH_TIMERS_INVALID:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_INVALID_GKEY_INTV:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_KEY_UNMAPPED_CHAR:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_SAFE_MODE:
					{
						return ErrorReason.ProfileError;
					}

				////Connection not supported
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_MSMSEC_PROFILE_ONEX_DISABLED:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_INVALID_ADHOC_CONNECTION_MODE:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_AUTO_SWITCH_SET_FOR_ADHOC:
				case NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_ADHOC_SECURITY_FAILURE:
					{
						return ErrorReason.NotSupported;
					}

				//// Not handled errors
				default:
					{
						// Any code not listed, including codes added later to the enum, becomes
						// OtherError.
						return ErrorReason.OtherError;
					}
			}
		}

		/// <summary>
		/// Converts general error codes to concrete actions to take.
		/// </summary>
		/// <param name="err">Error code as provided by function exit codes.</param>
		/// <returns>Error code converted to explicit enumeration.</returns>
		internal static ErrorReason ConvertToErrorReason(int err)
		{
			// Only success is distinguished here. Any other code, including ERROR_BAD_PROFILE,
			// becomes OtherError.
			int error = err;
			switch (error)
			{
				case NativeWifiTypes.ERROR_SUCCESS:
					{
						return ErrorReason.NoError;
					}

				default:
					{
						return ErrorReason.OtherError;
					}
			}
		}

		/// <summary>
		/// Aquires wlan api handle.
		/// </summary>
		/// <returns>wlan api handle.</returns>
		private static IntPtr AquireHandle()
		{
			if (!CheckWifiAvailable())
			{
				return IntPtr.Zero;
			}

			IntPtr handle = IntPtr.Zero;
			IntPtr reserved = IntPtr.Zero;
			// Only client version 1 is requested. The negotiated version is not checked.
			uint maxStillSupportedClientVersion = 1;
			uint negotiatedClientVersion;

			int returnValue = NativeWifiMethods.WlanOpenHandle(maxStillSupportedClientVersion, reserved, out negotiatedClientVersion, out handle);

			if (returnValue != NativeWifiTypes.ERROR_SUCCESS)
			{
				return IntPtr.Zero;
			}

			return handle;
		}

		/// <summary>
		/// Frees wlan api handle.
		/// </summary>
		/// <param name="handle">Handle to free.</param>
		[SuppressMessage("Microsoft.Usage", "CA1806", Justification = "Return code is ignored by purpose.")]
		private static void FreeHandle(ref IntPtr handle)
		{
			////test if wlan is supported
			if (!CheckWifiAvailable())
			{
				return;
			}

			// A zero handle is skipped, so freeing a handle that was never opened, or freeing
			// twice, makes no native call.
			if (handle != IntPtr.Zero)
			{
				NativeWifiMethods.WlanCloseHandle(handle, IntPtr.Zero);
				handle = IntPtr.Zero;
			}
		}

		/// <summary>
		/// Saves wlan profiles to persistent memory.
		/// </summary>
		/// <returns>Indicates whether saving of profiles was successful.</returns>
		private static bool SavePersistentProfiles()
		{
			try
			{
				//// delete all items under persistent dir
				if (Directory.Exists(PersistentDir))
				{
					// The old copy is removed first so that profiles deleted on the device do not
					// linger in flash. If ProfileDir is missing, the flash copy is already gone
					// when false is returned. Only IOException is caught; other exceptions reach
					// the caller.
					Directory.Delete(PersistentDir, true);
				}

				//// copy forward
				return CopyDirectoryRecursive(ProfileDir, PersistentDir);
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Restores wlan profiles from persistent memory.
		/// </summary>
		/// <returns>Indicates whether the restoring the profiles was successful.</returns>
		private bool RestorePersistentProfiles()
		{
			try
			{
				//// check for token file in working memory
				if (File.Exists(TokenFile))
				{
					//// System restarted with warm boot, indicate that process was successful
					return true;
				}

				//// remove registry entries
				if (!CleanRegistry())
				{
					return false;
				}

				//// load persistent profiles
				if (!LoadProfiles(PersistentDir))
				{
					return false;
				}

				//// create token file
				File.Create(TokenFile);

				return true;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Cleans wlan profiles from windows registry.
		/// Windows writes wlan profiles to registry on every start and resume operation.
		/// </summary>
		/// <returns>Indicates whether cleaning registry was successful.</returns>
		private static bool CleanRegistry()
		{
			//// Open key for wlan interfaces
			RegistryKey keyRoot = RegistryUtility.GetRootKey(RegistryHive.LocalMachine);
			if (keyRoot == null)
			{
				return false;
			}

			// The intermediate keys are opened read-only. Only each interface key is opened
			// writable, because only those are changed.
			keyRoot = keyRoot.OpenSubKey(@"SOFTWARE");
			if (keyRoot == null)
			{
				return false;
			}

			keyRoot = keyRoot.OpenSubKey(@"Microsoft");
			if (keyRoot == null)
			{
				return false;
			}

			keyRoot = keyRoot.OpenSubKey(@"Wlansvc");
			if (keyRoot == null)
			{
				return false;
			}

			keyRoot = keyRoot.OpenSubKey(@"Interfaces");
			if (keyRoot == null)
			{
				return false;
			}

			bool isSuccess = true;

			//// Iterate over all subkeys, representing all interfaces
			foreach (string subKey in keyRoot.GetSubKeyNames())
			{
				RegistryKey keyInterface = keyRoot.OpenSubKey(subKey, true);
				if (keyInterface != null)
				{
					// Non-short-circuit &= means every interface key is cleaned, even after one
					// has failed.
					isSuccess &= CleanRegistryInterface(keyInterface);
				}
			}

			return isSuccess;
		}

		/// <summary>
		/// Cleans radio interface from profiles in registry.
		/// </summary>
		/// <param name="keyInterface">Current registry key of interface.</param>
		/// <returns>Indicates whether cleaning was successful.</returns>
		private static bool CleanRegistryInterface(RegistryKey keyInterface)
		{
			//// Clear profile list
			keyInterface.SetValue("ProfileList", string.Empty);

			//// Delete all profiles from profile items
			RegistryKey keyProfiles = keyInterface.OpenSubKey(@"Profiles", true);
			if (keyProfiles == null)
			{
				return false;
			}

			CleanRegistryProfiles(keyProfiles);
			return true;
		}

		/// <summary>
		/// Removes all profiles from registry.
		/// </summary>
		/// <param name="keyProfiles">Current profiles key of radio interface.</param>
		private static void CleanRegistryProfiles(RegistryKey keyProfiles)
		{
			//// Iterate over all all subkeys, holding the profiles
			foreach (string subKey in keyProfiles.GetSubKeyNames())
			{
				//// Delete each key of profile
				keyProfiles.DeleteSubKeyTree(subKey);
			}
		}

		/// <summary>
		/// Loads wlan profiles from given directory.
		/// </summary>
		/// <param name="profileDir">Source directory for profiles.</param>
		/// <returns>Indicates whether loading profiles was successful.</returns>
		private bool LoadProfiles(string profileDir)
		{
			//// Check if profile path for all interfcaes exists
			if (!Directory.Exists(profileDir))
			{
				return false;
			}

			try
			{
				bool isSuccess = true;

				//// Iterate over all interfaces and restore profiles for each
				foreach (Guid interfaceId in this.Interfaces)
				{
					// With &= the right side is always evaluated, so one failing interface does
					// not stop the others. An interface with no folder in the flash copy has
					// nothing to restore and counts as success.
					isSuccess &= LoadInterfaceProfiles(profileDir, interfaceId);
				}

				return isSuccess;
			}
			catch (IOException)
			{
				return false;
			}
		}

		/// <summary>
		/// Load wlan profiles for specfic radio interface as every interface holds different profiles.
		/// </summary>
		/// <param name="profileDir">Source directory wher eprofiles are stored.</param>
		/// <param name="interfaceId">Radio interface id.</param>
		/// <returns>Indicates whether loading profiles was successful.</returns>
		private bool LoadInterfaceProfiles(string profileDir, Guid interfaceId)
		{
			//// test if wlan is supported
			if (!CheckWifiAvailable())
			{
				return false;
			}

			//// every interface holds different profiles
			//// so only restore profiles that belong to current interface
			if (!Directory.Exists(profileDir))
			{
				return false;
			}

			// Each interface folder is named by the GUID in braces in default format, for example
			// "{0f1e2d3c-4b5a-6978-8796-a5b4c3d2e1f0}".
			string interfacePath = @"{" + interfaceId.ToString() + @"}";

			//// an interface without a saved folder has no profiles to restore
			if (!Directory.Exists(Path.Combine(profileDir, interfacePath)))
			{
				return true;
			}

			//// get all profile files from directory
			string[] profileSet = Directory.GetFiles(Path.Combine(profileDir, interfacePath));

			//// store each profile to wlansvc registry
			foreach (string profile in profileSet)
			{
				// Reading line by line rewrites every line ending as Environment.NewLine and adds
				// one after the last line. Apart from that, the XML is passed on as stored.
				StringBuilder profileXml = new StringBuilder();

				using (StreamReader reader = new StreamReader(profile))
				{
					string line;
					while ((line = reader.ReadLine()) != null)
					{
						profileXml.AppendLine(line);
					}
				}

				string profileXmlText = profileXml.ToString();
				NativeWifiTypes.WLAN_REASON_CODE reasonCode = NativeWifiTypes.WLAN_REASON_CODE.WLAN_REASON_CODE_UNKNOWN;
				// With overwrite set to true, a stored profile replaces any existing one of the
				// same name. The first rejected file stops loading for this interface. Profiles
				// already set stay, and the remaining files are skipped.
				int returnValue = NativeWifiMethods.WlanSetProfile(this._handle, ref interfaceId, IntPtr.Zero, profileXmlText, IntPtr.Zero, true, IntPtr.Zero, out reasonCode);

				//// quit if an error occurs
				if (returnValue != NativeWifiTypes.ERROR_SUCCESS)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Copies directory recursively. Used to persist and restore wlan profiles.
		/// </summary>
		/// <param name="sourceDir">Source directory.</param>
		/// <param name="targetDir">Target directory.</param>
		/// <returns>Indicates whether copy process was successful.</returns>
		private static bool CopyDirectoryRecursive(string sourceDir, string targetDir)
		{
			////exit if source does not exist
			if (!Directory.Exists(sourceDir))
			{
				return false;
			}

			////create target dir if not exists
			if (!Directory.Exists(targetDir))
			{
				Directory.CreateDirectory(targetDir);
			}

			//// copy all files in current directory
			string[] sourceFiles = Directory.GetFiles(sourceDir);
			foreach (string filePath in sourceFiles)
			{
				// This strips the source path and one separator. For example, "\a\b\file.xml" with
				// sourceDir "\a\b" gives "file.xml", which assumes sourceDir has no trailing
				// separator.
				string filename = filePath.Substring(sourceDir.Length + 1);
				// Existing target files are overwritten. A failing copy throws instead of
				// returning false.
				File.Copy(Path.Combine(sourceDir, filename), Path.Combine(targetDir, filename), true);
			}

			//// copy all subdirectories recursively
			bool isSuccess = true;
			string[] sourceDirs = Directory.GetDirectories(sourceDir);
			foreach (string dirPath in sourceDirs)
			{
				string dirName = dirPath.Substring(sourceDir.Length + 1);
				// A failing subdirectory does not stop its siblings from being copied.
				isSuccess &= CopyDirectoryRecursive(Path.Combine(sourceDir, dirName), Path.Combine(targetDir, dirName));
			}

			return isSuccess;
		}
	}
}
