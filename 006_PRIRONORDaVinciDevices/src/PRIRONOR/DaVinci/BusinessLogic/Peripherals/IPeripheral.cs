namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals
{
    using System;
    using System.ComponentModel;
    using PRIRONOR.DaVinci.Database;

    /// <summary>
    ///   Representation of peripherals (such as printers, displays etc.)
    /// </summary>
    // ReSharper disable RedundantExtendsListEntry
    public interface IPeripheral : INotifyPropertyChanged, IDisposable
        // ReSharper restore RedundantExtendsListEntry
    {
        /// <summary>
        ///   Gets a value indicating whether the peripheral is new, meaning it has never been written to the database.
        /// </summary>
        /// <value><c>true</c> if is new element; otherwise, <c>false</c>.</value>
        bool IsNew { get; }

        /// <summary>
        ///   Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        string Name { get; set; }

        /// <summary>
        ///   Gets the type of the peripheral.
        /// </summary>
        /// <value>The type of the peripheral.</value>
        PeripheralType PeripheralType { get; }

        /// <summary>
        ///   Gets the model designation.
        /// </summary>
        /// <value>The model designation.</value>
        string ModelDesignation { get; }

        /// <summary>
        ///   Gets or sets the type of the connection.
        ///   Needed for Autodetection during ConfigurationWorkflow.
        /// </summary>
        /// <value>The type of the connection.</value>
        ConnectionType ConnectionType { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name.
        /// </summary>
        /// <value>The friendly name.</value>
        string FriendlyName { get; set; }

        /// <summary>
        ///   Gets or sets the name of the device that is used by this peripheral.
        /// </summary>
        /// <value>The name of the device.</value>
        string DeviceName { get; set; }

        /// <summary>
        ///   Gets a value indicating whether device is attached.
        /// </summary>
        /// <value><c>true</c> if device is attached; otherwise, <c>false</c>.</value>
        bool IsAttached { get; }

        /// <summary>
        /// Reconnects the peripheral.
        /// </summary>
        /// <returns>
        /// True if the peripheral is attached, otherwise false.
        /// </returns>
        bool Reconnect();

        /// <summary>
        /// Disconnects the peripheral.
        /// </summary>
        void Disconnect();

        /// <summary>
        ///   Saves this instance.
        /// </summary>
        void Save();

        /// <summary>
        /// indicates whether the peripheral is a persistent device to represent an
        /// on-board device that needs to remain active in order to work properly when detected.
        /// This avoids that the device gets shut down / removed once there is a temporary communication loss with the peripheral.
        /// An example of such a device is the SmartTrac which is connected via an SDIO interface.
        /// </summary>
        bool IsPersistentDevice { get; }
    }
}
