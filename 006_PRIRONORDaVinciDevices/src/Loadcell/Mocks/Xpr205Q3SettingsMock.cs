/*
 * Builds the simulated settings for the Q3 form of the XPR205. It reuses the XPR205 base setup
 * with the top door and inner draft shields switched off, then appends two more internal devices,
 * a powder dosing unit and a dosing lift, to the list the base already built. The public
 * constructor turns the internal RFID reader switch on, while the protected one lets a subclass
 * choose it. The base constructor finishes before the body here, so InternalDevices already holds
 * the base list when the new entries are added.
 */
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.Base;
using PRIRONOR.DaVinci.Devices.Helpers;
using PRIRONOR.DaVinci.Devices.SerialRpcDevice;
using PRIRONOR.Spectra.MtRpc.Node;

namespace PRIRONOR.DaVinci.Devices.Loadcell.Mocks
{
    // handled as XPR205
    public class Xpr205Q3SettingsMock : Xpr205SettingsMock
    {
        /// <summary>
        /// Passes true, so the RFID reader is still added whenever
        /// mockSettings.HasInternalRfidReader is set.
        /// </summary>
        public Xpr205Q3SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings) : this(softwareInfo, customUnitValidator, mockSettings, true)
        {
        }

        /// <summary>
        /// The two false arguments mean the base never adds the top door or inner door device,
        /// whatever mockSettings says. The base still looks up their hardware IDs, so softwareInfo
        /// must contain those entries.
        /// </summary>
        protected Xpr205Q3SettingsMock(IEnumerable<DeviceSoftwareInfo> softwareInfo, ICustomUnitValidator customUnitValidator, IMockSettings mockSettings, bool isInternalRfidReaderSupported)
            : base(softwareInfo, customUnitValidator, mockSettings, false, false, isInternalRfidReaderSupported)
        {
            LoadcellSettings.BalanceModelDesignation = "XPR205 (Q3)";

            // First throws InvalidOperationException when no entry has this hardware ID.
            // softwareInfo therefore must list both dosing parts in addition to everything the
            // base requires.
            var powderDosingDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003027");
            var powderDosingLiftDeviceInfo = softwareInfo.First(info => info.HardwareId == "77003025");

            // The cast succeeds only because the base assigns a List<IRpcDevice>. Adding to that
            // same list changes InternalDevices directly, without reassigning the property.
            var internalDevices = (IList<IRpcDevice>)InternalDevices;
            byte nodeNumber = 3;
            internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{1488, 1536, 368, 16, 1552}}, DeviceType.ModulusPowderDosing, new DeviceSoftwareInfo(powderDosingDeviceInfo.Name, powderDosingDeviceInfo.Id, powderDosingDeviceInfo.Version, powderDosingDeviceInfo.HardwareId, powderDosingDeviceInfo.Date, powderDosingDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                new NodeInformation
                {
                    BootMonitorVersion = "0.9.2.5",
                    EchoString = true,
                    Firmware = true,
                    HardwareNumber = uint.Parse(powderDosingDeviceInfo.HardwareId),
                    Name = powderDosingDeviceInfo.Name,
                    NodeNumber = 16,
                    SoftwareNumber = powderDosingDeviceInfo.Id,
                    SoftwareVersion = powderDosingDeviceInfo.Version
                }));
            // Node 12 is free here because the inner door device, which the base places at node
            // 12, is never added for this class.
            nodeNumber = 12;
            // The software info name is the literal ModulusDosingLift, while NodeInformation.Name
            // is taken from the matched entry.
            internalDevices.Add(new Device(nodeNumber, new NodeProxyMock {InterfaceEntries = new ushort[]{16, 1456}}, DeviceType.ModulusDosingLift, new DeviceSoftwareInfo("ModulusDosingLift", powderDosingLiftDeviceInfo.Id, powderDosingLiftDeviceInfo.Version, powderDosingLiftDeviceInfo.HardwareId, powderDosingLiftDeviceInfo.Date, powderDosingLiftDeviceInfo.FilePath), SoftwareStatus.UpToDate,
                                        new NodeInformation
                                        {
                                            BootMonitorVersion = "0.9.1.95",
                                            EchoString = true,
                                            Firmware = true,
                                            HardwareNumber = uint.Parse(powderDosingLiftDeviceInfo.HardwareId),
                                            Name = powderDosingLiftDeviceInfo.Name,
                                            NodeNumber = 16,
                                            SoftwareNumber = powderDosingLiftDeviceInfo.Id,
                                            SoftwareVersion = powderDosingLiftDeviceInfo.Version
                                        }));
        }
    }
}
