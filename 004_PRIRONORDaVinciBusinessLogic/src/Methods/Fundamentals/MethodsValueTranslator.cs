/*
 * Turns enum and option values from method settings, weighing, labels and protocols into display
 * text. Most overloads build a braced localization key and pass it to
 * LocalizationHelper.Translate; others delegate to ValueTranslator. Most keys are a fixed prefix
 * followed by the value's enum name, so renaming an enum member changes the key it looks up. A few
 * values get a special-case key, and static detect mode maps onto shared active and inactive
 * texts. Overloads marked with this can also be called as extension methods on the value.
 */
using System;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.DensityDetermination;
using PRIRONOR.DaVinci.BusinessLogic.Methods.SimpleFormulation;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Solution;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Titration;
using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
using PRIRONOR.DaVinci.WebServiceContracts;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.Base.Localization;

namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    public static class MethodsValueTranslator
    {
        /// <summary>
        /// The member part of the key comes from ValueTranslator.DeclaredName rather than from the
        /// enum's own string conversion, unlike most overloads here.
        /// </summary>
        public static string Translate(SelectableMethodType methodType)
        {
            return LocalizationHelper.Translate("{MethodTypeName"+ValueTranslator.DeclaredName(methodType)+"}");
        }

        public static string Translate(IdentifierSuffix identifierSuffix)
        {
            return LocalizationHelper.Translate("{MethodSettingsIdMode" + ValueTranslator.DeclaredName(identifierSuffix) + "}");
        }

        /// <summary>
        /// Concatenating an enum uses its ToString, so a defined member contributes its name and an
        /// undefined numeric value contributes digits; for example, value 99 yields the key
        /// {MethodSettingsIdRfidTagField99}.
        /// </summary>
        public static string Translate(this IdentifierRfidTagField identifierRfidTagField)
        {
            return LocalizationHelper.Translate("{MethodSettingsIdRfidTagField" + identifierRfidTagField + "}");
        }

        public static string Translate(BarcodeScannerDataDestination barcodeScannerDataDestination)
        {
            // PreTareValue is taken out of the prefix-plus-name scheme and looked up under its own
            // fixed-text key.
            if (barcodeScannerDataDestination == BarcodeScannerDataDestination.PreTareValue)
            {
                return LocalizationHelper.Translate("{GlobalBarcodeScannerDataDestinationPreTareValue_FixedText_LFT}");
            }
            return LocalizationHelper.Translate("{GlobalBarcodeScannerDataDestination" + barcodeScannerDataDestination + "}");
        }

        public static string Translate(FeedRate? feedRate)
        {
            // A missing feed rate yields an empty string without any lookup; otherwise the
            // nullable's string conversion gives the underlying enum name.
            if (feedRate == null)
            {
                return string.Empty;
            }
            return LocalizationHelper.Translate("{GlobalFeedRate" + feedRate + "}");
        }

        public static string Translate(AutomaticResultTrigger automaticResultTrigger)
        {
            return LocalizationHelper.Translate("{GlobalMethodAutomaticResultTrigger" + automaticResultTrigger + "}");
        }

        public static string Translate(this ConcentrationUnit concentrationUnit)
        {
            return LocalizationHelper.Translate("{GlobalConcentrationUnit" + concentrationUnit + "}");
        }

        public static string Translate(this ProductionMode productionMode)
        {
            return LocalizationHelper.Translate("{MethodSettingsProductionMode" + productionMode + "}");
        }

        public static string Translate(this ExpiryMode expiryMode)
        {
            return LocalizationHelper.Translate("{MethodSettingsExpiryMode" + expiryMode + "}");
        }

        public static string Translate(LabelCuttingMode labelCuttingMode)
        {
            return ValueTranslator.TranslateEnum(labelCuttingMode);
        }

        public static string Translate(TargetWeightCalculationMode targetWeightCalculationMode)
        {
            return LocalizationHelper.Translate("{GlobalTargetWeightCalculationMode" + targetWeightCalculationMode + "}");
        }

        public static string Translate(this TitrationRfidMode rfidMode)
        {
            return LocalizationHelper.Translate("{GlobalTitrationRfidMode" + rfidMode + "}");
        }

        public static string Translate(WeighingCaptureMode weighingCaptureMode)
        {
            return LocalizationHelper.Translate("{GlobalWeighingCaptureMode" + weighingCaptureMode + "}");
        }

        public static string Translate(this DensityDeterminationType densityDeterminationType)
        {
            return LocalizationHelper.Translate("{GlobalDensityDeterminationType" + densityDeterminationType + "}");
        }

        public static string Translate(this DensityUnit densityUnit)
        {
            return LocalizationHelper.Translate("{GlobalDensityUnit" + densityUnit + "}");
        }

        public static string Translate(AuxiliaryLiquid auxiliaryLiquid)
        {
            return LocalizationHelper.Translate("{GlobalAuxiliaryLiquid" + auxiliaryLiquid + "}");
        }

        /// <summary>
        /// Unlike the other keys, this one carries a Message suffix after the state name.
        /// </summary>
        public static string Translate(WeighingTaskProcessErrorState weighingTaskProcessErrorState)
        {
            return LocalizationHelper.Translate("{PopupWeighingProcessError" + weighingTaskProcessErrorState + "Message}");
        }

        /// <summary>
        /// The key is built by formatting ValueTranslator.LabelPrintoutEnumFormatString with the
        /// runtime type name and the value, so a null value throws NullReferenceException at
        /// GetType before any lookup.
        /// </summary>
        public static string TranslateLabelPrintoutEnum(this object value)
        {
            return LocalizationHelper.Translate(StringHelper.Format("{{" + ValueTranslator.LabelPrintoutEnumFormatString + "}}", value.GetType().Name, value));
        }

        public static string TranslateLabelPrintoutEnum(this LabelFieldId textFieldId, TareStatus tareStatus)
        {
            // Weight and TareWeight labels depend on the tare state; every other field falls
            // through to the generic key for its enum.
            switch (textFieldId)
            {
                case LabelFieldId.Weight:
                    // Any tare state other than TareNo makes the weight a net weight, so Pretared
                    // prints the net text and TareNo the gross text.
                    if (tareStatus != TareStatus.TareNo)
                    {
                        return LocalizationHelper.Translate("{LabelPrintoutLabelFieldIdNetWeight_FixedText_LFT}");
                    }
                    return LocalizationHelper.Translate("{LabelPrintoutLabelFieldIdGrossWeight_FixedText_LFT}");

                case LabelFieldId.TareWeight:
                    // Only Pretared switches the tare field to the pre-tare text; TareNo and every
                    // other state keep the plain tare text.
                    if (tareStatus != TareStatus.Pretared)
                    {
                        return LocalizationHelper.Translate("{LabelPrintoutLabelFieldIdTareWeight_FixedText_LFT}");
                    }
                    return LocalizationHelper.Translate("{LabelPrintoutLabelFieldIdPreTareWeight_FixedText_LFT}");
            }
            // With one argument this resolves to the object overload, boxing the field id so its
            // type name feeds the generic key.
            return TranslateLabelPrintoutEnum(textFieldId);
        }

        public static string Translate(TareMode tareMode)
        {
            // Only PreTare has a fixed-text key; every other mode goes through
            // ValueTranslator.TranslateEnum.
            if (tareMode != TareMode.PreTare)
            {
                return ValueTranslator.TranslateEnum(tareMode);
            }
            return LocalizationHelper.Translate("{GlobalTareModePreTare_FixedText_LFT}");
        }

        public static string Translate(StaticDetectMode staticDetectMode)
        {
            // The two modes reuse the general active and inactive setting texts instead of
            // mode-specific keys.
            switch (staticDetectMode)
            {
                case StaticDetectMode.Disabled:
                    return LocalizationHelper.Translate("{GlobalSettingInactive}");
                case StaticDetectMode.Enabled:
                    return LocalizationHelper.Translate("{GlobalSettingActive}");
                default:
                    // Any value outside the two named members, such as a cast integer, throws
                    // instead of falling back to a generic key.
                    throw new InvalidOperationException("Unknown static detect mode: " + staticDetectMode);
            }
        }

        public static string Translate(this SoluteWeightSource soluteWeightSource)
        {
            return ValueTranslator.TranslateEnum(soluteWeightSource);
        }

        public static string Translate(this SolutionType solutionType)
        {
            return ValueTranslator.TranslateEnum(solutionType);
        }

        public static string Translate(this DosingConcentrationUnit concentrationUnit)
        {
            return ValueTranslator.TranslateEnum(concentrationUnit);
        }

        public static string Translate(this DosingVolumetricConcentrationUnit concentrationUnit)
        {
            return ValueTranslator.TranslateEnum(concentrationUnit);
        }

		#region Method Settings - Protocol

        public static string Translate(MethodProtocolSection protocolSection)
        {
            return LocalizationHelper.Translate("{MethodSettingsProtocol" + protocolSection + "}");
        }

        public static string TranslateProtocolPartEnum(object protocolPart)
        {
            // Only the three protocol part enums are accepted; a null argument fails all three
            // checks and so also throws.
            bool argumentTypeCorrect = (protocolPart is MethodProtocolPart || protocolPart is MethodProtocolPartTask || protocolPart is MethodProtocolPartItem);

            if (!argumentTypeCorrect)
            {
                throw new ArgumentException("The type of protocolPart is incorrect.");
            }

            // Each accepted part maps to its name placed between the protocol prefix and an Info
            // suffix.
            return LocalizationHelper.Translate("{MethodSettingsProtocol" + protocolPart + "Info}");
        }

        #endregion

        public static string Translate(ConcentrationState concentrationState)
        {
            return ValueTranslator.TranslateEnum(concentrationState);
        }
    }
}
