/*
 * Holds the contents of a powder dosing head tag as a value that is not altered after
 * construction: a substance record passed to DosingHeadSubstanceData, plus two pairs of dosage
 * counters. The pairs are QuantosDosingLimit/QuantosRemainingDosages and
 * DosingLimit/NumberOfDosages. Every change builds a new instance through the single constructor,
 * so callers chain Change* calls and keep the last result.
 * UpdateDosageCounterForXprAndXpeWithOneDosage records one dosage in both pairs. The two
 * Synchronize methods copy usage or limits from one pair onto the other. CopyFrom merges another
 * instance while carrying over this one's usage and quantities.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using PRIRONOR.DaVinci.Devices.Utilities;


namespace PRIRONOR.DaVinci.BusinessLogic.Rfid.TagData
{
    /// <summary>
    /// The four counter properties have private setters that only the constructor assigns. The
    /// Quantos pair counts down (remaining dosages), while the other pair counts up (dosages done).
    /// </summary>
    public class PowderDosingHeadSubstanceData : DosingHeadSubstanceData
    {
        /// <summary>
        /// SynchronizeXpeDosingLimitAndRemainingDosagesWithXprDosingLimit caps the Quantos limit at
        /// this value. SynchronizeXprDosingLimitAndNumberOfDosagesWithXpeValues uses it to decide
        /// whether a limit or a count may be overwritten.
        /// </summary>
        public const uint MaxQuantosDosingLimit = 999;

        /// <summary>
        /// The first fourteen arguments go unchanged to the base constructor. The four counters are
        /// stored without any range check, so QuantosRemainingDosages may exceed QuantosDosingLimit
        /// and NumberOfDosages may exceed DosingLimit; this is why the methods below clamp before
        /// subtracting.
        /// </summary>
        public PowderDosingHeadSubstanceData(string substanceName,
            string lotId,
            decimal remainingQuantity,
            DateTime headFillingDate,
            DateTime expiryDate,
            decimal filledUpQuantity,
            string id1Name,
            string id1Value,
            string id2Name,
            string id2Value,
            string id3Name,
            string id3Value,
            decimal? molarMass,
            decimal? purity,
            uint quantosDosingLimit,
            uint quantosRemainingDosages,
            uint dosingLimit,
            uint numberOfDosages) :
                base(substanceName,
                    lotId,
                    remainingQuantity,
                    headFillingDate,
                    expiryDate,
                    filledUpQuantity,
                    id1Name,
                    id1Value,
                    id2Name,
                    id2Value,
                    id3Name,
                    id3Value,
                    molarMass,
                    purity)
        {
            QuantosDosingLimit = quantosDosingLimit;
            QuantosRemainingDosages = quantosRemainingDosages;
            DosingLimit = dosingLimit;
            NumberOfDosages = numberOfDosages;
        }

        // Xpr related stuff
        public uint QuantosDosingLimit { get; private set; }

        /// <summary>
        /// UpdateDosageCounterForXprAndXpeWithOneDosage stops decrementing this at zero, and
        /// CopyFrom and SynchronizeXpr... clamp it to QuantosDosingLimit before subtracting.
        /// </summary>
        public uint QuantosRemainingDosages { get; private set; }

        // Xpe related stuff
        public uint DosingLimit { get; private set; }

        /// <summary>
        /// Counts up with each dosage. RemainingDosages derives from it, and SynchronizeXpr... may
        /// overwrite it with the usage taken from the Quantos pair.
        /// </summary>
        public uint NumberOfDosages { get; private set; }

        /// <summary>
        /// Null when DosingLimit is 0, the same case in which
        /// UpdateDosageCounterForXprAndXpeWithOneDosage falls back to 50000. Otherwise the count is
        /// clamped to the limit so the unsigned result cannot wrap: limit 50 with 10 dosages gives
        /// 40, and limit 50 with 60 dosages gives 0.
        /// </summary>
        public uint? RemainingDosages => DosingLimit > 0 ? DosingLimit - Math.Min(NumberOfDosages, DosingLimit) : (uint?)null;

        /// <summary>
        /// Builds a merged instance. Substance name, lot id, dates, ids, molar mass and purity come
        /// from source. RemainingQuantity, FilledUpQuantity and NumberOfDosages stay from this
        /// instance. The Quantos pair is rebuilt so that the usage recorded here is carried over
        /// onto the source's limit.
        /// </summary>
        public PowderDosingHeadSubstanceData CopyFrom(PowderDosingHeadSubstanceData source)
        {
            // Dosages already used on this head. Remaining is clamped to the limit first, so this
            // unsigned subtraction cannot wrap.
            uint numberOfUsedDosages = QuantosDosingLimit - Math.Min(QuantosRemainingDosages, QuantosDosingLimit);

            uint quantosDosingLimit = source.QuantosDosingLimit;
            uint quantosRemainingDosages;
            uint dosingLimit = source.DosingLimit;

            // When the source limit is smaller than the usage already recorded here, the limit is
            // raised to that usage so no negative remainder arises. Example: this instance has
            // limit 50 and remaining 40 (10 used), and source has limit 5; the result is limit 10,
            // remaining 0 and DosingLimit 10.
            if (quantosDosingLimit < numberOfUsedDosages)
            {
                quantosDosingLimit = numberOfUsedDosages;
                quantosRemainingDosages = 0;
                dosingLimit = numberOfUsedDosages;
            }
            else
            {
                // With 10 used and a source limit of 100, the result has remaining 90, and
                // DosingLimit is taken from source unchanged.
                quantosRemainingDosages = quantosDosingLimit - numberOfUsedDosages;
            }

            // RemainingQuantity, FilledUpQuantity and NumberOfDosages are read from this instance
            // here, not from source.
            var copyTarget = new PowderDosingHeadSubstanceData(source.SubstanceName,
                                                                source.LotId,
                                                                RemainingQuantity,
                                                                source.HeadFillingDate,
                                                                source.ExpiryDate,
                                                                FilledUpQuantity,
                                                                source.Id1Name,
                                                                source.Id1Value,
                                                                source.Id2Name,
                                                                source.Id2Value,
                                                                source.Id3Name,
                                                                source.Id3Value,
                                                                source.MolarMass,
                                                                source.Purity,
                                                                quantosDosingLimit,
                                                                quantosRemainingDosages,
                                                                dosingLimit,
                                                                NumberOfDosages);

            return copyTarget;
        }

        /// <summary>
        /// Like every Change* method below, this returns a new instance that differs only in the
        /// named field and leaves the current one as it was. The result must be kept, because
        /// discarding it loses the change.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeSubstanceName(string substanceName)
        {
            return new PowderDosingHeadSubstanceData(substanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeLotId(string lotId)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            lotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// Only RemainingQuantity is replaced; FilledUpQuantity is left as it was and is not
        /// compared with the new value.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeRemainingQuantity(decimal remainingQuantity)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            remainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeHeadFillingDate(DateTime headFillingDate)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            headFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// ExpiryDate is replaced on its own; no ordering against HeadFillingDate is checked here.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeExpiryDate(DateTime expiryDate)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            expiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeFilledUpQuantity(decimal filledUpQuantity)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            filledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId1Name(string id1Name)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId1Value(string id1Value)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId2Name(string id2Name)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId2Value(string id2Value)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId3Name(string id3Name)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeId3Value(string id3Value)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangeMolarMass(decimal? molarMass)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            molarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        public PowderDosingHeadSubstanceData ChangePurity(decimal? purity)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// Only the limit is replaced; QuantosRemainingDosages stays as it was. A caller changing
        /// the limit also sets the remainder, as SynchronizeXpe... does with two chained calls.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeQuantosDosingLimit(uint quantosDosingLimit)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            quantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// Accepts any value, including one above QuantosDosingLimit. The clamps in CopyFrom and
        /// SynchronizeXpr... deal with that case when usage is derived.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeQuantosRemainingDosages(uint quantosRemainingDosages)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            quantosRemainingDosages,
                                            DosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// Changing the limit also changes the derived RemainingDosages. For example, lowering it
        /// from 50 to 5 with 10 dosages recorded gives 0, not a wrapped value.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeDosingLimit(uint dosingLimit)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            dosingLimit,
                                            NumberOfDosages);
        }

        /// <summary>
        /// The new count is not checked against DosingLimit; RemainingDosages clamps it when read.
        /// </summary>
        public PowderDosingHeadSubstanceData ChangeNumberOfDosages(uint numberOfDosages)
        {
            return new PowderDosingHeadSubstanceData(SubstanceName,
                                            LotId,
                                            RemainingQuantity,
                                            HeadFillingDate,
                                            ExpiryDate,
                                            FilledUpQuantity,
                                            Id1Name,
                                            Id1Value,
                                            Id2Name,
                                            Id2Value,
                                            Id3Name,
                                            Id3Value,
                                            MolarMass,
                                            Purity,
                                            QuantosDosingLimit,
                                            QuantosRemainingDosages,
                                            DosingLimit,
                                            numberOfDosages);
        }

        /// <summary>
        /// Increments the 'Xpe number of dosages' by one if is doesn't exceed the maximum of allowed dosages
        /// and decrements the Xpr dosages by one.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpe")]
        public PowderDosingHeadSubstanceData UpdateDosageCounterForXprAndXpeWithOneDosage()
        {
            // Assigning this copies nothing. Because each Change* call returns a new instance,
            // reassigning copy leaves this instance untouched.
            var copy = this;

            // A DosingLimit of 0 falls back to a ceiling of 50000 for the count.
            uint maximumAmountOfDosages = DosingLimit > 0 ? DosingLimit : 50000;

            // Increment number of dosages so far, if limit not reached.
            if (copy.NumberOfDosages < maximumAmountOfDosages)
            {
                // With DosingLimit 50, a count of 49 becomes 50, while a count of 50 stays at 50.
                copy = copy.ChangeNumberOfDosages(copy.NumberOfDosages + 1);
            }

            // Decrement number of dosages left, as this dosage has been "consumed".
            if (copy.QuantosRemainingDosages > 0)
            {
                // The zero check keeps the unsigned decrement from wrapping. At 0 the Quantos
                // remainder stays 0 even though the count above may still grow.
                copy = copy.ChangeQuantosRemainingDosages(copy.QuantosRemainingDosages - 1);
            }

            return copy;
        }

        /// <summary>
        /// Takes the dosing limit and the remaining number of dosages from the Xpr Tag to determine the usage
        /// count of the Xpr and sets the dosing limit and the number of dosages on the Xpe Tag corresponding to
        /// the values determined from the Xpr usage.
        ///
        /// e.g.
        /// Xpr Dosing Limit = 50
        /// Xpr Remaining Dosages = 40 (10 out of 50 have been used)
        ///
        /// Xpe Dosing Limit = 100
        /// Xpe Number of Dosages = 0
        ///
        /// will result in the following values:
        /// Xpr limit == Xpe limit == 50
        /// Xpe number of dosages == 10
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpe")]
        public PowderDosingHeadSubstanceData SynchronizeXprDosingLimitAndNumberOfDosagesWithXpeValues()
        {
            var copy = this;

            // Both limits are captured before the clamp below. The clamp changes only the
            // remainder, so these values still match the instance's limits.
            uint quantosDosingLimit = copy.QuantosDosingLimit;
            uint dosingLimit = copy.DosingLimit;
            // Clamping the remainder to the limit keeps the subtraction below from wrapping; limit
            // 50 with remaining 60 yields 0 used.
            if (copy.QuantosRemainingDosages > copy.QuantosDosingLimit)
            {
                copy = copy.ChangeQuantosRemainingDosages(copy.QuantosDosingLimit);
            }
            // Usage taken from the Quantos pair: limit 50 and remaining 40 give 10.
            uint numberOfDosages = copy.QuantosDosingLimit - copy.QuantosRemainingDosages;
            uint oldNumberOfDosages = copy.NumberOfDosages;

            // The limit is copied only when DosingLimit is non-zero, differs from the Quantos
            // limit, and at least one of the two is below 999. So 50 versus 100 becomes 50, 999
            // versus 1500 is left alone, and a DosingLimit of 0 is never replaced.
            if ((dosingLimit > 0) && (quantosDosingLimit != dosingLimit) &&
                    ((quantosDosingLimit < MaxQuantosDosingLimit) || (dosingLimit < MaxQuantosDosingLimit)))
            {
                copy = copy.ChangeDosingLimit(quantosDosingLimit);
            }

            // The count is overwritten only when it differs and the current count is at most 999.
            // A current count of 1200 is kept even if the Quantos pair shows fewer dosages.
            if ((numberOfDosages != oldNumberOfDosages) && (oldNumberOfDosages <= MaxQuantosDosingLimit))
            {
                copy = copy.ChangeNumberOfDosages(numberOfDosages);
            }

            return copy;
        }

        /// <summary>
        /// Sets the Xpr dosing limit to the Xpe dosing limit, capped at MaxQuantosDosingLimit.
        /// Also sets the Xpr remaining dosages correctly.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Xpe")]
        public PowderDosingHeadSubstanceData SynchronizeXpeDosingLimitAndRemainingDosagesWithXprDosingLimit()
        {
            var copy = this;

            var newQuantosLimit = copy.DosingLimit;
            // Usage according to the Quantos pair: limit 50 and remaining 40 give 10.
            var numberOfDosages = copy.QuantosDosingLimit - copy.QuantosRemainingDosages;

            // Throws instead of returning an instance whose limit is below its recorded usage, for
            // example DosingLimit 5 with 10 used.
            if (newQuantosLimit < numberOfDosages)
            {
                throw new InvalidOperationException("Dosing limit cannot be smaller than number of dosages");
            }
            // DosingLimit 1500 with 10 used gives a Quantos limit of 999 and remaining 989.
            if (newQuantosLimit > MaxQuantosDosingLimit)
            {
                newQuantosLimit = MaxQuantosDosingLimit;
            }

            // The remainder keeps the usage unchanged under the new limit: DosingLimit 100 with 10
            // used gives remaining 90.
            var newRemainingDosages = newQuantosLimit - numberOfDosages;

            // When the capped limit already equals the Quantos limit, neither value is written and
            // the instance comes back unchanged.
            if (newQuantosLimit != copy.QuantosDosingLimit)
            {
                // Both values change together so that limit minus remaining still equals the usage
                // computed above.
                copy = copy.ChangeQuantosDosingLimit(newQuantosLimit);
                copy = copy.ChangeQuantosRemainingDosages(newRemainingDosages);
            }

            return copy;
        }

        /// <summary>
        /// Reports RemainingQuantity as a Weight in kilograms, built through Weight.Create.
        /// </summary>
        public override Weight RemainingQuantityWithUnit => Weight.Create(RemainingQuantity, 2, Devices.MtRpc.Weighing.WeightUnit.kg);
    }
}
