/*
 * Holds the substance record of a liquid dosing head. The constructor passes every shared field to
 * the base DosingHeadSubstanceData and keeps only Density itself, which only the constructor sets.
 * Each Change method builds a new instance that copies all current values except the one argument
 * it replaces, so callers chain these calls to derive modified copies and the instance they start
 * from is not modified. RemainingQuantityWithUnit turns the plain remaining quantity into a Weight
 * in grams each time it is read.
 */
using System;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.Devices.Utilities;

namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    public class LiquidDosingHeadSubstanceData : DosingHeadSubstanceData
    {
        /// <summary>
        /// Fourteen of the fifteen arguments go unchanged and in the same order to the base
        /// constructor; density is the only value stored here, and null is accepted for it.
        /// </summary>
        public LiquidDosingHeadSubstanceData(string substanceName, string lotId, decimal remainingQuantity, DateTime headFillingDate, DateTime expiryDate,
            decimal filledUpQuantity, string id1Name, string id1Value, string id2Name, string id2Value, string id3Name, string id3Value,
            decimal? molarMass, decimal? purity, decimal? density)
            : base(substanceName, lotId, remainingQuantity, headFillingDate, expiryDate, filledUpQuantity, id1Name, id1Value, id2Name, id2Value, id3Name, id3Value, molarMass, purity)
        {
            Density = density;
        }

        /// <summary>
        /// Nullable: LiquidDosingHeadSubstanceDataConverter reads a stored 0 as null and writes
        /// null as 0, so a density of exactly zero cannot survive a tag round trip.
        /// </summary>
        public decimal? Density { get; private set; }

        /// <summary>
        /// Example: ChangeSubstanceName("X").ChangeLotId("L1") gives an object that differs from
        /// the starting one only in those two fields, because every other constructor argument is
        /// taken from the current properties.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangeSubstanceName(string substanceName)
        {
            return new LiquidDosingHeadSubstanceData(substanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeLotId(string lotId)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, lotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        /// <summary>
        /// No range or sign check is made here; the value goes as is into the new object and is
        /// what RemainingQuantityWithUnit later reads.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangeRemainingQuantity(decimal remainingQuantity)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, remainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeHeadFillingDate(DateTime headFillingDate)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, headFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeExpiryDate(DateTime expiryDate)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, expiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        /// <summary>
        /// Nothing ties this value to RemainingQuantity; either can be changed without the other.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangeFilledUpQuantity(decimal filledUpQuantity)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, filledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId1Name(string id1Name)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId1Value(string id1Value)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId2Name(string id2Name)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId2Value(string id2Value)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, id2Value, Id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId3Name(string id3Name)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, id3Name, Id3Value, MolarMass, Purity, Density);
        }

        public LiquidDosingHeadSubstanceData ChangeId3Value(string id3Value)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, id3Value, MolarMass, Purity, Density);
        }

        /// <summary>
        /// Passing null clears the molar mass in the copy; the tag converter then stores it as 0.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangeMolarMass(decimal? molarMass)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, molarMass, Purity, Density);
        }

        /// <summary>
        /// Passing null clears the purity in the copy, in the same way as ChangeMolarMass.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangePurity(decimal? purity)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, purity, Density);
        }

        /// <summary>
        /// The only Change method for the value kept in this class rather than the base; all base
        /// values are copied from the current properties.
        /// </summary>
        public LiquidDosingHeadSubstanceData ChangeDensity(decimal? density)
        {
            return new LiquidDosingHeadSubstanceData(SubstanceName, LotId, RemainingQuantity, HeadFillingDate, ExpiryDate, FilledUpQuantity, Id1Name, Id1Value, Id2Name, Id2Value, Id3Name, Id3Value, MolarMass, Purity, density);
        }

        /// <summary>
        /// Built anew on every read from the current RemainingQuantity, always with WeightUnit.Gram
        /// and 2 as the second argument of Weight.Create.
        /// </summary>
        public override Weight RemainingQuantityWithUnit
        {
            get
            {
                return Weight.Create(RemainingQuantity, 2, WeightUnit.Gram);
            }
        }
    }
}
