/*
 * Element kinds a collection proxy can carry, with None as the zero default.
 */
namespace PRIRONOR.Spectra.XamlBridge.Bridge
{
    internal enum CollectionType
    {
        None,
        PropertyBag,
        Int,
        String,
        Float,
        Bool
    }
}
