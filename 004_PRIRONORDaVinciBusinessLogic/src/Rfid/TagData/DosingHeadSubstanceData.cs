using System;
using PRIRONOR.DaVinci.BusinessLogic.Time;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// RFID tag data that belongs to every dosing head. Chances are high that all substance related RFID tags have a
    /// common subset but no one can guarantee that for all future product releases. So don't expect all specialized 
    /// RFID tags to have exactly this set of base data.
    /// </summary>
    public abstract class DosingHeadSubstanceData
    {
        /// <summary>
        /// Fraction digits for rounding.
        /// </summary>
        protected const int RemainingQuantityPrecision = 2;

        /// <summary>
        /// Constructor with substance data.
        /// </summary>
        /// <param name="substanceName">Attached substance name.</param>
        /// <param name="lotId">Substance lot identifier.</param>
        /// <param name="remainingQuantity">Remaining quantity of substance in the head.</param>
        /// <param name="headFillingDate">The date the head has been filled with substance.</param>
        /// <param name="expiryDate">Expiry date of substance.</param>
        /// <param name="filledUpQuantity">Substance quantity that has been put in the head.</param>
        /// <param name="id1Name">Complementary substance id 1 name.</param>
        /// <param name="id1Value">Complementary substance id 1 value.</param>
        /// <param name="id2Name">Complementary substance id 2 name.</param>
        /// <param name="id2Value">Complementary substance id 2 value.</param>
        /// <param name="id3Name">Complementary substance id 3 name.</param>
        /// <param name="id3Value">Complementary substance id 3 value.</param>
        /// <param name="molarMass">Substance molar mass.</param>
        /// <param name="purity">Substance purity.</param>
        protected DosingHeadSubstanceData(string substanceName, string lotId,
            decimal remainingQuantity, DateTime headFillingDate, DateTime expiryDate, decimal filledUpQuantity,
            string id1Name, string id1Value, string id2Name, string id2Value, string id3Name, string id3Value,
            decimal? molarMass, decimal? purity)
        {
            // Null strings are replaced with empty strings, so derived classes and callers never
            // see null text. MolarMass and Purity can still be null.
            SubstanceName = substanceName ?? string.Empty;
            LotId = lotId ?? string.Empty;
            RemainingQuantity = remainingQuantity;
            // The dates are stored as Unspecified kind without changing the clock value, which
            // matches how tag dates are read back.
            HeadFillingDate = (headFillingDate.WithDateTimeKind(DateTimeKind.Unspecified));
            ExpiryDate = (expiryDate.WithDateTimeKind(DateTimeKind.Unspecified));
            FilledUpQuantity = (filledUpQuantity);
            Id1Name = id1Name ?? string.Empty;
            Id1Value = id1Value ?? string.Empty;
            Id2Name = id2Name ?? string.Empty;
            Id2Value = id2Value ?? string.Empty;
            Id3Name = id3Name ?? string.Empty;
            Id3Value = id3Value ?? string.Empty;
            MolarMass = molarMass;
            Purity = purity;
        }

        /// <summary>
        /// Attached substance name.
        /// </summary>
        public string SubstanceName { get; private set; }
        /// <summary>
        /// Substance lot identifier.
        /// </summary>
        public string LotId { get; private set; }
        /// <summary>
        /// Remaining quantity of substance in the head. Should be given in the unit of <see cref="RemainingQuantityWithUnit"/>.
        /// </summary>
        public decimal RemainingQuantity { get; private set; }

        /// <summary>
        /// Gets the remaining quantity with the unit of its equipment profile.
        /// </summary>
        public abstract Weight RemainingQuantityWithUnit
        {
            // Each derived class supplies the unit. RemainingQuantity itself carries no unit.
            get;
        }

        /// <summary>
        /// The date the substance has been put in the head (and therefore it becomes operational).
        /// </summary>
        public DateTime HeadFillingDate { get; private set; }
        /// <summary>
        /// Expiry date of substance.
        /// </summary>
        public DateTime ExpiryDate { get; private set; }
        /// <summary>
        /// Substance quantity that has been put in the head.
        /// </summary>
        public decimal FilledUpQuantity { get; private set; }
        /// <summary>
        /// Complementary substance id 1 name (optional).
        /// </summary>
        public string Id1Name { get; private set; }
        /// <summary>
        /// Complementary substance id 1 value (optional).
        /// </summary>
        public string Id1Value { get; private set; }
        /// <summary>
        /// Complementary substance id 2 name (optional).
        /// </summary>
        public string Id2Name { get; private set; }
        /// <summary>
        /// Complementary substance id 2 value (optional).
        /// </summary>
        public string Id2Value { get; private set; }
        /// <summary>
        /// Complementary substance id 3 name (optional).
        /// </summary>
        public string Id3Name { get; private set; }
        /// <summary>
        /// Complementary substance id 3 value (optional).
        /// </summary>
        public string Id3Value { get; private set; }
        /// <summary>
        /// Substance molar mass (optional).
        /// </summary>
        public decimal? MolarMass { get; private set; }
        /// <summary>
        /// Substance purity (optional).
        /// </summary>
        public decimal? Purity { get; private set; }
    }
}
