/*
 * Each static read-only property here returns localized text by asking the class's ResourceManager
 * for the entry whose key is the string literal in its getter, with resourceCulture as the
 * culture. Nothing is cached in these properties, so every read does a fresh lookup, and a change
 * to resourceCulture or to the thread's UI culture shows on the next access. The getters share
 * only ResourceManager and resourceCulture, and both must be usable whenever a getter runs. The
 * keys fall into prefix families: ManualOperation titles and the MethodAuditTrail action,
 * object-name and parameter texts.
 */
namespace PRIRONOR.DaVinci.Base.TextResources
{
    public partial class TextResources {
        
        /// <summary>
        /// Returns what GetString finds for this key under resourceCulture. When no resource set in
        /// the fallback chain holds the key, GetString returns null instead of throwing, so a
        /// caller that formats, concatenates or measures this text must allow for null.
        /// </summary>
        public static string ManageDosingHeadSettingInactive {
            get {
                // With a null culture, GetString uses the current thread's CurrentUICulture.
                // Otherwise it searches the given culture, then its parent cultures, then the
                // neutral resources: for de-CH the order is de-CH, de, then invariant. If not even
                // the neutral resources can be found, it throws MissingManifestResourceException.
                return ResourceManager.GetString("ManageDosingHeadSettingInactive", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ManualOperation…Title properties that follow differ only in their key literal. The
        /// lookup uses that literal, not the property name, so renaming a property leaves the
        /// lookup unchanged. Renaming the resource entry without editing the literal makes the
        /// getter return null.
        /// </summary>
        public static string ManualOperationFineAdjustDosingPositionTitle {
            get {
                return ResourceManager.GetString("ManualOperationFineAdjustDosingPositionTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key must match the resource entry exactly, because ResourceManager compares names
        /// case-sensitively by default. A key spelled ManualOperationManageHeaddataTitle would not
        /// find this entry.
        /// </summary>
        public static string ManualOperationManageHeadDataTitle {
            get {
                return ResourceManager.GetString("ManualOperationManageHeadDataTitle", resourceCulture);
            }
        }
        
        public static string ManualOperationMoveDosingHeadToHomeTitle {
            get {
                return ResourceManager.GetString("ManualOperationMoveDosingHeadToHomeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each getter reads the resources again on every access, and ResourceManager keeps its
        /// loaded resource sets. Repeated reads in a loop therefore cost a dictionary lookup per
        /// read, not a file load.
        /// </summary>
        public static string ManualOperationPurgeLiquidTitle {
            get {
                return ResourceManager.GetString("ManualOperationPurgeLiquidTitle", resourceCulture);
            }
        }
        
        public static string ManualOperationSampleChangerAdjustTitle {
            get {
                return ResourceManager.GetString("ManualOperationSampleChangerAdjustTitle", resourceCulture);
            }
        }
        
        public static string ManualOperationSampleChangerControlTitle {
            get {
                return ResourceManager.GetString("ManualOperationSampleChangerControlTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Reading this property in a static initializer or a field default captures the text for
        /// the culture current at that moment. Reading it at display time follows later culture
        /// changes.
        /// </summary>
        public static string ManualOperationSetDosingPositionTitle {
            get {
                return ResourceManager.GetString("ManualOperationSetDosingPositionTitle", resourceCulture);
            }
        }

        /// <summary>
        /// These three action properties, Added, Deleted and Updated, form one set. A caller that
        /// picks one of them by action kind gets null only for a kind whose entry is absent from
        /// the resources, while the other two still resolve.
        /// </summary>
        public static string MethodAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("MethodAuditTrailActionAdded", resourceCulture);
            }
        }

        public static string MethodAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("MethodAuditTrailActionDeleted", resourceCulture);
            }
        }

        public static string MethodAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("MethodAuditTrailActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        /// The BaseItem and BaseStep object-name keys are separate entries, so one can be
        /// translated or changed without affecting the other.
        /// </summary>
        public static string MethodAuditTrailBaseItemObjectName {
            get {
                return ResourceManager.GetString("MethodAuditTrailBaseItemObjectName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailBaseStepObjectName {
            get {
                return ResourceManager.GetString("MethodAuditTrailBaseStepObjectName", resourceCulture);
            }
        }

        /// <summary>
        /// The Item action triad uses keys distinct from the plain MethodAuditTrailAction triad
        /// above. A change to one set's texts does not carry over to the other, so both need to be
        /// kept consistent in every culture's resources.
        /// </summary>
        public static string MethodAuditTrailItemActionAdded {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemActionAdded", resourceCulture);
            }
        }

        public static string MethodAuditTrailItemActionDeleted {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemActionDeleted", resourceCulture);
            }
        }

        public static string MethodAuditTrailItemActionUpdated {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemActionUpdated", resourceCulture);
            }
        }

        /// <summary>
        /// This third triad of Added, Deleted and Updated belongs to the ItemTemplate prefix.
        /// Adding a further action kind means adding a getter and a resource entry in each triad
        /// that should cover it.
        /// </summary>
        public static string MethodAuditTrailItemTemplateActionAdded {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateActionAdded", resourceCulture);
            }
        }

        public static string MethodAuditTrailItemTemplateActionDeleted {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateActionDeleted", resourceCulture);
            }
        }

        public static string MethodAuditTrailItemTemplateActionUpdated {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        /// This object-name key for ItemTemplate sits beside the two base object names. A caller
        /// that chooses an object name by type must pick among these properties itself, because no
        /// method here maps a type to a key.
        /// </summary>
        public static string MethodAuditTrailItemTemplateObjectName {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateObjectName", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ItemTemplateParameter family starts here, one property per parameter. To add a
        /// parameter, add a getter whose literal matches a new resource entry and place it by
        /// ordinal key order, as every entry in this file is ordered.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterAuxiliaryLiquid {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterAuxiliaryLiquid", resourceCulture);
            }
        }
        
        /// <summary>
        /// AuxiliaryLiquidDensity and AuxiliaryLiquidName extend the AuxiliaryLiquid key with a
        /// suffix, yet each is an independent entry. The longer keys do not fall back to the
        /// shorter one when missing.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterAuxiliaryLiquidDensity {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterAuxiliaryLiquidDensity", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterAuxiliaryLiquidName {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterAuxiliaryLiquidName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterAverageWeightForOnePiece {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterAverageWeightForOnePiece", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterConcentrationTolerance {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterConcentrationTolerance", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterDensity {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterDensity", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterDensityOfSolution {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterDensityOfSolution", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterDilutionFactor {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterDilutionFactor", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterDisplayUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterDisplayUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterFactor {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterFactor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The three Is…Enabled keys in this family name switches, not values. Any rendering of the
        /// switch's state, such as on or off, comes from the caller and not from these entries.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterIsExcludePackagingEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterIsExcludePackagingEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterIsLiquidSampleEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterIsLiquidSampleEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterIsSecondToleranceEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterIsSecondToleranceEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// LiquidDensity is a separate key from both Density and DensityOfSolution, so the three
        /// resolve to three independent texts even when their translations happen to coincide.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterLiquidDensity {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterLiquidDensity", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterLiquidUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterLiquidUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Lower and upper tolerance each come in a plain form and a LiquidUnit form, and the
        /// Second… keys further down repeat the pattern. That makes eight tolerance entries in all,
        /// which a caller choosing by unit and tolerance level must map explicitly.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterLowerTolerance {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterLowerTolerance", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterLowerToleranceLiquidUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterLowerToleranceLiquidUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterMolarMass {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterMolarMass", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterNominalWeight {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterNominalWeight", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPackagingTare {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPackagingTare", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPlausibilityLimits {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPlausibilityLimits", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPlausibilityReference {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPlausibilityReference", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPurity {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPurity", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPycnometerVolume {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPycnometerVolume", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterPycnometerWeight {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterPycnometerWeight", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterReferenceNumberOfPieces {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterReferenceNumberOfPieces", resourceCulture);
            }
        }
        
        /// <summary>
        /// The numeric suffix is part of the key, so ResultIdValue1, 2 and 3 are three unrelated
        /// entries to the lookup. No index parameter exists here, so code that works from a number
        /// must select the matching property itself.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterResultIdValue1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterResultIdValue1", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterResultIdValue2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterResultIdValue2", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterResultIdValue3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterResultIdValue3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Second… tolerance keys mirror LowerTolerance, LowerToleranceLiquidUnit,
        /// UpperTolerance and UpperToleranceLiquidUnit one for one. A text change to a
        /// first-tolerance entry is not applied to its second counterpart.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterSecondLowerTolerance {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSecondLowerTolerance", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSecondLowerToleranceLiquidUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSecondLowerToleranceLiquidUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSecondUpperTolerance {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSecondUpperTolerance", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSecondUpperToleranceLiquidUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSecondUpperToleranceLiquidUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSinkerVolume {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSinkerVolume", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSortOrder {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSortOrder", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSubstanceName {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSubstanceName", resourceCulture);
            }
        }
        
        /// <summary>
        /// SubstanceNameSolute and SubstanceNameSolvent are siblings of SubstanceName, and each
        /// resolves on its own. A missing solute entry yields null, not the plain SubstanceName
        /// text.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterSubstanceNameSolute {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSubstanceNameSolute", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterSubstanceNameSolvent {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterSubstanceNameSolvent", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterTargetConcentration {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterTargetConcentration", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterTargetWeight {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterTargetWeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// TargetWeightSolution is its own key beside TargetWeight, and the lookup never strips the
        /// Solution suffix to fall back.
        /// </summary>
        public static string MethodAuditTrailItemTemplateParameterTargetWeightSolution {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterTargetWeightSolution", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterTemperature {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterTemperature", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterUpperTolerance {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterUpperTolerance", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterUpperToleranceLiquidUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterUpperToleranceLiquidUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailItemTemplateParameterUsesAverageAsNominal {
            get {
                return ResourceManager.GetString("MethodAuditTrailItemTemplateParameterUsesAverageAsNominal", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ObjectName family names whole method types. Each property is a plain lookup, and
        /// none of them carries the object's own data.
        /// </summary>
        public static string MethodAuditTrailObjectNameAutomatedDosing {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameAutomatedDosing", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameDensityDetermination {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameDensityDetermination", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameGeneralWeighing {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameGeneralWeighing", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameIntervalWeighing {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameIntervalWeighing", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNamePieceCounting {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNamePieceCounting", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameSimpleFormulation {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameSimpleFormulation", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameSolution {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameSolution", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key is spelled with Sqc as it stands. The resource entry must use the same casing
        /// for the lookup to succeed.
        /// </summary>
        public static string MethodAuditTrailObjectNameSqc {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameSqc", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailObjectNameTitration {
            get {
                return ResourceManager.GetString("MethodAuditTrailObjectNameTitration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The general Parameter family starts here and is separate from the ItemTemplateParameter
        /// family. IsLiquidSampleEnabled, for example, exists under both prefixes as two entries
        /// that can carry different texts.
        /// </summary>
        public static string MethodAuditTrailParameterAirDensityCompensation {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAirDensityCompensation", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterApproximateIntervalBetweenWeights {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterApproximateIntervalBetweenWeights", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutoCompleteConfiguration {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutoCompleteConfiguration", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticExport {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticExport", resourceCulture);
            }
        }
        
        /// <summary>
        /// The AutomaticFeeder… keys share a prefix, but the lookup treats each as a standalone
        /// name, and nothing here enumerates keys by prefix.
        /// </summary>
        public static string MethodAuditTrailParameterAutomaticFeederDischarge {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticFeederDischarge", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticFeederFeedRate {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticFeederFeedRate", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticFeederNumberOfItemsToFeed {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticFeederNumberOfItemsToFeed", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticFeederPlausibilityLimits {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticFeederPlausibilityLimits", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticFeederSupport {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticFeederSupport", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticItemLabel {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticItemLabel", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticOfficeProtocol {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticOfficeProtocol", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticPdfProtocol {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticPdfProtocol", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticResultThreshold {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticResultThreshold", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticResultTrigger {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticResultTrigger", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticStripProtocol {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticStripProtocol", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticTareThreshold {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticTareThreshold", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticTaskLabel {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticTaskLabel", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticWeightTransfer {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticWeightTransfer", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterAutomaticZeroThreshold {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterAutomaticZeroThreshold", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterBarcodeScannerDataDestination {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterBarcodeScannerDataDestination", resourceCulture);
            }
        }
        
        /// <summary>
        /// Batch1StatisticName and Batch2StatisticName pair with IsBatch1StatisticEnabled and
        /// IsBatch2StatisticEnabled further down. All four are separate entries that must each
        /// exist in the resources.
        /// </summary>
        public static string MethodAuditTrailParameterBatch1StatisticName {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterBatch1StatisticName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterBatch2StatisticName {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterBatch2StatisticName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCalculateConcentrationPerComponent {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCalculateConcentrationPerComponent", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCalculateSubstanceAmount {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCalculateSubstanceAmount", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCalculateTargetWeight {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCalculateTargetWeight", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCaptureDelay {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCaptureDelay", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCaptureDuration {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCaptureDuration", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCaptureMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCaptureMode", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCheckSpillover {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCheckSpillover", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterComment {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterComment", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterConcentrationUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterConcentrationUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// CustomUnit heads a group of CustomUnit… keys: Factor, Formula, Name and Readability.
        /// Each longer key resolves independently of CustomUnit itself.
        /// </summary>
        public static string MethodAuditTrailParameterCustomUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCustomUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCustomUnitFactor {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCustomUnitFactor", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCustomUnitFormula {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCustomUnitFormula", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCustomUnitName {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCustomUnitName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterCustomUnitReadability {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterCustomUnitReadability", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterDensityUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterDensityUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterDensityValueDecimalPlaces {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterDensityValueDecimalPlaces", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterDeterminationType {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterDeterminationType", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterDosingPosition {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterDosingPosition", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterExpiryDateMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterExpiryDateMode", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterExpiryDays {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterExpiryDays", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterFlaskVolume {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterFlaskVolume", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterInfoUnit {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterInfoUnit", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIonizerDuration {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIonizerDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Is…Enabled keys from here onward are individual switch labels. Their order follows
        /// the ordinal sort of the key text, not any grouping of the switches.
        /// </summary>
        public static string MethodAuditTrailParameterIsAutomaticTareAfterResultEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsAutomaticTareAfterResultEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsAutomaticTaskCompletionEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsAutomaticTaskCompletionEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsBatch1StatisticEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsBatch1StatisticEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsBatch2StatisticEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsBatch2StatisticEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsIonizerEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsIonizerEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsLiquidSampleEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsLiquidSampleEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsSafePositionEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsSafePositionEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsSmartTracEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsSmartTracEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsTaskStatisticEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsTaskStatisticEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsVialDetectEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsVialDetectEnabled", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterIsVialDetectFineAdjustmentEnabled {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterIsVialDetectFineAdjustmentEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        /// ItemLabelBarcode, ItemLabelBarcodeDelimiter, ItemLabelPrintCount, ItemLabelTemplate and
        /// ItemLabelText are five separate entries sharing the ItemLabel prefix.
        /// </summary>
        public static string MethodAuditTrailParameterItemLabelBarcode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterItemLabelBarcode", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterItemLabelBarcodeDelimiter {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterItemLabelBarcodeDelimiter", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterItemLabelPrintCount {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterItemLabelPrintCount", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterItemLabelTemplate {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterItemLabelTemplate", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterItemLabelText {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterItemLabelText", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterLabelCuttingMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterLabelCuttingMode", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterLiquidDosingToleranceProfile {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterLiquidDosingToleranceProfile", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterLocked {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterLocked", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterMethodName {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterMethodName", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterNumberOfItemsToFeedManually {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterNumberOfItemsToFeedManually", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterNumberOfMeasurements {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterNumberOfMeasurements", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterNumberOfSamples {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterNumberOfSamples", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterPowderDosingToleranceProfile {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterPowderDosingToleranceProfile", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key literal includes the _FixedText_LFT suffix. The resource entry must carry the
        /// whole name, suffix and all, or this getter returns null.
        /// </summary>
        public static string MethodAuditTrailParameterPreTareWeight_FixedText_LFT {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterPreTareWeight_FixedText_LFT", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterProductionDateMode {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterProductionDateMode", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterProtocolConfiguration {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterProtocolConfiguration", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterPumpPressure {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterPumpPressure", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterReferenceWeight {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterReferenceWeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// The RfidTagField keys number their result id in the middle, ResultId1…, while the
        /// ResultIdValue keys in the template family put it at the end. A caller building a key
        /// from a number would have to follow each pattern separately.
        /// </summary>
        public static string MethodAuditTrailParameterResultId1RfidTagField {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultId1RfidTagField", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterResultId2RfidTagField {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultId2RfidTagField", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterResultId3RfidTagField {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultId3RfidTagField", resourceCulture);
            }
        }
        
        /// <summary>
        /// ResultIdCount stands apart from the numbered ResultId keys around it and carries no
        /// index.
        /// </summary>
        public static string MethodAuditTrailParameterResultIdCount {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdCount", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ResultIdDefault1 to 3 entries are independent lookups, so a missing translation for
        /// one index affects only that index.
        /// </summary>
        public static string MethodAuditTrailParameterResultIdDefault1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdDefault1", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterResultIdDefault2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdDefault2", resourceCulture);
            }
        }
        
        public static string MethodAuditTrailParameterResultIdDefault3 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdDefault3", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ResultIdMode keys in this file stop at index 2, while the Default and RfidTagField
        /// families here reach 3. A caller that loops over indexes cannot assume a Mode property
        /// exists for each one.
        /// </summary>
        public static string MethodAuditTrailParameterResultIdMode1 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdMode1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter here, this one returns the string for the culture resolved at call
        /// time. Holding on to the returned value keeps the text from that culture even after the
        /// UI culture changes.
        /// </summary>
        public static string MethodAuditTrailParameterResultIdMode2 {
            get {
                return ResourceManager.GetString("MethodAuditTrailParameterResultIdMode2", resourceCulture);
            }
        }
    }
}
