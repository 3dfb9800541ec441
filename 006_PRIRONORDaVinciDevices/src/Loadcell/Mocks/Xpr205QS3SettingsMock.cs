/*
 * Builds the settings for one balance variant by letting the Xpr205Q3SettingsMock base constructor
 * set everything up, then renaming the model and appending one more internal device. That device's
 * identity comes from the softwareInfo entry whose HardwareId matches a fixed value, so the caller
 * must supply that entry.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.InternalData;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    public class Xpr205QS3SettingsMock : Xpr205Q3SettingsMock
    {
        public Xpr205QS3SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings, false)
            {
                // The base constructor has already run, so this overwrites the designation it set.
                LoadcellSettings.BalanceModelDesignation = "XPR205 (QS3)";
                // First throws InvalidOperationException when no entry has this HardwareId, so
                // construction fails instead of building a device without software info.
                var softwareInfoQS3 = softwareInfo.First(info => info.HardwareId == "77003026");

                // ToList copies the base's devices into a new list, so the Add below leaves the
                // base's collection untouched.
                var internalDevices = InternalDevices.ToList();
                // Software info is rebuilt field by field from the matched entry, and
                // HardwareNumber is parsed from that HardwareId, which must be a decimal string
                // that fits in a uint.
                internalDevices.Add(new Device(1,                        // -> Node-Number
                                               new NodeProxyMock {InterfaceEntries = new ushort[] {0x0001, 0x0003, 0x0055, 0x07D1, 0x07D9}},
                                               DeviceType.ModulusSampleChanger,
                                               new DeviceSoftwareInfo(softwareInfoQS3.Name, softwareInfoQS3.Id, softwareInfoQS3.Version, softwareInfoQS3.HardwareId, softwareInfoQS3.Date, softwareInfoQS3.FilePath),
                                               SoftwareStatus.UpToDate,
                                               new NodeInformation
                                               {
                                                   BootMonitorVersion = "1.0.0.1",
                                                   EchoString = true,
                                                   Firmware = true,
                                                   HardwareNumber = uint.Parse(softwareInfoQS3.HardwareId),
                                                   Name = softwareInfoQS3.Name,
                                                   NodeNumber = 0x01,
                                                   SoftwareNumber = softwareInfoQS3.Id,
                                                   SoftwareVersion = softwareInfoQS3.Version
                                               }));
                // Without this reassignment the appended device would exist only in the local
                // copy.
                InternalDevices = internalDevices;
            }
    }
}
