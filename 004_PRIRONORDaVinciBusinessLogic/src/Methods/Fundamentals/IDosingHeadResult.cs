/*
 * Holds the dosing head data recorded with a result. This covers substance name, lot, filling and
 * expiry dates, and three name-value identifier pairs. It also covers molar mass, purity, density,
 * the head ID as bytes, head type, and whether it is a liquid head.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;
    using System.Diagnostics.CodeAnalysis;

    public interface IDosingHeadResult
    {
        string SubstanceName { get; set; }

        string LotId { get; set; }

        DateTime? HeadFillingDate { get; set; }

        DateTime? ExpiryDate { get; set; }

        string Id1Name { get; set; }

        string Id1Value { get; set; }

        string Id2Name { get; set; }

        string Id2Value { get; set; }

        string Id3Name { get; set; }

        string Id3Value { get; set; }
        
        decimal? MolarMass { get; set; }

        decimal? Purity { get; set; }

        decimal? Density { get; set; }

        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        byte[] HeadId { get; set; }

        string HeadType { get; set; }

        bool IsLiquidHead { get; set; }
    }
}
