namespace PRIRONOR.DaVinci.WebServiceContracts.Common
{
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    using PRIRONOR.DaVinci.Tools.MultilineDescription;

    /// <summary>
    ///     The units.
    /// </summary>
    [SuppressMessage(
        "Microsoft.Design",
        "CA1027:MarkEnumsWithFlags",
        Justification = "This is a false positive. The enum values are not powers of two.")]
    [XmlType(
        TypeName = "Unit",
        IncludeInSchema = true,
        Namespace = ServiceContractConstants.Namespace)]
    [MultilineDescription(
        Lines = new[] { "The units." })]
    public enum Unit
    {
        /// <summary>
        ///     Gram.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "g" })]
        Gram = 0,

        /// <summary>
        ///     Kilogram.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "kg" })]
        Kilogram = 1,

        /// <summary>
        ///     Ton.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "t" })]
        Ton = 2,

        /// <summary>
        ///     Milligram.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "mg" })]
        Milligram = 3,

        /// <summary>
        ///     Microgram.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "ug" })]
        Microgram = 4,

        /// <summary>
        ///     Carat.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "ct" })]
        Carat = 5,

        /// <summary>
        ///     Newton.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "N" })]
        Newton = 6,

        /// <summary>
        ///     Pound.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "lb" })]
        Pound = 7,

        /// <summary>
        ///     Ounce.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "oz" })]
        Ounce = 8,

        /// <summary>
        ///     Troy ounce.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "ozt" })]
        TroyOunce = 9,

        /// <summary>
        ///     Grain.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "GN" })]
        Grain = 10,

        /// <summary>
        ///     Pennyweight.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "dwt" })]
        Pennyweight = 11,

        /// <summary>
        ///     Momme.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "mo" })]
        Momme = 12,

        /// <summary>
        ///     Mesghal.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "msg" })]
        Mesghal = 13,

        /// <summary>
        ///     Hong Kong Tael.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "htl" })]
        HongKongTael = 14,

        /// <summary>
        ///     Singapore Tael.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "stl" })]
        SingaporeTael = 15,

        /// <summary>
        ///     Taiwan Tael.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "ttl" })]
        TaiwanTael = 16,

        /// <summary>
        ///     Tical.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "tical" })]
        Tical = 17,

        /// <summary>
        ///     Tola.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "tola" })]
        Tola = 18,

        /// <summary>
        ///     Baht.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "baht" })]
        Baht = 19,

        /// <summary>
        ///     Pound ounce.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "lboz" })]
        PoundOunce = 20,

        /// <summary>
        ///     No unit.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "No unit." })]
        None = 25,

        /// <summary>
        ///     Pieces.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Pieces" })]
        Pieces = 26,

        /// <summary>
        ///     Percent.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "%" })]
        Percent = 27,

        /// <summary>
        ///     Custom 1.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Custom unit 1" })]
        Custom1 = 28,

        /// <summary>
        ///     Custom 2.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Custom unit 2" })]
        Custom2 = 29,

        /// <summary>
        ///     Currency 1.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Currency 1" })]
        Currency1 = 30,

        /// <summary>
        ///     Currency 2.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "Currency 2" })]
        Currency2 = 31,

        /// <summary>
        ///     Bar.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "bar" })]
        Bar = 32,

        /// <summary>
        ///     Gram per mole.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "g/mol" })]
        GramPerMol = 33,

        /// <summary>
        ///     Gram per milliliter.
        /// </summary>
        [MultilineDescription(
            Lines = new[] { "g/ml" })]
        GramPerMilliliter = 34,

        [MultilineDescription("ml")]
        MILLILITRE = 35,

        [MultilineDescription("l")]
        l = 36,

        [MultilineDescription("The unit is chosen automatically.")]
        Automatic = 37,
        [XmlIgnore] GRAM_PER_MOL = GramPerMol,
        [XmlIgnore] PERCENT = Percent,
        [XmlIgnore] GRAMM = Gram,
        [XmlIgnore] GRAM_PER_MILLILITRE = GramPerMilliliter,
        [XmlIgnore] NEWTON = Newton,
        [XmlIgnore] mgPerMmol = GramPerMol,
        [XmlIgnore] g = Gram,
        [XmlIgnore] gPerMl = GramPerMilliliter,
    }
}
