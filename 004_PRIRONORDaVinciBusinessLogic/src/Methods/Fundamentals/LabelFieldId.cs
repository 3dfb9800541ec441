namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using PRIRONOR.DaVinci.BusinessLogic.Printing.Label;

    /// <summary>
    /// Contains all the possible method label fields.
    /// </summary>
    public enum LabelFieldId
    {
        /// <summary>
        /// The empty label field identifier.
        /// </summary>
        [EmptyLabelField]
        Empty = -1,

        /// <summary>
        /// The method name label field identifier.
        /// </summary>
        MethodName = 0,

        /// <summary>
        /// The TaskId1 label field identifier.
        /// </summary>
        TaskId1 = 1,

        /// <summary>
        /// The TaskId2 label field identifier.
        /// </summary>
        TaskId2 = 2,

        /// <summary>
        /// The TaskId3 label field identifier.
        /// </summary>
        TaskId3 = 3,

        /// <summary>
        /// The print date time label field identifier.
        /// </summary>
        [PrintDateTimeLabelField]
        PrintDateTime = 4,

        /// <summary>
        /// The current user label field identifier.
        /// </summary>
        [CurrentUserLabelField]
        CurrentUser = 5,

        /// <summary>
        /// The label counter label field identifier.
        /// </summary>
        [LabelCounterLabelField]
        LabelCounter = 6,

        /// <summary>
        /// The number of items used for statistics label field identifier.
        /// </summary>
        NumberOfItemsUsedForStatistics = 100,

        /// <summary>
        /// The sum label field identifier.
        /// </summary>
        Sum,

        /// <summary>
        /// The minimum label field identifier.
        /// </summary>
        Minimum,

        /// <summary>
        /// The maximum label field identifier.
        /// </summary>
        Maximum,

        /// <summary>
        /// The average label field identifier.
        /// </summary>
        Average,

        /// <summary>
        /// The standard deviation label field identifier.
        /// </summary>
        StandardDeviation,

        /// <summary>
        /// The relative standard deviation label field identifier.
        /// </summary>
        RelativeStandardDeviation,

        /// <summary>
        /// The number of items below lower tolerance label field identifier.
        /// </summary>
        NumberOfItemsBelowLowerTolerance,

        /// <summary>
        /// The number of items above upper tolerance label field identifier.
        /// </summary>
        NumberOfItemsAboveUpperTolerance,

        /// <summary>
        /// The range label field identifier.
        /// </summary>
        Range,

        /// <summary>
        /// The average dosing time label field identifier.
        /// </summary>
        AverageDosingTime,

        /// <summary>
        /// The current flask volume label field identifier.
        /// </summary>
        CurrentFlaskVolume = 120,

        /// <summary>
        /// The expiry date label field identifier.
        /// </summary>
        [DateTimeLabelField]
        ExpiryDate = 121,

        /// <summary>
        /// The production date label field identifier.
        /// </summary>
        [DateTimeLabelField]
        ProductionDate = 122,

        /// <summary>
        /// The solution expiry date label field identifier.
        /// </summary>
        [DateTimeLabelField]
        SolutionExpiryDate = 130,

        /// <summary>
        /// The solution production date label field identifier.
        /// </summary>
        [DateTimeLabelField]
        SolutionProductionDate = 131,

        /// <summary>
        /// The ResultId1 label field identifier.
        /// </summary>
        ResultId1 = 500,

        /// <summary>
        /// The ResultId2 label field identifier.
        /// </summary>
        ResultId2 = 501,

        /// <summary>
        /// The ResultId3 label field identifier.
        /// </summary>
        ResultId3 = 502,

        /// <summary>
        /// The weight label field identifier.
        /// </summary>
        Weight = 503,

        /// <summary>
        /// The tare weight label field identifier.
        /// </summary>
        TareWeight = 606,

        /// <summary>
        /// The quick state label field identifier.
        /// </summary>
        QuickState = 607,

        /// <summary>
        /// The target weight label field identifier.
        /// </summary>
        TargetWeight = 600,

        /// <summary>
        /// The upper tolerance label field identifier.
        /// </summary>
        UpperTolerance = 601,

        /// <summary>
        /// The lower tolerance label field identifier.
        /// </summary>
        LowerTolerance = 602,

        /// <summary>
        /// The in tolerance label field identifier.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", MessageId = "InTolerance")]
        InTolerance = 603,

        /// <summary>
        /// The molecular mass label field identifier.
        /// </summary>
        MolMass = 620,

        /// <summary>
        /// The purity label field identifier.
        /// </summary>
        Purity = 621,

        /// <summary>
        /// The substance amount label field identifier.
        /// </summary>
        SubstanceAmount = 622,

        /// <summary>
        /// The concentration label field identifier.
        /// </summary>
        Concentration = 623,

        /// <summary>
        /// The reference average weight for one piece label field identifier.
        /// </summary>
        ReferenceAverageWeightForOnePiece = 640,

        /// <summary>
        /// The reference number of pieces label field identifier.
        /// </summary>
        ReferenceNumberOfPieces = 641,

        /// <summary>
        /// The density label field identifier.
        /// </summary>
        Density = 660,

        /// <summary>
        /// The factor label field identifier.
        /// </summary>
        Factor = 661,

        /// <summary>
        /// The sample position label field identifier.
        /// </summary>
        SamplePosition = 670,

        /// <summary>
        /// The dosing duration label field identifier.
        /// </summary>
        DosingDuration = 671,

        /// <summary>
        /// The solute target weight label field identifier.
        /// </summary>
        SoluteTargetWeight = 680,

        /// <summary>
        /// The solvent target weight label field identifier.
        /// </summary>
        SolventTargetWeight,

        /// <summary>
        /// The solute upper tolerance label field identifier.
        /// </summary>
        SoluteUpperTolerance,

        /// <summary>
        /// The solute lower tolerance label field identifier.
        /// </summary>
        SoluteLowerTolerance,

        /// <summary>
        /// The solute tolerance state label field identifier.
        /// </summary>
        SoluteToleranceState,

        /// <summary>
        /// The solution target weight label field identifier.
        /// </summary>
        SolutionTargetWeight,

        /// <summary>
        /// The solution actual weight label field identifier.
        /// </summary>
        SolutionActualWeight,

        /// <summary>
        /// The solution target concentration label field identifier.
        /// </summary>
        SolutionTargetConcentration,

        /// <summary>
        /// The solution concentration tolerance label field identifier.
        /// </summary>
        SolutionConcentrationTolerance,

        /// <summary>
        /// The solution actual concentration label field identifier.
        /// </summary>
        SolutionActualConcentration,

        /// <summary>
        /// The solution concentration tolerance state label field identifier.
        /// </summary>
        SolutionConcentrationToleranceState,

        /// <summary>
        /// The solution volumetric concentration label field identifier.
        /// </summary>
        SolutionVolumetricConcentration,

        /// <summary>
        /// The solution density label field identifier.
        /// </summary>
        SolutionDensity,

        /// <summary>
        /// The solution sample position label field identifier.
        /// </summary>
        SolutionSamplePosition,

        /// <summary>
        /// The solute weight label field identifier.
        /// </summary>
        SoluteWeight,

        /// <summary>
        /// The solvent weight label field identifier.
        /// </summary>
        SolventWeight,

        /// <summary>
        /// The solute tare weight label field identifier.
        /// </summary>
        SoluteTareWeight,

        /// <summary>
        /// The solvent tare weight label field identifier.
        /// </summary>
        SolventTareWeight,

        /// <summary>
        /// The solute dosing duration label field identifier.
        /// </summary>
        SoluteDosingDuration,

        /// <summary>
        /// The solvent dosing duration label field identifier.
        /// </summary>
        SolventDosingDuration,

        /// <summary>
        /// The solute molar mass label field identifier.
        /// </summary>
        SoluteMolMass,

        /// <summary>
        /// The solute purity label field identifier.
        /// </summary>
        SolutePurity,

        /// <summary>
        /// The solution dilution factor label field identifier.
        /// </summary>
        SolutionDilutionFactor,

        /// <summary>
        /// The dosing head info substance label field identifier.
        /// </summary>
        DosingHeadInfoSubstance = 800,

        /// <summary>
        /// The dosing head info lot id label field identifier.
        /// </summary>
        DosingHeadInfoLotId,

        /// <summary>
        /// The dosing head info filling date label field identifier.
        /// </summary>
        DosingHeadInfoFillingDate,

        /// <summary>
        /// The dosing head info expiry date label field identifier.
        /// </summary>
        DosingHeadInfoExpiryDate,

        /// <summary>
        /// The dosing head info Id1 label field identifier.
        /// </summary>
        DosingHeadInfoId1,

        /// <summary>
        /// The dosing head info Id2 label field identifier.
        /// </summary>
        DosingHeadInfoId2,

        /// <summary>
        /// The dosing head info Id3 label field identifier.
        /// </summary>
        DosingHeadInfoId3,

        /// <summary>
        /// The solute dosing head info substance label field identifier.
        /// </summary>
        SoluteDosingHeadInfoSubstance = 820,

        /// <summary>
        /// The solute dosing head info lot id label field identifier.
        /// </summary>
        SoluteDosingHeadInfoLotId,

        /// <summary>
        /// The solute dosing head info filling date label field identifier.
        /// </summary>
        SoluteDosingHeadInfoFillingDate,

        /// <summary>
        /// The solute dosing head info expiry date label field identifier.
        /// </summary>
        SoluteDosingHeadInfoExpiryDate,

        /// <summary>
        /// The solute dosing head info Id1 label field identifier.
        /// </summary>
        SoluteDosingHeadInfoId1,

        /// <summary>
        /// The solute dosing head info Id2 label field identifier.
        /// </summary>
        SoluteDosingHeadInfoId2,

        /// <summary>
        /// The solute dosing head info Id3 label field identifier.
        /// </summary>
        SoluteDosingHeadInfoId3,

        /// <summary>
        /// The solute dosing head info molar mass label field identifier.
        /// </summary>
        SoluteDosingHeadInfoMolarMass,

        /// <summary>
        /// The solute dosing head info purity label field identifier.
        /// </summary>
        SoluteDosingHeadInfoPurity,

        /// <summary>
        /// The solute dosing head info liquid density label field identifier.
        /// </summary>
        SoluteDosingHeadInfoLiquidDensity,

        /// <summary>
        /// The solvent dosing head info substance label field identifier.
        /// </summary>
        SolventDosingHeadInfoSubstance = 840,

        /// <summary>
        /// The solvent dosing head info lot id label field identifier.
        /// </summary>
        SolventDosingHeadInfoLotId,

        /// <summary>
        /// The solvent dosing head info filling date label field identifier.
        /// </summary>
        SolventDosingHeadInfoFillingDate,

        /// <summary>
        /// The solvent dosing head info expiry date label field identifier.
        /// </summary>
        SolventDosingHeadInfoExpiryDate,

        /// <summary>
        /// The solvent dosing head info Id1 label field identifier.
        /// </summary>
        SolventDosingHeadInfoId1,

        /// <summary>
        /// The solvent dosing head info Id2 label field identifier.
        /// </summary>
        SolventDosingHeadInfoId2,

        /// <summary>
        /// The solvent dosing head info Id3 label field identifier.
        /// </summary>
        SolventDosingHeadInfoId3,

        /// <summary>
        /// The solvent dosing head info molar mass label field identifier.
        /// </summary>
        SolventDosingHeadInfoMolarMass,

        /// <summary>
        /// The solvent dosing head info purity label field identifier.
        /// </summary>
        SolventDosingHeadInfoPurity,

        /// <summary>
        /// The solvent dosing head info liquid density label field identifier.
        /// </summary>
        SolventDosingHeadInfoLiquidDensity,
    }
}
