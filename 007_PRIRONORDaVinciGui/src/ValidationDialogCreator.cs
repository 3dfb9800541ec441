/*
 * Builds and shows warning message boxes that tell the user which item-template fields failed
 * validation. Each public method first checks its input and throws ArgumentException if the check
 * fails. It then turns every field into a localized "- name" line through CreateBulletListEntry.
 * Finally it calls ShowSmallMessageBox with a translated title, a warning icon, Close as the only
 * action, and two text areas: an explanation first and the bullet list second. The only state
 * shared between calls is the two injected services, so the methods can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.BusinessLogic.Helpers;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals;
using PRIRONOR.DaVinci.BusinessLogic.Methods.Sqc;
using PRIRONOR.DaVinci.Devices.Loadcell;
using PRIRONOR.DaVinci.Devices.Utilities;
using PRIRONOR.Spectra.BaseFramework;

namespace PRIRONOR.DaVinci.Gui
{
    /// <summary>
    /// Holds no per-dialog state. Each Show method builds its text from scratch and shows it at
    /// once.
    /// </summary>
    public class ValidationDialogCreator
    {
        private readonly IMessageBoxGuiService _messageGuiService;
        private readonly ILocalization _localization;

        public ValidationDialogCreator(IMessageBoxGuiService messageGuiService, ILocalization localization)
        {
            _messageGuiService = messageGuiService;
            _localization = localization;
        }

        /// <summary>
        /// Lists required fields that were left empty. The template is checked for null but is not
        /// read afterwards.
        /// </summary>
        public void ShowEmptyRequiredSqcFieldsDialog(IEnumerable<string> listWithEmptyFields, ISqcWeighingItemTemplate sqcWeighingItemTemplate)
        {
            // An empty field list or a null template throws before any text is built or any dialog
            // is shown.
            if (!listWithEmptyFields.Any() || sqcWeighingItemTemplate == null)
            {
                throw new ArgumentException("Provided arguments are not valid");
            }

            var list = new StringBuilder();

            foreach (var field in listWithEmptyFields)
            {
                // Callers pass short field names, not resource keys. For example, the field
                // "TargetWeight" becomes the key "{ItemTemplateEditorViewTargetWeightLabel}"
                // before translation.
                var translatedField = _localization.Translate("{" + "ItemTemplateEditorView" + field + "Label" + "}");
                CreateBulletListEntry(list,translatedField);
            }

            // The second text element also gets the number of listed fields. Enumerable.Count
            // re-enumerates the input, and Convert.ToUInt16 throws OverflowException above 65535.
            _messageGuiService.ShowSmallMessageBox(
                _localization.Translate("{" + "GlobalInvalidDataMessageBoxTitle" + "}"),
                MessageBoxIcon.Warning,
                null,
                new[]
                {
                    Workaction.Close
                },
                new List<TextArea>
                {
                    new TextArea(new TextElement(_localization.Translate("{" + "GlobalInvalidDataMessageBoxContent" + "}"))),
                    new TextArea(new TextElement(list.ToString(),Convert.ToUInt16(listWithEmptyFields.Count())))
                },
                null);
        }

        /// <summary>
        /// Explains that values fall outside the range the loadcell allows. The message also names
        /// the liquid density, which the allowed range depends on.
        /// </summary>
        public void ShowDataNotInRange(IEnumerable<string> listWithInvalidFields, ISqcWeighingItemTemplate sqcWeighingItemTemplate, ILoadcellSettings loadcellSettings)
        {
            // The target weight is read before the guard. A missing target weight is then rejected
            // together with an empty field list.
            var targetWeight = sqcWeighingItemTemplate.TargetWeight;
            if (!listWithInvalidFields.Any() || targetWeight == null)
            {
                throw new ArgumentException("Provided arguments are not valid");
            }

            var list = new StringBuilder();

            foreach (var field in listWithInvalidFields)
            {
                // Unlike the empty-fields dialog, each entry is translated as given, so callers
                // must pass complete localization keys.
                var translatedField = _localization.Translate(field);
                CreateBulletListEntry(list, translatedField);
            }

            var liquidDensity = sqcWeighingItemTemplate.LiquidDensity;
            var liquidDensityWeightUnit = _localization.Translate(sqcWeighingItemTemplate.DensityWeightUnit);

            // Builds the unit text shown next to the limits from the target weight's unit and
            // custom unit.
            string targetWeightUnit = WeightUnitStringMapper.GetStringValue(targetWeight.Unit, targetWeight.CustomUnit);
            var displayUnit = sqcWeighingItemTemplate.DisplayUnit;
            var displayUnitCustomUnit = sqcWeighingItemTemplate.CustomUnit;
            // The minimum and maximum come from the template's display unit, its custom unit and
            // the loadcell settings.
            var methodMinimumWeight = ValidationHelper.GetMinimumWeight(displayUnit, loadcellSettings,displayUnitCustomUnit);
            var methodMaximumWeight = ValidationHelper.GetMaximalWeight(displayUnit, loadcellSettings,displayUnitCustomUnit);

            var generalText = _localization.Translate("{SqcDataOutOfRangeMessageBoxTitle}");
            // The translated templates take positional arguments: density and density unit here,
            // then minimum, maximum and unit on the next line.
            var dependenciesText = _localization.Translate("{SqcDataOutOfRangeMessageBoxDependencies}", liquidDensity, liquidDensityWeightUnit);
            var limitationsText = _localization.Translate("{SqcDataOutOfRangeMessageBoxLimitations}", methodMinimumWeight, methodMaximumWeight, targetWeightUnit);
            // The dependencies and limitations are joined with one space and shown as a single
            // paragraph above the list.
            var explanatoryText = StringHelper.Format("{0} {1}", dependenciesText, limitationsText);

            _messageGuiService.ShowSmallMessageBox(
                generalText,
                MessageBoxIcon.Warning,
                null,
                new[]
                {
                    Workaction.Close
                },
                new List<TextArea>
                {
                    new TextArea(new TextElement(explanatoryText)),
                    new TextArea(new TextElement(list.ToString()))
                },
                null);
        }

        /// <summary>
        /// Same layout as ShowDataNotInRange. Here the limit is the finest precision allowed for
        /// the target weight's unit.
        /// </summary>
        public void ShowPrecisionTooHigh(IEnumerable<string> listWithInvalidFields, IWeighingResultItemTemplate sqcWeighingItemTemplate)
        {
            var targetWeight = sqcWeighingItemTemplate.TargetWeight;
            if (!listWithInvalidFields.Any() || targetWeight == null)
            {
                throw new ArgumentException("Provided arguments are not valid");
            }

            var list = new StringBuilder();

            foreach (var field in listWithInvalidFields)
            {
                var translatedField = _localization.Translate(field);
                CreateBulletListEntry(list, translatedField);
            }

            string weightUnit = WeightUnitStringMapper.GetStringValue(targetWeight.Unit, targetWeight.CustomUnit);
            // The precision is reported as an absolute value in the same unit as the weightUnit
            // text passed with it.
            var maxPrecision = ValidationHelper.GetMaxPrecisionAsAbsoluteValue(targetWeight.Unit,targetWeight.CustomUnit);

            var generalText = _localization.Translate("{SqcPrecisionTooHighMessageBoxTitle}");
            var dependenciesText = _localization.Translate("{SqcPrecisionTooHighMessageBoxDependencies}");
            var limitationsText = _localization.Translate("{SqcPrecisionTooHighMessageBoxLimitations}", maxPrecision, weightUnit);
            var explanatoryText = StringHelper.Format("{0} {1}", dependenciesText, limitationsText);

            _messageGuiService.ShowSmallMessageBox(
                generalText,
                MessageBoxIcon.Warning,
                null,
                new[]
                {
                    Workaction.Close
                },
                new List<TextArea>
                {
                    new TextArea(new TextElement(explanatoryText)),
                    new TextArea(new TextElement(list.ToString()))
                },
                null);
        }

        /// <summary>
        /// Uses the same key pattern and layout as the empty-fields dialog, but with
        /// tolerance-range content text.
        /// </summary>
        public void ShowIncorrectSqcToleranceRangeFieldsDialog(IEnumerable<string> listWithIncorrectSqcToleranceRangeFields)
        {
            // A null list is caught before Any is called, so both null and empty input end in
            // ArgumentException.
            if (listWithIncorrectSqcToleranceRangeFields == null || !listWithIncorrectSqcToleranceRangeFields.Any())
            {
                throw new ArgumentException("Provided arguments are not valid");
            }

            var list = new StringBuilder();

            foreach (var field in listWithIncorrectSqcToleranceRangeFields)
            {
                var translatedField = _localization.Translate("{" + "ItemTemplateEditorView" + field + "Label" + "}");
                CreateBulletListEntry(list, translatedField);
            }

            _messageGuiService.ShowSmallMessageBox(
                _localization.Translate("{" + "GlobalInvalidDataMessageBoxTitle" + "}"),
                MessageBoxIcon.Warning,
                null,
                new[]
                {
                    Workaction.Close
                },
                new List<TextArea>
                {
                    new TextArea(new TextElement(_localization.Translate("{" + "GlobalInvalidToleranceRangesMessageBoxContent" + "}"))),
                    new TextArea(new TextElement(list.ToString(), Convert.ToUInt16(listWithIncorrectSqcToleranceRangeFields.Count())))
                },
                null);
        }

        /// <summary>
        /// Appends one bullet line and its line break, so "Mass" adds "- Mass" plus
        /// Environment.NewLine. The finished list therefore ends with a line break.
        /// </summary>
        private static void CreateBulletListEntry(StringBuilder list, string entryName)
        {
            list.Append("- ");
            list.Append(entryName);
            list.AppendLine(string.Empty);
        }
    }
}
