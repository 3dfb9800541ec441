/*
 * Contract for passing on a barcode string through a single Transfer call.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Barcode
{
    public interface IBarcodeMessenger
    {
        void Transfer(string barcode);
    }
}
