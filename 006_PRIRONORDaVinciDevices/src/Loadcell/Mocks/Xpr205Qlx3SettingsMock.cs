/*
 * Builds settings for another balance variant on top of Xpr205SettingsMock. It overrides the model
 * designation and adds a liquid dosing device to the internal devices the base constructor
 * created. The device is added directly to the existing InternalDevices object, so the base's
 * collection itself grows rather than being replaced, and the base must have stored a list that
 * accepts Add.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Bridge;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.Loadcell.Generated;
using PRIRONOR.DaVinci.Devices.MtRpc.InternalData;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Qlx")]
    public class Xpr205Qlx3SettingsMock : Xpr205SettingsMock
    {
        public Xpr205Qlx3SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings)
            : base(softwareInfo, customUnitValidator, mockSettings, true, false, true)
            {
                // Runs after the base constructor, so this replaces the designation the base set.
                LoadcellSettings.BalanceModelDesignation = "XPR205 (QLX3)";
                // First throws InvalidOperationException if softwareInfo has no entry with this
                // HardwareId, which stops construction.
                var softwareInfoQlx3 = softwareInfo.First(info => info.HardwareId == "77003030");
                // The cast throws InvalidCastException when InternalDevices is not an
                // IList<IRpcDevice>, and Add throws NotSupportedException on a fixed-size list
                // such as an array.
                var internalDevices = (IList<IRpcDevice>)InternalDevices;
                // Name, Id, Version, Date and FilePath are copied from the matched entry, and
                // HardwareNumber is parsed from its HardwareId string, which must be a decimal
                // that fits in a uint.
                internalDevices.Add(new Device(3,
                                               new NodeProxyMock {InterfaceEntries = new ushort[] {0x05D0, 0x0600, 0x0170, 0x0010}},
                                               DeviceType.ModulusLiquidDosing,
                                               new DeviceSoftwareInfo(softwareInfoQlx3.Name, softwareInfoQlx3.Id, softwareInfoQlx3.Version, softwareInfoQlx3.HardwareId, softwareInfoQlx3.Date, softwareInfoQlx3.FilePath),
                                               SoftwareStatus.UpToDate,
                                               new NodeInformation
                                               {
                                                   BootMonitorVersion = "0.9.2.5",
                                                   EchoString = true,
                                                   Firmware = true,
                                                   HardwareNumber = uint.Parse(softwareInfoQlx3.HardwareId),
                                                   Name = softwareInfoQlx3.Name,
                                                   NodeNumber = 0x10,
                                                   SoftwareNumber = softwareInfoQlx3.Id,
                                                   SoftwareVersion = softwareInfoQlx3.Version
                                               }));
            }
    }
}
