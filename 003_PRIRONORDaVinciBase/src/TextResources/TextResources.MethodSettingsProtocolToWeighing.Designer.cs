namespace PRIRONOR.DaVinci.Base.TextResources {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um einen Member hinzuzufügen oder zu entfernen, bearbeiten Sie die .ResX-Datei und führen Sie dann ResGen
    // mit der Option /str noch einmal aus, oder Sie erstellen Ihr VS-Projekt neu.
    public partial class TextResources {
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volumen (Pyknometer) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolPycnometerVolumeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPycnometerVolumeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewicht (Pyknometer) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolPycnometerWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolPycnometerWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Qualität ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolQuality {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolQuality", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die State (Quality) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolQualityState {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolQualityState", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quality state ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolQualityStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolQualityStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Quick state ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolQuickStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolQuickStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bereich ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolRangeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolRangeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzdurchschnittsgewicht pro Stück ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolReferenceAverageWeightForOnePieceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolReferenceAverageWeightForOnePieceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzstückzahl ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolReferenceNumberOfPiecesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolReferenceNumberOfPiecesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Relative standardabweichung ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolRelativeStandardDeviationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolRelativeStandardDeviationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResult {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Erstellungszeitstempel ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResultCreationTimestampInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResultCreationTimestampInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnisdetails ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResultDetailsInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResultDetailsInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schritt1 ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResultFirstStep {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResultFirstStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-IDs ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResultIdentifiersInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResultIdentifiersInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schritt2 ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolResultSecondStep {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolResultSecondStep", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Letztes Ausführungsdatum (Routine Test) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolRoutineTestLastExecutionDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolRoutineTestLastExecutionDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name (Routine Test) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolRoutineTestNameInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolRoutineTestNameInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis (Routine Test) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolRoutineTestResultInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolRoutineTestResultInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Probenposition ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSamplePositionInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSamplePositionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Probenvolumen ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSampleVolumeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSampleVolumeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Probengewicht in der Luft ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSampleWeightInAirInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSampleWeightInAirInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Probengewicht in Flüssigkeit ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSampleWeightInLiquidInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSampleWeightInLiquidInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bruttogewicht (Anzeige) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDisplayWeighGrossInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDisplayWeighGrossInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tara (Anzeige) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDisplayWeighTareInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDisplayWeighTareInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewicht (Anzeige) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDisplayWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDisplayWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dosierdauer ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingDurationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingDurationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dichte (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoDensityOfLiquidInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoDensityOfLiquidInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ablaufdatum (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoExpiryDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoExpiryDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Abfülldatum (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoFillingDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoFillingDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Id (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoHeadIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoHeadIdInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Typ (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoHeadTypeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoHeadTypeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschriftung 1 (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue1Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue1Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschriftung 2 (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue2Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue2Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Beschriftung 3 (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue3Info {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoLabelAndValue3Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Los-ID (Doserkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoLotIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoLotIdInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Molare Masse (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoMolarMassInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoMolarMassInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Reinheit (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoPurityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoPurityInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Substanz (Dosierkopf) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepDosingHeadInfoSubstanceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepDosingHeadInfoSubstanceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gewicht der fehlenden Flüssigkeitsmenge ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepInfoWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepInfoWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebniserstellungszeitstempel ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepResultCreationTimestampInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepResultCreationTimestampInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stabilitätsindikator ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepStabilityIndicatorInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepStabilityIndicatorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statischer Erkennungsstatus ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepStaticDetectionStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepStaticDetectionStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollgewicht ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSecondStepTargetWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSecondStepTargetWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volumen (Senker) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSinkerVolumeInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSinkerVolumeInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Softwareversion ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSoftwareVersionInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSoftwareVersionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lösung ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolution {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolution", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tatsächliche Konzentration (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionActualConcentrationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionActualConcentrationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Tatsächliches Gewicht (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionActualWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionActualWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konzentrationstoleranz (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionConcentrationToleranceInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionConcentrationToleranceInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zustand (Konzentrationstoleranz) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionConcentrationToleranceStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionConcentrationToleranceStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Dichte (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionDensityInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionDensityInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verdünnungsfaktor (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionDilutionFactorInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionDilutionFactorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ablaufdatum (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionExpiryDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionExpiryDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Produktionsdatum (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionProductionDateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionProductionDateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollkonzentration (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionTargetConcentrationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionTargetConcentrationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollgewicht (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionTargetWeightInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionTargetWeightInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Volumetrische Konzentration (Lösung) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSolutionVolumetricConcentrationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSolutionVolumetricConcentrationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stabilitätsindikator ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolStabilityIndicatorInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolStabilityIndicatorInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Standardabweichung ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolStandardDeviationInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolStandardDeviationInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statischer Erkennungsstatus ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolStaticDetectionStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolStaticDetectionStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statistiken ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolStatistics {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stoffmenge ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSubstanceAmountInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSubstanceAmountInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Summe ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSumInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSumInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Trennungslinien unterdrücken ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolSuppressSeparatingLinesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolSuppressSeparatingLinesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sollgewicht und Toleranzen verwenden ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTargetTolerancesInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTargetTolerancesInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgabe ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTask {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTask", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gwp-Status (Aufgabe) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTaskGwpApprovedStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTaskGwpApprovedStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgaben-Ids ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTaskIdentifiersInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTaskIdentifiersInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgabeninformation ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTaskInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTaskInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausrichtungsstatus ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTaskLevelingStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTaskLevelingStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Status-Mindestgewicht (Aufgabe) ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTaskMinWeighStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTaskMinWeighStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Temperatur ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTemperatureInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTemperatureInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Gesamtzeit ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolTimeSpanInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolTimeSpanInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Toleranzdiagramm ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolToleranceChartInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolToleranceChartInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Toleranzprofil ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolToleranceProfileInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolToleranceProfileInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Toleranzprofil-Flüssigkeit ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolToleranceProfileLiquidInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolToleranceProfileLiquidInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zustand ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolToleranceStateInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolToleranceStateInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Durchschnitt als Nominalwert verwenden ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolUseAverageAsNominalInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolUseAverageAsNominalInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verpackungstara verwenden ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolUsePackagingTareInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolUsePackagingTareInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzer-ID ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolUserIdInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolUserIdInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Schritte ähnelt.
        /// </summary>
        public static string MethodSettingsProtocolWeighingItemInfo {
            get {
                return ResourceManager.GetString("MethodSettingsProtocolWeighingItemInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Entfernen von verwendetem Ziel und Toleranzen ähnelt.
        /// </summary>
        public static string MethodSettingsRemovingOfUsedTargetAndTolerancesTitle {
            get {
                return ResourceManager.GetString("MethodSettingsRemovingOfUsedTargetAndTolerancesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Proben-ID ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdCountLabel {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdCountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Proben ID-Beschreibung ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdDescriptionLabel {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sample ID 1 ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdLabel1 {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdLabel1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sample ID 2 ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdLabel2 {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdLabel2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Sample ID 3 ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdLabel3 {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdLabel3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Proben ID(s) ähnelt.
        /// </summary>
        public static string MethodSettingsResultIdsLabel {
            get {
                return ResourceManager.GetString("MethodSettingsResultIdsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RFID ähnelt.
        /// </summary>
        public static string MethodSettingsRfidTagFieldLabel {
            get {
                return ResourceManager.GetString("MethodSettingsRfidTagFieldLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl Proben ähnelt.
        /// </summary>
        public static string MethodSettingsSampleChangerNumberOfSamples {
            get {
                return ResourceManager.GetString("MethodSettingsSampleChangerNumberOfSamples", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Konzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationCalculateConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationCalculateConcentration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Stoffmenge ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationCalculateSubstanceAmount {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationCalculateSubstanceAmount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit der Konzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationConcentrationUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modus ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationExpiryDateMode {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationExpiryDateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Verfallstage ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationExpriyDays {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationExpriyDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Flaschenvolumen ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationFlaskVolume {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationFlaskVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit für das Flaschenvolumen ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationFlaskVolumeUnit {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationFlaskVolumeUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Produktions- und Verfallsdatum ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationProductionAndExpiryDate {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationProductionAndExpiryDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modus ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationProductionDateMode {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationProductionDateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Referenzgewicht ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationReferenceWeight {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationReferenceWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zurücksetzen der Sollkonzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationTargetConcentrationReset {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationTargetConcentrationReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zurücksetzen der Sollkonzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSimpleFormulationTargetConcentrationResetTitle {
            get {
                return ResourceManager.GetString("MethodSettingsSimpleFormulationTargetConcentrationResetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Spill-over überprüfen ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionCheckSpillover {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionCheckSpillover", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit der Konzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionConcentrationUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modus ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionExpiryDateMode {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionExpiryDateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Haltbarkeitsdauer ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionExpiryDays {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionExpiryDays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Modus ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionProductionDateMode {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionProductionDateMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Soluteinstellungen ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionSoluteTitle {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionSoluteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Datenquelle ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionSoluteWeightSource {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionSoluteWeightSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Lösungseinstellungen ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionSolutionTitle {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionSolutionTitle", resourceCulture);
            }
        }
        
        public static string MethodSettingsSolutionSolutionType {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionSolutionType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ausgangslösungskonzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionStockSolutionConcentration {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionStockSolutionConcentration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Zurücksetzen der Sollkonzentration, da sich die Konzentrationsart geändert hat ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionTargetConcentrationResetDueToConcentrationTypeChange {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionTargetConcentrationResetDueToConcentrationTypeChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Zurücksetzen der Sollkonzentration, weil sich die verwendete volumetrische Einheit geändert hat ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionTargetConcentrationResetDueToGravimetricUnitChange {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionTargetConcentrationResetDueToGravimetricUnitChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Das Zurücksetzen der Sollkonzentration, weil sich die verwendete volumetrische Einheit geändert hat ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionTargetConcentrationResetDueToVolumetricUnitChange {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionTargetConcentrationResetDueToVolumetricUnitChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Zurücksetzen der Sollkonzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionTargetConcentrationResetTitle {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionTargetConcentrationResetTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Geben Sie den Konzentrationstyp ein ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionTargetConcentrationUnitType {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionTargetConcentrationUnitType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aus Dosierkopf ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionUseDensityFromDosingHead {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionUseDensityFromDosingHead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einheit der Konzentration ähnelt.
        /// </summary>
        public static string MethodSettingsSolutionVolumetricConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodSettingsSolutionVolumetricConcentrationUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Statistiken ähnelt.
        /// </summary>
        public static string MethodSettingsStatistics {
            get {
                return ResourceManager.GetString("MethodSettingsStatistics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzahl ähnelt.
        /// </summary>
        public static string MethodSettingsStepIdentifierCountLabel {
            get {
                return ResourceManager.GetString("MethodSettingsStepIdentifierCountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Berechnung des Sollgewichts ähnelt.
        /// </summary>
        public static string MethodSettingsTargetWeightCalculationMode {
            get {
                return ResourceManager.GetString("MethodSettingsTargetWeightCalculationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnisanzahl ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdCountLabel {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdCountLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-ID ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdDescriptionLabel {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdDescriptionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-ID 1 ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdLabel1 {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdLabel1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-ID 2 ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdLabel2 {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdLabel2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-ID 3 ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdLabel3 {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdLabel3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Ergebnis-ID(s) ähnelt.
        /// </summary>
        public static string MethodSettingsTaskIdsLabel {
            get {
                return ResourceManager.GetString("MethodSettingsTaskIdsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Methoden-Einstellungen ähnelt.
        /// </summary>
        public static string MethodSettingsTitle {
            get {
                return ResourceManager.GetString("MethodSettingsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Titerdichte ähnelt.
        /// </summary>
        public static string MethodSettingsTitrationDensity {
            get {
                return ResourceManager.GetString("MethodSettingsTitrationDensity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Titerfaktor ähnelt.
        /// </summary>
        public static string MethodSettingsTitrationFactor {
            get {
                return ResourceManager.GetString("MethodSettingsTitrationFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die RFID-Modus ähnelt.
        /// </summary>
        public static string MethodSettingsTitrationRfidMode {
            get {
                return ResourceManager.GetString("MethodSettingsTitrationRfidMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Neues Profil für die verwendete Einheit ähnelt.
        /// </summary>
        public static string MethodSettingsUnitInUseNewProfileTitle {
            get {
                return ResourceManager.GetString("MethodSettingsUnitInUseNewProfileTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Von Sperrkörper-Starker Wind erkennen ähnelt.
        /// </summary>
        public static string MethodSettingsVialDetection {
            get {
                return ResourceManager.GetString("MethodSettingsVialDetection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feinanpassung ähnelt.
        /// </summary>
        public static string MethodSettingsVialDetectionFineAdjustment {
            get {
                return ResourceManager.GetString("MethodSettingsVialDetectionFineAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auswahl aller aufheben ähnelt.
        /// </summary>
        public static string MethodSettingsViewSubWorkActionDeselectAll {
            get {
                return ResourceManager.GetString("MethodSettingsViewSubWorkActionDeselectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auf Standard zurücksetzen ähnelt.
        /// </summary>
        public static string MethodSettingsViewSubWorkActionResetToDefault {
            get {
                return ResourceManager.GetString("MethodSettingsViewSubWorkActionResetToDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Die angepassten Positionen werden auf die Standardpositionen zurückgesetzt. Möchten Sie wirklich fortfahren? ähnelt.
        /// </summary>
        public static string MethodSettingsViewSubWorkActionResetToDefaultMessageBoxMessage {
            get {
                return ResourceManager.GetString("MethodSettingsViewSubWorkActionResetToDefaultMessageBoxMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Auf Standard zurücksetzen ähnelt.
        /// </summary>
        public static string MethodSettingsViewSubWorkActionResetToDefaultMessageBoxTitle {
            get {
                return ResourceManager.GetString("MethodSettingsViewSubWorkActionResetToDefaultMessageBoxTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Alle auswählen ähnelt.
        /// </summary>
        public static string MethodSettingsViewSubWorkActionSelectAll {
            get {
                return ResourceManager.GetString("MethodSettingsViewSubWorkActionSelectAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Einstellung löschen ähnelt.
        /// </summary>
        public static string MethodSettingsViewWorkActionClearAdjustment {
            get {
                return ResourceManager.GetString("MethodSettingsViewWorkActionClearAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Position löschen ähnelt.
        /// </summary>
        public static string MethodSettingsViewWorkActionClearPosition {
            get {
                return ResourceManager.GetString("MethodSettingsViewWorkActionClearPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Bearbeiten ähnelt.
        /// </summary>
        public static string MethodSettingsViewWorkActionEditTemplates {
            get {
                return ResourceManager.GetString("MethodSettingsViewWorkActionEditTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Feinanpassung ähnelt.
        /// </summary>
        public static string MethodSettingsViewWorkActionFineAdjustment {
            get {
                return ResourceManager.GetString("MethodSettingsViewWorkActionFineAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Position festlegen ähnelt.
        /// </summary>
        public static string MethodSettingsViewWorkActionSetPosition {
            get {
                return ResourceManager.GetString("MethodSettingsViewWorkActionSetPosition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wollen Sie die volumetrische Konzentration jetzt ändern? ähnelt.
        /// </summary>
        public static string MethodSettingsVolumetricConcentrationMayBeIncorrectDecisionMessage {
            get {
                return ResourceManager.GetString("MethodSettingsVolumetricConcentrationMayBeIncorrectDecisionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Aufgrund der Änderungen der Einstellungen kann der Wert der volumetrischen Konzentration falsch sein. ähnelt.
        /// </summary>
        public static string MethodSettingsVolumetricConcentrationMayBeIncorrectMessage {
            get {
                return ResourceManager.GetString("MethodSettingsVolumetricConcentrationMayBeIncorrectMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Mögliche Ungenauigkeit des Werts der volumetrischen Konzentration ähnelt.
        /// </summary>
        public static string MethodSettingsVolumetricConcentrationMayBeIncorrectTitle {
            get {
                return ResourceManager.GetString("MethodSettingsVolumetricConcentrationMayBeIncorrectTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Antistatikum ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingAntistatic {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingAntistatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Automatisierung ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingAutomation {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingAutomation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Batch (1) ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingBatch1StatisticName {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingBatch1StatisticName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Batch (2) ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingBatch2StatisticName {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingBatch2StatisticName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Faktor ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingCustomUnitFactor {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingCustomUnitFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Formel ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingCustomUnitFormula {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingCustomUnitFormula", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Name ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingCustomUnitName {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingCustomUnitName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Anzeigeschritt ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingCustomUnitReadability {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingCustomUnitReadability", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Benutzerdefinierte Einheit definieren ähnelt.
        /// </summary>
        public static string MethodSettingsWeighingDefineCustomUnit {
            get {
                return ResourceManager.GetString("MethodSettingsWeighingDefineCustomUnit", resourceCulture);
            }
        }
    }
}
