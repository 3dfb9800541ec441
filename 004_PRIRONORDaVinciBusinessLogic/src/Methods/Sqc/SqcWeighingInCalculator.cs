/*
 * Classifies a net weight for statistical quality control against a target weight, using an inner
 * pair of tolerances and an optional outer pair. The tolerance getters read the SQC item template
 * from Configuration, turn each template tolerance into a value through CalculateTolerance, and
 * cache it under Lock. The outer absolute bounds subtract those values from TargetWeight or add
 * them to it. CalculateSqcToleranceState uses the bounds directly to return Ok, Marginal or NotOk.
 * CalculateSqcToleranceBand works only after PrepareSqcToleranceBandCalculation has built the band
 * list, which needs Configuration and TargetWeight to be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals.Statistics;
using PRIRONOR.DaVinci.BusinessLogic.Weighing;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc
{
    public class SqcWeighingInCalculator : WeighingInCalculator, ISqcWeighingInCalculator
    {
        /// <summary>
        /// Set only by PrepareSqcToleranceBandCalculation; it stays null until then, and
        /// CalculateSqcToleranceBand rejects a null list.
        /// </summary>
        private IEnumerable<SqcToleranceBand> _toleranceBands;

        public SqcWeighingInCalculator(decimal? maximumWeight)
            : base(maximumWeight)
        {
        }

        /// <summary>
        /// Builds the band list from the target and tolerances as they are when called; nothing
        /// else in this class assigns the list, so it must be called again after they change.
        /// </summary>
        public void PrepareSqcToleranceBandCalculation()
        {
            // Configuration is required because the tolerance getters cast it to the SQC item, and
            // TargetWeight because every tolerance is derived from it.
            if (Configuration == null || TargetWeight == null ||
                (LowerToleranceAbsolute == null && UpperTolerance == null))
            {
                throw new InvalidOperationException("Configuration, TargetWeight and at least one tolerance must be set!");
            }

            var virtualAbsoluteToleranceCalculator = new VirtualAbsoluteToleranceCalculator(TargetWeight, LowerToleranceAbsolute, UpperToleranceAbsolute, SecondLowerToleranceAbsolute, SecondUpperToleranceAbsolute);
            // The five values are passed in the order second lower, lower, target, upper, second
            // upper.
            _toleranceBands = SqcToleranceBandsCreator.CreateWithNominalAsBoundary(virtualAbsoluteToleranceCalculator.CalculateVirtualAbsoluteSecondLowerTolerance().Value, virtualAbsoluteToleranceCalculator.CalculateVirtualAbsoluteLowerTolerance().Value, TargetWeight.Value, virtualAbsoluteToleranceCalculator.CalculateVirtualAbsoluteUpperTolerance().Value, virtualAbsoluteToleranceCalculator.CalculateVirtualAbsoluteSecondUpperTolerance().Value);
        }

        /// <summary>
        /// Outer lower bound is the target minus the second lower tolerance, e.g. target 100 g and
        /// tolerance 10 g give 90 g; it is null when either value is missing, which leaves the
        /// outer check open below.
        /// </summary>
        private decimal? SecondLowerToleranceAbsolute
        {
            get
            {
                lock (Lock)
                {
                    var targetWeight = TargetWeight;
                    var secondLowerTolerance = SecondLowerTolerance;

                    return (targetWeight == null || secondLowerTolerance == null) ? null : targetWeight - secondLowerTolerance;
                }
            }
        }

        /// <summary>
        /// Mirrors the lower bound: target plus the second upper tolerance, e.g. 100 + 10 = 110 g;
        /// null leaves the outer check open above.
        /// </summary>
        private decimal? SecondUpperToleranceAbsolute
        {
            get
            {
                lock (Lock)
                {
                    var targetWeight = TargetWeight;
                    var secondUpperTolerance = SecondUpperTolerance;

                    return (targetWeight == null || secondUpperTolerance == null) ? null : targetWeight + secondUpperTolerance;
                }
            }
        }

        /// <summary>
        /// Converts to grams inside Lock so the conversion and all tolerance reads see the same
        /// calculator state; lock is re-entrant, so the nested getters that lock again do not
        /// block.
        /// </summary>
        public SqcToleranceState CalculateSqcToleranceState(decimal netWeightValue, WeightUnit resultWeightUnit)
        {
            lock (Lock)
            {
                return CalculateSqcToleranceState(ConvertNetWeightToGram(netWeightValue, resultWeightUnit));
            }
        }

        public SqcToleranceBandName CalculateSqcToleranceBand(decimal netWeightValue, WeightUnit resultWeightUnit)
        {
            if (_toleranceBands == null)
            {
                throw new InvalidOperationException("PrepareSqcToleranceBandCalculation needs to be called first!");
            }

            var netWeightInGram = ConvertNetWeightToGram(netWeightValue, resultWeightUnit);

            // Bands are tested in the order the creator returned them and the first match wins;
            // LINQ First throws InvalidOperationException if no band accepts the weight.
            return _toleranceBands.First((toleranceBand) => toleranceBand.CheckIsValueInToleranceBand(netWeightInGram)).Name;
        }

        /// <summary>
        /// The inner bounds decide first: a weight inside them is Ok, and a weight outside them on
        /// a side with no outer bound is NotOk; otherwise the outer pair decides between Marginal
        /// and NotOk. With inner 95–105 g and outer 90–110 g, 95 is Ok because both ends are
        /// inclusive, 92 is Marginal, and 88 and 112 are NotOk.
        /// </summary>
        private SqcToleranceState CalculateSqcToleranceState(decimal netWeightValueInGram)
        {
            var lowerTolerance = LowerToleranceAbsolute;
            var upperTolerance = UpperToleranceAbsolute;
            var secondLowerTolerance = SecondLowerToleranceAbsolute;
            var secondUpperTolerance = SecondUpperToleranceAbsolute;
            
            var interimResult = CheckTolerance(lowerTolerance,
                upperTolerance,
                true,
                true,
                netWeightValueInGram);

            if (interimResult == SqcInterimToleranceState.InTolerance)
            {
                return SqcToleranceState.Ok;
            }

            // Only the side that was missed matters here: a weight below the lower bound with no
            // outer lower bound fails even if an outer upper bound exists.
            if (interimResult == SqcInterimToleranceState.BelowTolerance &&
                secondLowerTolerance == null)
            {
                return SqcToleranceState.NotOk;
            }

            if (interimResult == SqcInterimToleranceState.AboveTolerance &&
                secondUpperTolerance == null)
            {
                return SqcToleranceState.NotOk;
            }

            var interimResultSecondTolerance = CheckTolerance(secondLowerTolerance,
                secondUpperTolerance,
                true,
                true,
                netWeightValueInGram);

            if (interimResultSecondTolerance == SqcInterimToleranceState.InTolerance)
            {
                return SqcToleranceState.Marginal;
            }

            return SqcToleranceState.NotOk;
        }

        /// <summary>
        /// Reports which side a weight falls out of and treats a null bound as open; the flags
        /// choose an inclusive (&lt;=) or strict (&lt;) comparison, and every call here passes true
        /// for both.
        /// </summary>
        private static SqcInterimToleranceState CheckTolerance(decimal? lowerTolerance,
            decimal? upperTolerance,
            bool lowerToleranceWithEqualCheck,
            bool upperToleranceWithEqualCheck,
            decimal netWeightValueInGram)
        {
            bool lowerToleranceIsReached = false;

            if (lowerTolerance != null)
            {
                if ((lowerToleranceWithEqualCheck && lowerTolerance <= netWeightValueInGram) ||
                    (!lowerToleranceWithEqualCheck && lowerTolerance < netWeightValueInGram))
                {
                    lowerToleranceIsReached = true;
                }
            }

            bool upperToleranceIsReached = false;

            if (upperTolerance != null)
            {
                if ((upperToleranceWithEqualCheck && netWeightValueInGram <= upperTolerance) ||
                    (!upperToleranceWithEqualCheck && netWeightValueInGram < upperTolerance))
                {
                    upperToleranceIsReached = true;
                }
            }

            // Upper is tested before lower, so if a lower bound lies above the upper bound, a
            // weight that fails both is reported as AboveTolerance.
            if (!upperToleranceIsReached && upperTolerance != null)
            {
                return SqcInterimToleranceState.AboveTolerance;
            }

            if (!lowerToleranceIsReached && lowerTolerance != null)
            {
                return SqcInterimToleranceState.BelowTolerance;
            }

            return SqcInterimToleranceState.InTolerance;
        }
        
        /// <summary>
        /// Takes the lower tolerance from the SQC item template; the result, including null, is
        /// stored in Cache under its own key, so later reads return it without reading TargetWeight
        /// or the template again.
        /// </summary>
        protected override decimal? LowerTolerance
        {
            get
            {
                lock (Lock)
                {
                    object cachedValue;

                    if (Cache.TryGetValue("LowerTolerance", out cachedValue))
                    {
                        return (decimal?)cachedValue;
                    }

                    decimal? lowerToleranceAbsolute = null;
                    var itemTemplate = UnpackItemTemplate();

                    if (TargetWeight != null && itemTemplate.LowerTolerance != null)
                    {
                        lowerToleranceAbsolute = CalculateTolerance(TargetWeight.Value, itemTemplate.LowerTolerance.Value, itemTemplate.LowerTolerance.Unit);
                    }

                    // Add runs inside the same lock as TryGetValue, so no other thread holding
                    // Lock can insert the key between the lookup and the add.
                    Cache.Add("LowerTolerance", lowerToleranceAbsolute);
                    return lowerToleranceAbsolute;
                }
            }
        }

        protected override decimal? UpperTolerance
        {
            get
            {
                lock (Lock)
                {
                    object cachedValue;

                    if (Cache.TryGetValue("UpperTolerance", out cachedValue))
                    {
                        return (decimal?)cachedValue;
                    }

                    decimal? upperToleranceAbsolute = null;
                    var itemTemplate = UnpackItemTemplate();

                    if (TargetWeight != null && itemTemplate.UpperTolerance != null)
                    {
                        upperToleranceAbsolute = CalculateTolerance(TargetWeight.Value, itemTemplate.UpperTolerance.Value, itemTemplate.UpperTolerance.Unit);
                    }

                    Cache.Add("UpperTolerance", upperToleranceAbsolute);
                    return upperToleranceAbsolute;
                }
            }
        }

        /// <summary>
        /// Outer tolerances come only from the SQC template; they are cached like the inner ones
        /// and feed the outer absolute bounds.
        /// </summary>
        private decimal? SecondLowerTolerance
        {
            get
            {
                lock (Lock)
                {
                    object cachedValue;

                    if (Cache.TryGetValue("SecondLowerTolerance", out cachedValue))
                    {
                        return (decimal?)cachedValue;
                    }

                    decimal? lowerToleranceAbsolute = null;
                    var itemTemplate = UnpackItemTemplate();

                    if (TargetWeight != null && itemTemplate.SecondLowerTolerance != null)
                    {
                        lowerToleranceAbsolute = CalculateTolerance(TargetWeight.Value, itemTemplate.SecondLowerTolerance.Value, itemTemplate.SecondLowerTolerance.Unit);
                    }

                    Cache.Add("SecondLowerTolerance", lowerToleranceAbsolute);
                    return lowerToleranceAbsolute;
                }
            }
        }

        private decimal? SecondUpperTolerance
        {
            get
            {
                lock (Lock)
                {
                    object cachedValue;

                    if (Cache.TryGetValue("SecondUpperTolerance", out cachedValue))
                    {
                        return (decimal?)cachedValue;
                    }

                    decimal? upperToleranceAbsolute = null;
                    var itemTemplate = UnpackItemTemplate();

                    if (TargetWeight != null && itemTemplate.SecondUpperTolerance != null)
                    {
                        upperToleranceAbsolute = CalculateTolerance(TargetWeight.Value, itemTemplate.SecondUpperTolerance.Value, itemTemplate.SecondUpperTolerance.Unit);
                    }

                    Cache.Add("SecondUpperTolerance", upperToleranceAbsolute);
                    return upperToleranceAbsolute;
                }
            }
        }

        /// <summary>
        /// Both are direct casts: a Configuration that is not an ISqcWeighingItem, or an item
        /// template of another type, throws InvalidCastException, and a null Configuration fails
        /// with NullReferenceException on ItemTemplate.
        /// </summary>
        private ISqcWeighingItemTemplate UnpackItemTemplate()
        {
            var sqcWeighingItem = (ISqcWeighingItem)Configuration;
            return (ISqcWeighingItemTemplate)sqcWeighingItem.ItemTemplate;
        }
    }
}
