/*
 * Puts label field IDs into one fixed order that does not depend on the order they are given in.
 * The public SortOrder sequence defines that order. On the first call to GetSortedLabelFieldIds,
 * that sequence is turned into a private ID-to-position table. Every later call reuses the table.
 * Each input ID is mapped to its position, the IDs are ordered by those positions, and the result
 * is returned as a new array. Because of this, two inputs with the same IDs in different orders
 * give equal outputs.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Linq;
  using PRIRONOR.DaVinci.Base.Collections;
  using PRIRONOR.Spectra.BaseFramework;
  using PRIRONOR.Spectra.Communication;

  /// <summary>
  /// This class always sorts label field IDs in same way
  /// independent of call order. E.g. the call GetSortedLabelFieldIds(new [] {LabelFieldId.Weight, LabelFieldId.MethodName})
  /// gives the same output as GetSortedLabelFieldIds(new [] {LabelFieldId.MethodName, LabelFieldId.Weight}).
  /// </summary>
  public static class LabelFieldIdSorter
  {
    /// <summary>
    /// Cache that maps each LabelFieldId to its position in SortOrder. It stays null until the
    /// first call to GetSortedLabelFieldIds builds it, and it is kept for the rest of the process.
    /// Any ID that is absent from SortOrder is also absent here, so such an ID cannot be sorted.
    /// </summary>
    private static Dictionary<LabelFieldId, int> _lookupSortIndexById = null;

    /// <summary>
    /// This table defines the order of the <see cref="LabelFieldId"/>s, which is always constant, therefore
    /// <see cref="GetSortedLabelFieldIds"/> will always sort them in same order.
    /// </summary>
    [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "Value is immutable.")]
    public static readonly IEnumerable<LabelFieldId> SortOrder = new[]
                                                                 {
                                                                   LabelFieldId.Empty, 
                                                                   LabelFieldId.LabelCounter,
                                                                   LabelFieldId.PrintDateTime,
                                                                   LabelFieldId.CurrentUser,
                                                                   LabelFieldId.MethodName,
                                                                   LabelFieldId.TaskId1,
                                                                   LabelFieldId.TaskId2,
                                                                   LabelFieldId.TaskId3,
                                                                   LabelFieldId.CurrentFlaskVolume,
                                                                   LabelFieldId.ExpiryDate,
                                                                   LabelFieldId.ProductionDate,
                                                                   LabelFieldId.SolutionExpiryDate,
                                                                   LabelFieldId.SolutionProductionDate,
                                                                   LabelFieldId.NumberOfItemsUsedForStatistics,
                                                                   LabelFieldId.Sum,
                                                                   LabelFieldId.Average,
                                                                   LabelFieldId.Minimum,
                                                                   LabelFieldId.Maximum,
                                                                   LabelFieldId.Range,
                                                                   LabelFieldId.StandardDeviation,
                                                                   LabelFieldId.RelativeStandardDeviation,
                                                                   LabelFieldId.NumberOfItemsBelowLowerTolerance,
                                                                   LabelFieldId.NumberOfItemsAboveUpperTolerance,
                                                                   LabelFieldId.AverageDosingTime,
                                                                   LabelFieldId.DosingHeadInfoSubstance,
                                                                   LabelFieldId.DosingHeadInfoLotId,
                                                                   LabelFieldId.DosingHeadInfoId1,
                                                                   LabelFieldId.DosingHeadInfoId2,
                                                                   LabelFieldId.DosingHeadInfoId3,
                                                                   LabelFieldId.DosingHeadInfoExpiryDate,
                                                                   LabelFieldId.DosingHeadInfoFillingDate,
                                                                   LabelFieldId.SoluteDosingHeadInfoSubstance,
                                                                   LabelFieldId.SoluteDosingHeadInfoLotId,
                                                                   LabelFieldId.SoluteDosingHeadInfoId1,
                                                                   LabelFieldId.SoluteDosingHeadInfoId2,
                                                                   LabelFieldId.SoluteDosingHeadInfoId3,
                                                                   LabelFieldId.SoluteDosingHeadInfoExpiryDate,
                                                                   LabelFieldId.SoluteDosingHeadInfoFillingDate,
                                                                   LabelFieldId.SoluteDosingHeadInfoMolarMass,
                                                                   LabelFieldId.SoluteDosingHeadInfoPurity,
                                                                   LabelFieldId.SoluteDosingHeadInfoLiquidDensity,
                                                                   LabelFieldId.SolventDosingHeadInfoSubstance,
                                                                   LabelFieldId.SolventDosingHeadInfoLotId,
                                                                   LabelFieldId.SolventDosingHeadInfoId1,
                                                                   LabelFieldId.SolventDosingHeadInfoId2,
                                                                   LabelFieldId.SolventDosingHeadInfoId3,
                                                                   LabelFieldId.SolventDosingHeadInfoExpiryDate,
                                                                   LabelFieldId.SolventDosingHeadInfoFillingDate,
                                                                   LabelFieldId.SolventDosingHeadInfoMolarMass,
                                                                   LabelFieldId.SolventDosingHeadInfoPurity,
                                                                   LabelFieldId.SolventDosingHeadInfoLiquidDensity,
                                                                   LabelFieldId.ResultId1,
                                                                   LabelFieldId.ResultId2,
                                                                   LabelFieldId.ResultId3,
                                                                   LabelFieldId.SamplePosition,
                                                                   LabelFieldId.SolutionSamplePosition,
                                                                   LabelFieldId.QuickState,
                                                                   LabelFieldId.MolMass,
                                                                   LabelFieldId.Purity,
                                                                   LabelFieldId.SubstanceAmount,
                                                                   LabelFieldId.Concentration,
                                                                   LabelFieldId.ReferenceNumberOfPieces,
                                                                   LabelFieldId.ReferenceAverageWeightForOnePiece,
                                                                   LabelFieldId.Density,
                                                                   LabelFieldId.Factor,
                                                                   LabelFieldId.SolutionActualConcentration,
                                                                   LabelFieldId.SolutionVolumetricConcentration,
                                                                   LabelFieldId.SolutionConcentrationToleranceState,
                                                                   LabelFieldId.SolutionTargetConcentration,
                                                                   LabelFieldId.SolutionDilutionFactor,
                                                                   LabelFieldId.SolutionConcentrationTolerance,
                                                                   LabelFieldId.SolutionActualWeight,
                                                                   LabelFieldId.SolutionTargetWeight,
                                                                   LabelFieldId.SolutionDensity,
                                                                   LabelFieldId.Weight,
                                                                   LabelFieldId.TareWeight,
                                                                   LabelFieldId.DosingDuration,
                                                                   LabelFieldId.InTolerance,
                                                                   LabelFieldId.TargetWeight,
                                                                   LabelFieldId.UpperTolerance,
                                                                   LabelFieldId.LowerTolerance,
                                                                   LabelFieldId.SoluteWeight,
                                                                   LabelFieldId.SoluteTareWeight,
                                                                   LabelFieldId.SoluteMolMass,
                                                                   LabelFieldId.SolutePurity,
                                                                   LabelFieldId.SoluteDosingDuration,
                                                                   LabelFieldId.SoluteToleranceState,
                                                                   LabelFieldId.SoluteTargetWeight,
                                                                   LabelFieldId.SoluteLowerTolerance,
                                                                   LabelFieldId.SoluteUpperTolerance,
                                                                   LabelFieldId.SolventWeight,
                                                                   LabelFieldId.SolventTareWeight,
                                                                   LabelFieldId.SolventDosingDuration,
                                                                   LabelFieldId.SolventTargetWeight
                                                                 };

    /// <summary>
    /// Gets the sorted label field IDs given a list of unsorted ones.
    /// </summary>
    /// <param name="labelFieldIds">The label field IDs to sort.</param>
    /// <returns>The sorted label field IDs.</returns>
    public static IEnumerable<LabelFieldId> GetSortedLabelFieldIds(IEnumerable<LabelFieldId> labelFieldIds)
    {
      // The argument check runs before the lookup table is built. A null argument therefore ends
      // the call without building the table.
      ParameterHelper.ThrowIfNull(labelFieldIds, nameof(labelFieldIds));

      // The table is built only once, on first use. Every call after that skips this block and
      // reads the same dictionary, so the cost of walking SortOrder is paid a single time rather
      // than on each sort.
      if (_lookupSortIndexById == null)
      {
        // The table is assigned to the field before it is filled. The following line adds to it
        // through the field, so the assignment has to come first.
        _lookupSortIndexById = new Dictionary<LabelFieldId, int>();
        // Stores the index handed with each SortOrder entry as that ID's sort key. The first
        // entry, Empty, gets 0 and LabelCounter gets 1. Dictionary.Add throws if a key is already
        // present. SortOrder must therefore list each ID at most once, or building the table
        // fails. Adding, removing or reordering entries in SortOrder changes the keys, and with
        // them the output order of every call.
        SortOrder.DoForEach((labelFieldId, i) => _lookupSortIndexById.Add(labelFieldId, i));
      }

      // Each input ID is paired with its cached index, the pairs are ordered by that index, and
      // the IDs are read back out. As a worked example, take the input {Weight, MethodName}. The
      // pairs are (Weight, 74) and (MethodName, 4), so ordering gives {MethodName, Weight}. The
      // input {MethodName, Weight} gives the same result. The dictionary indexer throws
      // KeyNotFoundException for an ID that is not listed in SortOrder. Duplicate IDs are not
      // removed: they get equal keys and, because OrderBy is a stable sort, they end up next to
      // each other. Passing {Weight, Weight, Empty} yields {Empty, Weight, Weight}. ToArray
      // enumerates the input exactly once and forces every lookup to happen inside this call. Any
      // missing-ID exception is therefore raised here and not later, when the caller enumerates
      // the result. An empty input produces an empty array.
      var sortedLabelFieldIds = labelFieldIds.Select(labelFieldId => new KeyValuePair<LabelFieldId, int>(labelFieldId, _lookupSortIndexById[labelFieldId])).OrderBy(keyValuePair => keyValuePair.Value).Select(keyValuePair => keyValuePair.Key).ToArray();
      // The array is built fresh on each call, so callers do not share the result with one another
      // or with the lookup table. It is exposed only as IEnumerable.
      return sortedLabelFieldIds;
    }
  }
}
