/*
 * Represents a barcode scanner attached as a USB HID device and backed by a PeripheralEntity.
 * CreateUsbDevice accepts device-change events for keyboard-class devices only, builds an entity
 * from the event's USB IDs and maps known vendor and product pairs to a model, with Unknown as the
 * default. The attachment check is delegated to IsUsbPlugged, and the model can change only while
 * the scanner is detached.
 */
using System;
using PRIRONOR.DaVinci.Base.Common;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Database;
using PRIRONOR.Spectra.BaseFramework.Diagnostics;
using PRIRONOR.Spectra.BaseFramework.Ioc;
using PRIRONOR.Spectra.OperatingSystemInterface;

namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner
{
    public class BarcodeScanner : Peripheral, IBarcodeScanner
    {
        public BarcodeScanner(PeripheralEntity entity)
            : base(entity)
        { }

        #region REG properties
        public BarcodeScannerModel Model
        {
            get
            {
                return (BarcodeScannerModel)Entity.Model;
            }
            set
            {
                var oldValue = Model;
                // Setting the same model while attached does nothing, and only a real change while
                // attached throws.
                if (value != oldValue)
                {
                    if (IsAttached)
                    {
                        throw new InvalidOperationException("Attached scanner model cannot be changed!");
                    }

                    Entity.Model = (int)value;
                    RegisterChange(nameof(Model), oldValue, value);
                }
            }
        }

        /// <summary>
        /// Derived from the current Model through the value translator, so it follows any model
        /// change.
        /// </summary>
        public override string ModelDesignation => Helpers.ValueTranslator.DeclaredName(Model).ToString();
        #endregion
        #region Peripheral overrides
        protected override bool OnReconnect()
        {
            // Succeeds only if IsUsbPlugged finds this device, and no other setup happens on
            // reconnect.
            return IsUsbPlugged(this);
        }

        protected override void OnDisconnect()
        {
            //Do nothing.
        }
        #endregion
        #region REG_IUsbPeripheral
        /// <summary>
        /// Falls back to int.MinValue when the entity has no USB vendor ID.
        /// </summary>
        public int VendorId => Entity.UsbVendorId ?? int.MinValue;

        public int ProductId => Entity.UsbProductId ?? int.MinValue;

        public string SerialNumber => Entity.UsbSerialNumber;
        #endregion
        #region Static methods
        internal static bool IsSupported(UsbDeviceChangedEventArgs args)
        {
            // Only the device class is checked, so any keyboard-class device passes regardless of
            // its vendor or product ID.
            return args.DeviceClass == DeviceClass.Keyboard;
        }

        public static Peripheral CreateUsbDevice(UsbDeviceChangedEventArgs args)
        {
            // Returns null for unsupported devices, and callers must handle that.
            if (!IsSupported(args))
            {
                return null;
            }

            var entity = new PeripheralEntity
            {
                UsbVendorId = args.VendorId,
                UsbProductId = args.ProductId,
                UsbSerialNumber = args.SerialNumber,
                PeripheralType = (int)PeripheralType.BarcodeScanner,
                ConnectionType = (int)ConnectionType.UsbHid,
                Name = LocalizationHelper.Translate("{BarcodeScannerDefaultName}")
            };
            // Unknown remains for any other vendor or for an unlisted product ID. For example,
            // product 0x2206 from a different vendor stays Unknown.
            var model = BarcodeScannerModel.Unknown;
            // Only this vendor ID has product-to-model mappings.
            if (args.VendorId == 0x05F9) // Datalogic (MFG)
            {
                switch (args.ProductId)
                {
                    case 0x220B: // 220B gryph GD4100
                        model = BarcodeScannerModel.GD_4100;
                        break;
                    case 0x2236: // 2236 gryph GD4230
                        model = BarcodeScannerModel.GD_4230;
                        break;
                    case 0x2206: // 2206 gryph GD4130
                        model = BarcodeScannerModel.GD_4130;
                        break;
                    default:
                        break;
                }
            }
            entity.Model = (int)model;

            return new BarcodeScanner(entity);
        }
        #endregion
    }
}
