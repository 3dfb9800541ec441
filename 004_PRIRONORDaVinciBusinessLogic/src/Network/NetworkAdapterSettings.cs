/*
 * Copies a network adapter's addressing settings once, at construction, into properties that
 * callers may then edit. When no adapter is given, every property gets a placeholder: false,
 * IPAddress.None or an empty string. Only CurrentIpAddress still reads the adapter afterwards.
 */
using System.Net;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Network
{
	public class NetworkAdapterSettings : INetworkAdapterSettings
	{
		private readonly INetworkAdapter _adapter;

		/// <summary>
		/// Chains to the main constructor with null, so this instance always takes the no-adapter
		/// placeholder values.
		/// </summary>
		public NetworkAdapterSettings()
			: this(null)
		{
		}

		public NetworkAdapterSettings(INetworkAdapter networkAdapter)
		{
			_adapter = networkAdapter;

			InitializeFields();
		}

		public bool IsAdapterPresent => _adapter != null;

		/// <summary>
		/// Read from the adapter on each access instead of being copied, so it can differ from
		/// ConfiguredIpAddress.
		/// </summary>
		public IPAddress CurrentIpAddress => IsAdapterPresent ? _adapter.CurrentIpAddress : IPAddress.None;

		public bool IsDhcpEnabled { get; set; }

		public IPAddress ConfiguredIpAddress { get; set; }

		public IPAddress SubnetMask { get; set; }

		public IPAddress PrimaryDns { get; set; }

		public IPAddress SecondaryDns { get; set; }

		public IPAddress DefaultGateway { get; set; }

		public string MacAddress { get; private set; }

		public string Id { get; private set; }

		public string Name { get; private set; }

		private void InitializeFields()
		{
			if (IsAdapterPresent)
			{
				IsDhcpEnabled = _adapter.IsDhcpEnabled;
				ConfiguredIpAddress = _adapter.ConfiguredIpAddress;
				SubnetMask = _adapter.SubnetMask;
				PrimaryDns = _adapter.PrimaryDns;
				SecondaryDns = _adapter.SecondaryDns;
				DefaultGateway = _adapter.DefaultGateway;
				MacAddress = _adapter.MacAddress;
				Id = _adapter.Id;
				Name = _adapter.Name;
			}
			else
			{
				IsDhcpEnabled = false;
				ConfiguredIpAddress = IPAddress.None;
				SubnetMask = IPAddress.None;
				PrimaryDns = IPAddress.None;
				SecondaryDns = IPAddress.None;
				DefaultGateway = IPAddress.None;
				MacAddress = string.Empty;
				Id = string.Empty;
				Name = string.Empty;
			}
		}
	}
}
