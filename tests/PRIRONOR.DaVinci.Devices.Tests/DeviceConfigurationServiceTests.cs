using System.Collections.Generic;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using Xunit;

namespace PRIRONOR.DaVinci.Devices.Tests
{
    /// <summary>
    /// 006's DeviceConfigurationService: a peripheral that is unplugged outside the engineering mode.
    /// </summary>
    public sealed class DeviceConfigurationServiceTests
    {
        private sealed class Configurator : IDeviceConfigurator
        {
            public IEnumerable<DeviceConfigurationData> GetConfiguration(IEnumerable<ushort> propertyIds) { return new DeviceConfigurationData[0]; }
            public ushort[] GetSupportedConfiguration() { return new ushort[] { 7 }; }
            public string GetInformation(ushort propertyId) { return string.Empty; }
            public void SetConfiguration(DeviceConfigurationData configurationData) { }
            public string GetSerialNumber() { return string.Empty; }
            public void SetSerialNumber(string serialNumber) { }
            public bool IsAvailable { get { return true; } }
        }

        [Fact]
        public void APeripheralRemovedWhileInactiveIsGoneAtTheNextActivation()
        {
            using (var service = new DeviceConfigurationService())
            {
                var peripheral = new Configurator();
                service.AddPeripheral(DeviceType.WashArm, peripheral);

                service.RemovePeripheral(peripheral);
                service.RegisterDevices(new Dictionary<IDeviceConfigurator, DeviceType>());
                service.Activate();

                Assert.Empty(service.AvailableDevices);
                Assert.Empty(service.AvailablePropertyIds);
            }
        }
    }
}
