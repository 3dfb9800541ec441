namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    /// <summary>
    /// Method protocol item elements
    /// </summary>
    public enum MethodProtocolPartItem
    {
        /// <summary>
        /// Quick state
        /// </summary>
        QuickState = 0,

        /// <summary>
        /// GWP approved state
        /// </summary>
        GwpApprovedMode = 1,

        /// <summary>
        /// Leveling state
        /// </summary>
        LevelingState = 2,

        /// <summary>
        /// MinWeigh state
        /// </summary>
        MinWeighState = 3,

        /// <summary>
        /// Result identifiers
        /// </summary>
        ResultIdentifiers = 4,

        /// <summary>
        /// Item excluded
        /// </summary>
        ExcludedItems = 5,

        /// <summary>
        /// Target tolerances
        /// </summary>
        TargetTolerances = 20,

        /// <summary>
        /// Tolerance state
        /// </summary>
        ToleranceState = 21,

        /// <summary>
        /// StaticTriboElectric result state.
        /// </summary>
        StaticDetectionState = 22,

        /// <summary>
        /// Molecular mass
        /// </summary>
        MolMass = 50,

        /// <summary>
        /// Purity
        /// </summary>
        Purity = 51,

        /// <summary>
        /// Substance amount
        /// </summary>
        SubstanceAmount = 52,

        /// <summary>
        /// Concentration
        /// </summary>
        Concentration = 53,

        /// <summary>
        /// Reference average weight for one piece
        /// </summary>
        ReferenceAverageWeightForOnePiece = 90,

        /// <summary>
        /// Reference number of pieces
        /// </summary>
        ReferenceNumberOfPieces = 91,

        /// <summary>
        /// Density
        /// </summary>
        Density = 100,

        /// <summary>
        /// Factor
        /// </summary>
        Factor = 101,

        /// <summary>
        /// Temperature
        /// </summary>
        Temperature = 120,

        /// <summary>
        /// Sinker volume
        /// </summary>
        SinkerVolume = 130,

        /// <summary>
        /// Displaced liquid weight
        /// </summary>
        DisplacedLiquidWeight,

        /// <summary>
        /// Auxiliary liquid name and density
        /// </summary>
        AuxiliaryLiquidNameAndDensity = 140,

        /// <summary>
        /// Sample volume
        /// </summary>
        SampleVolume,

        /// <summary>
        /// Sample weight in air
        /// </summary>
        SampleWeightInAir,

        /// <summary>
        /// Sample weight in auxiliary liquid
        /// </summary>
        SampleWeightInLiquid,

        /// <summary>
        /// Pycnometer volume
        /// </summary>
        PycnometerVolume = 150,

        /// <summary>
        /// Pycnometer weight
        /// </summary>
        PycnometerWeight,

        /// <summary>
        /// Pycnometer with sample weight
        /// </summary>
        PycnometerContentWeight,

        /// <summary>
        /// Default dosing vial position
        /// </summary>
        SamplePosition = 170,

        /// <summary>  
        /// Solution target weight
        /// </summary>  
        SolutionTargetWeight = 177,  

        /// <summary>
        /// Solution actual weight
        /// </summary>
        SolutionActualWeight,

        /// <summary>
        /// Solution target concentration
        /// </summary>
        SolutionTargetConcentration,

        /// <summary>
        /// Solution concentration tolerance
        /// </summary>
        SolutionConcentrationTolerance,

        /// <summary>
        /// Solution actual concentration
        /// </summary>
        SolutionActualConcentration,

        /// <summary>
        /// Solution concentration tolerance state
        /// </summary>
        SolutionConcentrationToleranceState,

        /// <summary>
        /// Solution volumetric concentration
        /// </summary>
        SolutionVolumetricConcentration,

        /// <summary>
        /// Solution density
        /// </summary>
        SolutionDensity,

        /// <summary>
        /// Solution dilution factor
        /// </summary>
        SolutionDilutionFactor,

        /// <summary>
        /// First step target tolerances
        /// </summary>
        FirstStepTargetTolerances,

        /// <summary>
        /// First step tolerance state
        /// </summary>
        FirstStepToleranceState,

        /// <summary>
        /// Second step target weight
        /// </summary>
        SecondStepTargetWeight,

        /// <summary>
        /// Dosing head information Substance
        /// </summary>
        DosingHeadInfoSubstance = 200,

        /// <summary>
        /// Dosing head information Lot ID
        /// </summary>
        DosingHeadInfoLotId,

        /// <summary>
        /// Dosing head information Filling date
        /// </summary>
        DosingHeadInfoFillingDate,

        /// <summary>
        /// Dosing head information Expiry date
        /// </summary>
        DosingHeadInfoExpiryDate,

        /// <summary>
        /// Dosing head information Label and value 1
        /// </summary>
        DosingHeadInfoLabelAndValue1,

        /// <summary>
        /// Dosing head inforation Label and value 2
        /// </summary>
        DosingHeadInfoLabelAndValue2,

        /// <summary>
        /// Dosing head inforation Label and value 3
        /// </summary>
        DosingHeadInfoLabelAndValue3,

        /// <summary>
        /// Dosing head information Molar mass
        /// </summary>
        DosingHeadInfoMolarMass,

        /// <summary>
        /// Dosing head information Purity
        /// </summary>
        DosingHeadInfoPurity,

        /// <summary>
        /// Dosing head information Density of liquid
        /// </summary>
        DosingHeadInfoDensityOfLiquid,

        /// <summary>
        /// Dosing head type
        /// </summary>
        DosingHeadInfoHeadType,

        /// <summary>
        /// Dosing head identifier
        /// </summary>
        DosingHeadInfoHeadId,

        /// <summary>
        /// Second step dosing head information Substance
        /// </summary>
        SecondStepDosingHeadInfoSubstance = 220,

        /// <summary>
        /// Second step dosing head information Lot ID
        /// </summary>
        SecondStepDosingHeadInfoLotId,

        /// <summary>
        /// Second step dosing head information Filling date
        /// </summary>
        SecondStepDosingHeadInfoFillingDate,

        /// <summary>
        /// Second step dosing head information Expiry date
        /// </summary>
        SecondStepDosingHeadInfoExpiryDate,

        /// <summary>
        /// Second step dosing head information Label and value 1
        /// </summary>
        SecondStepDosingHeadInfoLabelAndValue1,

        /// <summary>
        /// Second step dosing head inforation Label and value 2
        /// </summary>
        SecondStepDosingHeadInfoLabelAndValue2,

        /// <summary>
        /// Second step dosing head inforation Label and value 3
        /// </summary>
        SecondStepDosingHeadInfoLabelAndValue3,

        /// <summary>
        /// Second step dosing head information Molar mass
        /// </summary>
        SecondStepDosingHeadInfoMolarMass,

        /// <summary>
        /// Second step dosing head information Purity
        /// </summary>
        SecondStepDosingHeadInfoPurity,

        /// <summary>
        /// Second step dosing head information Density of liquid
        /// </summary>
        SecondStepDosingHeadInfoDensityOfLiquid,

        /// <summary>
        /// Second step dosing head type
        /// </summary>
        SecondStepDosingHeadInfoHeadType,

        /// <summary>
        /// Second step dosing head identifier
        /// </summary>
        SecondStepDosingHeadInfoHeadId,
        
        /// <summary>
        /// Liquid density
        /// </summary>
        LiquidDensity = 250, 

        /// <summary>
        /// Use packaging tare
        /// </summary>
        UsePackagingTare,

        /// <summary>
        /// Packaging tare
        /// </summary>
        PackagingTare, 

        /// <summary>
        /// Use average weight as nominal
        /// </summary>
        UseAverageAsNominal, 

        /// <summary>
        /// Nominal and tolerances of auto check
        /// </summary>
        NominalAndTolerances, 

        /// <summary>
        /// References and tolerances of plausibility check
        /// </summary>
        PlausibilityReferencesAndTolerances, 

        /// <summary>
        /// Limits of verification
        /// </summary>
        PlausibilityLimits,
        AbsoluteTitre = 257,
        AnnotationAll = 258,
        AnnotationAllLegacy = 259,
        AnnotationDate = 260,
        AnnotationDateLegacy = 261,
        AnnotationExplanation = 262,
        AnnotationExplanationLegacy = 263,
        AnnotationFlag = 264,
        AnnotationFlagLegacy = 265,
        AnnotationPublic = 266,
        AnnotationPublicLegacy = 267,
        AnnotationUser = 268,
        AnnotationUserLegacy = 269,
        AuditTrailDate = 270,
        AuditTrailDateAll = 271,
        AuditTrailDateLegacy = 272,
        AuditTrailExplanation = 273,
        AuditTrailExplanationAll = 274,
        AuditTrailExplanationLegacy = 275,
        AuditTrailMessage = 276,
        AuditTrailMessageAll = 277,
        AuditTrailMessageLegacy = 278,
        AuditTrailMessageShortcut = 279,
        AuditTrailUser = 280,
        AuditTrailUserLegacy = 281,
        BuoyancyCorrection = 282,
        DeterminedMass = 283,
        DeterminedVolume = 284,
        Email = 285,
        FillMassDrift = 286,
        FillRate = 287,
        FixedFillVolume = 288,
        FtirResult = 289,
        Identification = 290,
        IndividualBlkCorrection = 291,
        IndividualFtirSpectrum = 292,
        IndividualReadingInformation = 293,
        IndividualSampleMass = 294,
        IndividualTareDifference = 295,
        IndividualTareMass = 296,
        IndividualTareReading = 297,
        IndividualTor = 298,
        IndividualWeighedMass = 299,
        IndividualWeighing = 300,
        LimitCheckResult = 301,
        NeedleWidth = 302,
        PreviousResultsDrift = 303,
        QualityState = 304,
        QualityStateDetails = 305,
        QualityStateLegend = 306,
        QualityStateRemarks = 307,
        ReadingQualityState = 308,
        RecoveryResult = 309,
        RelativeTitre = 310,
        RemoveBeakerAndReplaceDosingTool = 311,
        Result = 312,
        SampleStatistical = 313,
        SolutionBasedFillVolume = 314,
        SolutionSyringeBlankValue = 315,
        SolutionSyringeUsageStatus = 316,
        StandardResult = 317,
        StocksolutionData = 318,
        Syringe = 319,
        SyringeBasedFillVolume = 320,
        TechnicalResult = 321,
        TitreHolderMass = 322,
        TitreHolderReading = 323,
        UncertainyResult = 324,
        UncertainyValue = 325,
        ValveFillVolume = 326,
        WeighingQualityState = 327,
    }
}
