namespace PRIRONOR.DaVinci.BusinessLogic.Peripherals.BarcodeScanner
{
    /// <summary>
    /// Barcode scanner models; stored as int in the peripheral entity. The Gryphon names are the
    /// same devices as the GD_ names that CreateUsbDevice detects by product id.
    /// </summary>
    public enum BarcodeScannerModel
    {
        Unknown = 0,
        GD_4100,
        GD_4130,
        GD_4230,
        MarS_4130,
        MarS_4230,
        Quintix_4100,
        InfinityCDi,
        GryphonGD4100 = GD_4100,
        GryphonGD4130 = GD_4130,
        GryphonGD4230 = GD_4230
    }
}
