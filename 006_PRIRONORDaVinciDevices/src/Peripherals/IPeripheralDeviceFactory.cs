namespace PRIRONOR.DaVinci.Devices.Peripherals {
    using PRIRONOR.DaVinci.BusinessLogic.Peripherals;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    /// Factory for peripheral instance creation.
    /// </summary>
    public interface IPeripheralDeviceFactory {
        /// <summary>
        /// Creates a peripheral from its stored entity.
        /// </summary>
        /// <param name="entity">The stored peripheral entity.</param>
        /// <returns>The created peripheral.</returns>
        IPeripheral CreatePeripheral(PeripheralEntity entity);

        /// <summary>
        /// Creates a peripheral from its USB identification.
        /// </summary>
        /// <param name="vendorId">The vendor id.</param>
        /// <param name="productId">The product id.</param>
        /// <param name="serialNumber">The serial number.</param>
        /// <returns>The created peripheral.</returns>
        IPeripheral CreatePeripheral(int vendorId, int productId, string serialNumber);
    }
}
