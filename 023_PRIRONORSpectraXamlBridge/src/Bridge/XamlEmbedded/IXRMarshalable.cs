/*
 * Defines the two int-backed enums that tag values crossing the native bridge. XRValueType names
 * the payload kind. XRValueInfo is a [Flags] set of extra markers.
 */
using System;

namespace PRIRONOR.Spectra.XamlBridge.Bridge.XamlEmbedded
{
    /// <summary>
    /// Additional information about a marshaled value.
    /// </summary>
    [Flags]
    internal enum XRValueInfo : int
    {
        /// <summary>
        /// Zero means no flag bits are set. Test the other members with a bitwise AND, since they
        /// can combine.
        /// </summary>
        Plain = 0,
        Uri = 1,
        Redirecting = 2
    }

    /// <summary>
    /// Marshalable types.
    /// </summary>
    internal enum XRValueType : int
    {
        None = 0,

        Float = 1,
        Int = 2,
        Bool = 3,
        Uint = 4,
        Color = 5,
        ReadOnlyString = 6,
        BStr = 7,
        Point = 8,
        Rect = 9,
        Thickness = 10,
        Size = 11,
        GridLength = 12,
        CornerRadius = 13,

        DependencyObject = 14,
        PropertyBag = 15,
        Enumerable = 16,
        Other = 2048
    }
}
