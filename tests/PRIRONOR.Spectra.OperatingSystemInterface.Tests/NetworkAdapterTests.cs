namespace PRIRONOR.Spectra.OperatingSystemInterface.Tests
{
    using System;
    using System.Net;
    using System.Net.NetworkInformation;
    using System.Threading;
    using Microsoft.Win32;
    using OpenNETCF.Net.NetworkInformation;
    using PRIRONOR.Spectra.DdkWrapper;
    using Xunit;

    [Collection("OperatingSystem")]
    public class NetworkAdapterTests
    {
        [Fact]
        public void SaveWritesTheEditedAddressWhileUnbindingChangesTheAddress()
        {
            Registry.LocalMachine.CreateSubKey(@"Comm\SaveRace\Parms\TcpIp").Close();
            try
            {
                using (var adapter = new NetworkAdapter(new UnbindingInterface()))
                {
                    adapter.ConfiguredIpAddress = IPAddress.Parse("10.0.0.9");
                    adapter.Save();
                }

                Assert.Equal(new[] { "10.0.0.9" }, (string[])Registry.GetValue(@"HKEY_LOCAL_MACHINE\Comm\SaveRace\Parms\TcpIp", "IpAddress", null));
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(@"Comm\SaveRace");
            }
        }

        private class UnbindingInterface : INetworkInterface
        {
            private static readonly IPAddress Stored = IPAddress.Parse("10.0.0.5");

            public string Id => Name;
            public string Name => "SaveRace";
            public IPAddress CurrentIpAddress { get; private set; } = Stored;
            public IPAddress CurrentSubnetMask => IPAddress.Parse("255.255.255.0");
            public IPAddress ConfiguredIpAddress => Stored;
            public IPAddress ConfiguredSubnetMask => CurrentSubnetMask;
            public IPAddress ConfiguredDefaultGateway => IPAddress.None;
            public IPAddress ConfiguredPrimaryDns => IPAddress.None;
            public IPAddress ConfiguredSecondaryDns => IPAddress.None;
            public IPInterfaceProperties GetIPProperties() => System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces()[0].GetIPProperties();
            public PhysicalAddress GetPhysicalAddress() => PhysicalAddress.None;
            public void Bind() { }
            public void Rebind() { }
            public void Refresh() { }
            public void DhcpRelease() { }
            public void DhcpRenew() { }

            public void Unbind()
            {
                // An unbound adapter loses its address, which the stack reports as an address change.
                CurrentIpAddress = IPAddress.Any;
                NativeMethods.SetEvent(NativeMethods.CreateEvent(IntPtr.Zero, false, false, Name + "ChangedEvent"));
                Thread.Sleep(300);
            }
        }
    }
}
