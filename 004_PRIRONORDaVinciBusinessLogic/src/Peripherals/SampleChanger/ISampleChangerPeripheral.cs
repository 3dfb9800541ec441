/*
 * A sample changer peripheral that joins the device, position control, update and configurator
 * interfaces, and adds its model.
 */
using PRIRONOR.DaVinci.Database;
using PRIRONOR.DaVinci.Devices.Engineering;
using PRIRONOR.DaVinci.Devices.SampleChanger;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.SampleChanger
{
    public interface ISampleChangerPeripheral : ISampleChangerDevice, IPositionController, IUpdateableDevice, IDeviceConfigurator
    {
        SampleChangerModel Model { get; }
    }
}
