using System;
using PRIRONOR.Spectra.XamlBridge.Framework.Mvvm;
using PRIRONOR.Spectra.XamlBridge.Framework.View;

namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    /// <summary>
    /// Defines the contract to be implemented by a backend data-binding bridge.
    /// </summary>
    /// <remarks>
    /// The interface caters for synchronizing property bag instances and
    /// data-bound collections.
    /// </remarks>
    internal interface IDataBindingBridge
    {
        /// <summary>
        /// Registers the localization manager.
        /// </summary>
        /// <param name="localizationManager">The localization manager.</param>
        void RegisterLocalizationManager(ILocalizationManager localizationManager);

        /// <summary>
        /// Occurs when a key has been pressed and released.
        /// </summary>
        event EventHandler<KeyPressedEventArgs> KeyPressed;

        /// <summary>
        /// Occurs when a barcode has been received.
        /// </summary>
        event EventHandler<BarcodeReceivedEventArgs> BarcodeReceived;

        /// <summary>
        /// Gets or sets the barcode scanner time delta.
        /// </summary>
        /// <value>The barcode scanner time delta.</value>
        /// <remarks>
        /// Barcode scanning is implemented as follows: in the input driver, all
        /// keyboard input is timestamped with Environment.TickCount. We consider
        /// two keyboard inputs from the same scanning session only if
        /// Environment.TickCount has not changed by more than the time delta. A time
        /// delta of 0 disables this feature.
        /// </remarks>
        int BarcodeScannerTimeDelta { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to disable hardkeys.
        /// </summary>
        /// <value><c>true</c> if keyboard is disabled; otherwise, <c>false</c>.</value>
        /// <remarks>
        /// This feature allows applications to disable keyboard related side effects
        /// while e.g. displaying critical modal named messages displays.
        /// </remarks>
        bool DisableHardKeys { get; set; }

        /// <summary>
        /// Registers the specified bag type.
        /// </summary>
        /// <param name="bagType">Type of the bag.</param>
        void RegisterBagType(IPropertyBagTypeDescriptor bagType);

        /// <summary>
        /// Registers the bag property.
        /// </summary>
        /// <param name="bagType">Type of the bag.</param>
        /// <param name="propertyAdapter">The property adapter.</param>
        void RegisterBagProperty(IPropertyBagTypeDescriptor bagType, IPropertyAdapter propertyAdapter);

        /// <summary>
        /// Creates a backend bag instance.
        /// </summary>
        /// <param name="bagType">Type descriptor of the bag instance to create.</param>
        /// <param name="bag">Proxy of the bag instance to create.</param>
        void CreateBag(IPropertyBagTypeDescriptor bagType, IPropertyBagProxy bag);

        /// <summary>
        /// Disposes a backend bag instance.
        /// </summary>
        /// <param name="bag">Proxy of the bag instance to dispose.</param>
        void DisposeBag(IPropertyBagProxy bag);

        /// <summary>
        /// Notifies that a property has changed on the frontend.
        /// </summary>
        /// <param name="bag">Proxy on the changed bag instance.</param>
        /// <param name="propertyName">Name of the changed propery.</param>
        void BagPropertyChanged(IPropertyBagProxy bag, string propertyName);

        /// <summary>
        /// Creates collection instance.
        /// </summary>
        /// <param name="collection">The collection to create.</param>
        /// <remarks>
        /// The proxy specifies the collection type being created and whether this is
        /// a shallow copy of an existing collection.
        /// </remarks>
        void CreateCollection(ICollectionProxy collection);

        /// <summary>
        /// Disposes the collection.
        /// </summary>
        /// <param name="collection">The collection to dispose.</param>
        void DisposeCollection(ICollectionProxy collection);

        /// <summary>
        /// Notifies that a collection has been cleared on the frontend.
        /// </summary>
        /// <param name="collection">The cleared collection.</param>
        void CollectionClearItems(ICollectionProxy collection);

        /// <summary>
        /// Notifies that a colleciton's item was changed on the frontend.
        /// </summary>
        /// <param name="collection">The changed collection.</param>
        /// <param name="index">The changed item's index.</param>
        /// <param name="value">The changed item.</param>
        void CollectionSetItem(ICollectionProxy collection, int index, object value);

        /// <summary>
        /// Notifies that a colleciton's item was inserted on the frontend.
        /// </summary>
        /// <param name="collection">The changed collection.</param>
        /// <param name="index">The inserted item's index.</param>
        /// <param name="value">The inserted item.</param>
        void CollectionInsertItem(ICollectionProxy collection, int index, object value);

        /// <summary>
        /// Notifies that a colleciton's item was removed on the frontend.
        /// </summary>
        /// <param name="collection">The changed collection.</param>
        /// <param name="index">The removed item's index.</param>
        void CollectionRemoveItem(ICollectionProxy collection, int index);
    }
}
