/*
 * Holds one label setup for an enum of field ids: print count, automatic flag, template, barcode
 * delimiter, ten text field slots and six barcode field slots. The slots live as lists of enum
 * values and are exchanged with settings as comma-separated integer strings, where any id not
 * among the available fields is replaced by the enum member marked EmptyLabelFieldAttribute, whose
 * value must be -1. CreateFromSettings fills an instance from the dosing head label settings, and
 * Clone copies one. GetAuditTrailEntry compares two instances setting by setting and slot by slot
 * and turns each difference into a translated audit parameter. The template count properties map
 * each template id to how many text and barcode fields it uses.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Globalization;

using PRIRONOR.DaVinci.Base.Localization;
using PRIRONOR.DaVinci.Base.Helpers;
using PRIRONOR.Spectra.BaseFramework;
using PRIRONOR.DaVinci.BusinessLogic.Utilities.QualityManagement.AuditTrail;
using PRIRONOR.DaVinci.BusinessLogic.Settings;
using PRIRONOR.DaVinci.Database;

namespace PRIRONOR.DaVinci.BusinessLogic.Printing.Label
{
    /// <summary>
    /// The struct and IConvertible constraints let the code call Convert.ChangeType on a field id,
    /// and Enum.ToObject in the parser requires TLabelFieldId to be an enum type.
    /// </summary>
    internal class LabelConfiguration<TLabelFieldId> : ILabelConfiguration<TLabelFieldId> where TLabelFieldId : struct, IConvertible
    {
        /// <summary>
        /// Holds ten "-1" items, one per text slot (MaxTextFields), so that a null or empty stored
        /// string parses to ten empty fields instead of failing the item count check.
        /// </summary>
        private const string EmptyTextsFields = "-1,-1,-1,-1,-1,-1,-1,-1,-1,-1";
        /// <summary>
        /// Holds six "-1" items, one per barcode slot (MaxBarcodeFields), with the same purpose as
        /// the text default.
        /// </summary>
        private const string EmptyBarcodeFields = "-1,-1,-1,-1,-1,-1";

        /// <summary>
        /// Resolved once per instance and used as the replacement for any unavailable id in both
        /// the text and the barcode slots.
        /// </summary>
        readonly TLabelFieldId _emptyTextFieldId;
        /// <summary>
        /// Replaced as a whole by the TextFields setter and changed in place by SetTextFieldId.
        /// After the setter runs it holds exactly MaxTextFields entries.
        /// </summary>
        List<TLabelFieldId> _textFieldIds;
        /// <summary>
        /// Replaced as a whole by the BarcodeFields setter and changed in place by
        /// SetBarcodeFieldId. After the setter runs it holds exactly MaxBarcodeFields entries.
        /// </summary>
        List<TLabelFieldId> _barcodeFieldIds;

        /// <summary>
        /// Returns the first enum value that carries EmptyLabelFieldAttribute. It throws if that
        /// value is not -1, because the "-1" default strings must parse to it, and it throws if no
        /// value carries the attribute.
        /// </summary>
        static TLabelFieldId GetEmptyTextFieldId()
        {
            var allValues = EnumHelper.GetValues<TLabelFieldId>();
            foreach (var value in allValues)
            {
                var hasEmptyTextFieldAttribute = EnumHelper.GetEnumFieldAttributes<TLabelFieldId, EmptyLabelFieldAttribute>(value).Any();
                if (hasEmptyTextFieldAttribute)
                {
                    // Enum values implement IConvertible, so this yields the member's underlying
                    // number for comparison with -1.
                    var numericValue = (int)Convert.ChangeType(value, typeof(int), CultureInfo.InvariantCulture);
                    if (numericValue != -1)
                    {
                        throw new InvalidOperationException("Expecting that the empty enum field '{0}.{1}' has the value -1.".FormatInvariant(typeof(TLabelFieldId).FullName, value));
                    }
                    return value;
                }
            }
            throw new InvalidOperationException("Missing '{0}' on a field of '{1}'.".FormatInvariant(typeof(EmptyLabelFieldAttribute).Name, typeof(TLabelFieldId).FullName));
        }

        /// <summary>
        /// Initializes a new object of type with the passed required settings
        /// </summary>
        /// <param name="settings"></param>
        public static LabelConfiguration<TLabelFieldId> CreateFromSettings(IModulesDosingSettings settings)
        {
            // All enum values become available fields, so a stored id is swapped for the empty
            // field only when it is not a value returned by EnumHelper.GetValues. The initializer
            // runs after the constructor, so the setters here overwrite its empty defaults. A
            // non-empty settings string with the wrong item count makes the setter throw.
            // AutomaticLabel is not read from settings and keeps its default of false.
            return new LabelConfiguration<TLabelFieldId>(
                new ReadOnlyCollection<TLabelFieldId>(EnumHelper.GetValues<TLabelFieldId>()))
                {
                    LabelPrintCount = settings.HeadLabelPrintCount,
                    TemplateId = settings.HeadLabelTemplateId,
                    BarcodeDelimiter = settings.HeadLabelBarcodeDelimiter,
                    TextFields = settings.HeadLabelTextFields,
                    BarcodeFields = settings.HeadLabelBarcodeFields
                };
        }

        /// <summary>
        /// Gets the audit trail entry for the given label configurations
        /// </summary>
        public static AuditTrailEntry GetAuditTrailEntry(ILocalization localization, ActionType actionType, LabelConfiguration<TLabelFieldId> previousConfiguration, LabelConfiguration<TLabelFieldId> newConfiguration)
        {
            #region Parameter validation

            ParameterHelper.ThrowIfNull(localization, "localization");
            ParameterHelper.ThrowIfNull(previousConfiguration, "previousConfiguration");
            ParameterHelper.ThrowIfNull(newConfiguration, "newConfiguration");

            #endregion

            // Parameters are collected in a fixed order: print count, template, delimiter, then
            // changed text slots, then changed barcode slots.
            var auditTrailParameterList = new List<AuditTrailParameter>();

            if (previousConfiguration.LabelPrintCount != newConfiguration.LabelPrintCount)
            {
                auditTrailParameterList.Add(new AuditTrailParameter(
                                                localization.Translate("{PrintLabelViewLabelCount}"),
                                                NumberHelper.ToString(previousConfiguration.LabelPrintCount),
                                                NumberHelper.ToString(newConfiguration.LabelPrintCount)));
            }

            // Both ids are nullable, so a change between no template and some template also counts
            // as a difference.
            if (previousConfiguration.TemplateId != newConfiguration.TemplateId)
            {
                auditTrailParameterList.Add(new AuditTrailParameter(
                                                localization.Translate("{PrintLabelViewLabelTemplate}"),
                                                PrintLabelTranslator.Translate(previousConfiguration.TemplateId),
                                                PrintLabelTranslator.Translate(newConfiguration.TemplateId)));
            }

            // The comparison is on char?, so a delimiter that is set on one side and null on the
            // other is also logged.
            if (previousConfiguration.BarcodeDelimiter != newConfiguration.BarcodeDelimiter)
            {
                auditTrailParameterList.Add(new AuditTrailParameter(localization.Translate("{PrintLabelBarcodeSettingsViewDelimiterSelection}"),
                                                                    PrintLabelTranslator.TranslateBarcodeDelimiter(previousConfiguration.BarcodeDelimiter, true),
                                                                    PrintLabelTranslator.TranslateBarcodeDelimiter(newConfiguration.BarcodeDelimiter, true)));
            }

            // Each changed slot index becomes one parameter with the slot's label and the
            // translated old and new field names. For example, if only slot 2 differs, this yields
            // a single parameter labelled from key number 3.
            var auditTrailParameterListTextFields = previousConfiguration.GetChangedTextFieldIndices(newConfiguration)
                .Select(index => new AuditTrailParameter(GetLabelFieldLabel(localization, index),
                                                            GetLabelFieldName(localization, previousConfiguration, index),
                                                            GetLabelFieldName(localization, newConfiguration, index))).ToList();

            // Works the same way as the text slots, but uses the six barcode slots and their own
            // label keys.
            var auditTrailParameterListBarcodeFields = previousConfiguration.GetChangedBarcodeFieldIndices(newConfiguration)
                .Select(index => new AuditTrailParameter(GetBarcodeFieldLabel(localization, index),
                                                            GetBarcodeFieldName(localization, previousConfiguration, index),
                                                            GetBarcodeFieldName(localization, newConfiguration, index))).ToList();

            auditTrailParameterList.AddRange(auditTrailParameterListTextFields);
            auditTrailParameterList.AddRange(auditTrailParameterListBarcodeFields);

            // When nothing differs, no entry is built and null is returned, so callers must handle
            // a null result.
            if (!auditTrailParameterList.Any())
            {
                return null;
            }

            return new AuditTrailEntry("{ModuleSettingsDosingHeadLabelSettingsChangedAuditTrailAction}", actionType, auditTrailParameterList);
        }

        private static string GetLabelFieldLabel(ILocalization localization, int index)
        {
            // The doubled braces produce literal braces, and the slot number is one-based. For
            // example, index 0 gives "{ModuleSettingsAuditTrailParameterDosingHeadLabel1}", which
            // is then looked up for translation.
            var labelTemplate = "{{ModuleSettingsAuditTrailParameterDosingHeadLabel{0}}}".FormatInvariant(index + 1);
            return localization.Translate(labelTemplate);
        }

        private static string GetBarcodeFieldLabel(ILocalization localization, int index)
        {
            // Builds a one-based key in the same way as the text label, but with the barcode
            // prefix. Index 5 yields the key ending in "BarcodeLabel6".
            var labelTemplate = "{{ModuleSettingsAuditTrailParameterDosingHeadBarcodeLabel{0}}}".FormatInvariant(index + 1);
            return localization.Translate(labelTemplate);
        }

        private static string GetLabelFieldName(ILocalization localization, ILabelConfiguration<TLabelFieldId> labelConfiguration, int index)
        {
            return TranslateFieldId(localization, labelConfiguration.GetTextFieldId(index));
        }

        private static string GetBarcodeFieldName(ILocalization localization, ILabelConfiguration<TLabelFieldId> labelConfiguration, int index)
        {
            return TranslateFieldId(localization, labelConfiguration.GetBarcodeFieldId(index));
        }

        private static string TranslateFieldId(ILocalization localization, TLabelFieldId fieldId)
        {
            // The key is the enum type's name followed directly by the member's name, wrapped in
            // braces. A member Foo of an enum Bar gives "{BarFoo}". For a value with no named
            // member, ToString supplies its number instead of a name.
            var key = "{{{0}{1}}}".FormatInvariant(fieldId.GetType().Name, fieldId.ToString());
            return localization.Translate(key);
        }

        /// <summary>
        /// Creates a LabelConfiguration object with the given available fields and empty text and barcode fields.
        /// </summary>
        public LabelConfiguration(ReadOnlyCollection<TLabelFieldId> availableFieldIds)
        {
            // AvailableFields and the empty id must both be set before TextFields and
            // BarcodeFields are assigned, because the parser behind those setters reads both
            // values.
            ParameterHelper.ThrowIfNull(availableFieldIds, "availableFieldIds");

            _emptyTextFieldId = GetEmptyTextFieldId();

            AvailableFields = availableFieldIds;
            // An empty string makes the setter fall back to the "-1" defaults, so a new instance
            // starts with every text and barcode slot set to the empty field.
            TextFields = string.Empty;
            BarcodeFields = string.Empty;
        }

        /// <summary>
        /// Creates a LabelConfiguration object as a copy of the given configuration.
        /// </summary>
        /// <param name="original"></param>
        LabelConfiguration(LabelConfiguration<TLabelFieldId> original)
        {
            // This copy skips the string setters and the empty-id lookup and takes the already
            // parsed state directly from the original.
            ParameterHelper.ThrowIfNull(original, "original");

            _emptyTextFieldId = original._emptyTextFieldId;
            LabelPrintCount = original.LabelPrintCount;
            AutomaticLabel = original.AutomaticLabel;
            // The read-only collection of available fields is shared with the original rather than
            // copied.
            AvailableFields = original.AvailableFields;
            BarcodeDelimiter = original.BarcodeDelimiter;
            TemplateId = original.TemplateId;
            // The slot lists are copied, so a later SetTextFieldId or SetBarcodeFieldId on either
            // instance does not affect the other.
            _textFieldIds = new List<TLabelFieldId>(original._textFieldIds);
            _barcodeFieldIds = new List<TLabelFieldId>(original._barcodeFieldIds);
        }

        internal string TextFields
        {
            get
            {
                // Serializes the slots back into the stored form. Ten empty slots give the same
                // string as EmptyTextsFields.
                string tmpLabelValue = CreateLabelFieldIdString(_textFieldIds);
                return tmpLabelValue;
            }
            set
            {
                // A null or empty value is replaced by the all-empty default. Any other value must
                // split into exactly MaxTextFields items, or the parser throws
                // ArgumentOutOfRangeException.
                _textFieldIds = GetLabelFieldIdsFromDbString(string.IsNullOrEmpty(value) ? EmptyTextsFields : value,
                                                             MaxTextFields,
                                                             "TextFields");
            }
        }

        internal string BarcodeFields
        {
            get
            {
                string tmpLabelValue = CreateLabelFieldIdString(_barcodeFieldIds);
                return tmpLabelValue;
            }
            set
            {
                // Same rules as TextFields, with six expected items and the barcode default.
                _barcodeFieldIds = GetLabelFieldIdsFromDbString(string.IsNullOrEmpty(value) ? EmptyBarcodeFields : value,
                                                                MaxBarcodeFields,
                                                                "BarcodeFields");
            }
        }

        internal IEnumerable<int> GetChangedTextFieldIndices(LabelConfiguration<TLabelFieldId> labelConfiguration)
        {
            // Both configurations must have the same slot count, because the loop below indexes
            // the other instance with this instance's range.
            if (MaxTextFields != labelConfiguration.MaxTextFields)
            {
                throw new ArgumentOutOfRangeException(StringHelper.Format("The label configurations have different MaxTextFields ({0} and {1})",
                    MaxTextFields, labelConfiguration.MaxTextFields));
            }

            var indices = new List<int>();

            // Compares slot by slot with Equals on the enum values and returns the ascending
            // indices that differ. For example, if only slots 1 and 4 changed, the result is {1,
            // 4}.
            for (int i = 0; i < MaxTextFields; i++)
            {
                if (!GetTextFieldId(i).Equals(labelConfiguration.GetTextFieldId(i)))
                {
                    indices.Add(i);
                }
            }

            return indices;
        }

        internal IEnumerable<int> GetChangedBarcodeFieldIndices(LabelConfiguration<TLabelFieldId> labelConfiguration)
        {
            if (MaxBarcodeFields != labelConfiguration.MaxBarcodeFields)
            {
                throw new ArgumentOutOfRangeException(StringHelper.Format("The label configurations have different MaxBarcodeFields ({0} and {1})",
                    MaxBarcodeFields, labelConfiguration.MaxBarcodeFields));
            }

            var indices = new List<int>();

            // Works like the text comparison, but over the six barcode slots.
            for (int i = 0; i < MaxBarcodeFields; i++)
            {
                if (!GetBarcodeFieldId(i).Equals(labelConfiguration.GetBarcodeFieldId(i)))
                {
                    indices.Add(i);
                }
            }

            return indices;
        }

        private static string CreateLabelFieldIdString(IEnumerable<TLabelFieldId> idList)
        {
            // The "D" format writes an enum as its integer value, so the empty field is written as
            // "-1". This matches what int.Parse reads back in GetParsedFieldIdOrEmptyLabelId.
            string[] labelFieldStringArray = idList.Select(id => string.Format(CultureInfo.InvariantCulture, "{0:D}", id)).ToArray();
            string labelFieldIdString = String.Join(",", labelFieldStringArray);

            return labelFieldIdString;
        }

        private List<TLabelFieldId> GetLabelFieldIdsFromDbString(string labelFieldIdString, int expectedItems, string propertyName)
        {
            // ThrowIfNullOrEmpty returns its argument, which is then split on commas. For example,
            // "3,-1" gives two items, so a text slot string with that value fails the count check
            // below.
            string[] splitLabelFieldIds = ParameterHelper.ThrowIfNullOrEmpty(labelFieldIdString, "labelFieldIdString").Split(',');
            if (splitLabelFieldIds.Length != expectedItems)
            {
                throw new ArgumentOutOfRangeException(StringHelper.Format("The method property {0} contains an invalid string.", propertyName));
            }
            // Parsing is deferred until ToList runs, so a non-numeric item throws only at that
            // point.
            var tmpUserLabelFieldIds = splitLabelFieldIds.Select(item => GetParsedFieldIdOrEmptyLabelId(item));

            return tmpUserLabelFieldIds.ToList();
        }

        private TLabelFieldId GetParsedFieldIdOrEmptyLabelId(string fieldIdString)
        {
            // int.Parse with the invariant culture throws FormatException for any item that is not
            // an integer. It accepts surrounding whitespace, so "3, 5" still parses.
            int labelFieldIdInt = int.Parse(fieldIdString, CultureInfo.InvariantCulture);
            // Enum.ToObject accepts numbers that match no enum member, so the availability check
            // on the next line is what filters those out.
            var labelFieldId = (TLabelFieldId)Enum.ToObject(typeof(TLabelFieldId), labelFieldIdInt);
            // Any id missing from AvailableFields is silently replaced by the empty id instead of
            // raising an error, unlike the Set methods, which throw.
            var returnValue = AvailableFields.Contains(labelFieldId) ? labelFieldId : _emptyTextFieldId;

            return returnValue;
        }

        #region ILabelConfiguration<TLabelFieldId> Members

        /// <summary>
        /// Creates a copy of a LabelConfiguration that has same values in its field configurations and printCounters
        /// </summary>
        /// <returns></returns>
        public ILabelConfiguration<TLabelFieldId> Clone()
        {
            // Uses the private copy constructor, so the clone owns its own slot lists and has the
            // same values as this instance.
            return new LabelConfiguration<TLabelFieldId>(this);
        }

        /// <summary>
        /// Gets all available fields.
        /// </summary>
        public ReadOnlyCollection<TLabelFieldId> AvailableFields { get; private set; }

        /// <summary>
        /// Gets the maximum count of text fields.
        /// </summary>
        public int MaxTextFields
        {
            // Must match the item count of EmptyTextsFields and of any stored text field string.
            get { return 10; }
        }

        /// <summary>
        /// Gets the maximum count of barcode fields.
        /// </summary>
        public int MaxBarcodeFields
        {
            // Must match the item count of EmptyBarcodeFields and of any stored barcode field
            // string.
            get { return 6; }
        }

        /// <summary>
        /// Gets or sets the label print count.
        /// </summary>
        public int LabelPrintCount { get; set; }

        /// <summary>
        /// Gets or sets if labels shall be automatically printed.
        /// </summary>
        public Boolean AutomaticLabel { get; set; }

        /// <summary>
        /// Returns the specified text field ID at index.
        /// </summary>
        /// <param name="index">Specifies the index. Must be 0..9.</param>
        /// <returns>Specified text field ID.</returns>
        public TLabelFieldId GetTextFieldId(int index)
        {
            // Valid indices run from 0 to MaxTextFields minus one; any other index throws before
            // the list is read.
            if (index < 0 || index >= MaxTextFields)
            {
                throw new ArgumentOutOfRangeException("index", StringHelper.Format("The index has to be between 0 and {0}.", MaxTextFields));
            }

            return _textFieldIds[index];
        }

        /// <summary>
        /// Sets the text field ID by the given index.
        /// </summary>
        /// <param name="index">Specifies the index. Must be 0..9.</param>
        /// <param name="fieldId">Specifies the text field ID.</param>
        public void SetTextFieldId(int index, TLabelFieldId fieldId)
        {
            if (index < 0 || index >= MaxTextFields)
            {
                throw new ArgumentOutOfRangeException("index", StringHelper.Format("The index has to be between 0 and {0}.", MaxTextFields));
            }
            // Only ids in AvailableFields can be stored, so every slot always holds an available
            // id or the empty id.
            if (!AvailableFields.Contains(fieldId))
            {
                throw new ArgumentOutOfRangeException("fieldId", "The provided field is not part of the available fields");
            }

            _textFieldIds[index] = fieldId;
        }

        /// <summary>
        /// Returns the specified barcode field ID at index.
        /// </summary>
        /// <param name="index">Specifies the index. Must be 0..5.</param>
        /// <returns>Specified barcode field ID.</returns>
        public TLabelFieldId GetBarcodeFieldId(int index)
        {
            // Valid indices run from 0 to MaxBarcodeFields minus one.
            if (index < 0 || index >= MaxBarcodeFields)
            {
                throw new ArgumentOutOfRangeException("index", StringHelper.Format("The index has to be between 0 and {0}.", MaxBarcodeFields));
            }

            return _barcodeFieldIds[index];
        }

        /// <summary>
        /// Sets the barcode field ID by the given index.
        /// </summary>
        /// <param name="index">Specifies the index. Must be 0..5.</param>
        /// <param name="fieldId">Specifies the barcode field ID.</param>
        public void SetBarcodeFieldId(int index, TLabelFieldId fieldId)
        {
            if (index < 0 || index >= MaxBarcodeFields)
            {
                throw new ArgumentOutOfRangeException("index", StringHelper.Format("The index has to be between 0 and {0}.", MaxBarcodeFields));
            }
            // Rejects unavailable ids in the same way as SetTextFieldId.
            if (!AvailableFields.Contains(fieldId))
            {
                throw new ArgumentOutOfRangeException("fieldId", "The provided field is not part of the available fields");
            }

            _barcodeFieldIds[index] = fieldId;
        }
        
        /// <summary>
        /// Gets or sets the type of label to be printed
        /// </summary>
        public LabelTemplateId? TemplateId { get; set;}
        
        /// <summary>
        /// Gets the current number of text fields that belong to the current label template
        /// </summary>
        public int TemplateTextFieldsCount
        {
            get
            {
                // Having no template means the label uses no text fields. Any template id not
                // listed here throws, so adding a template requires a new case. For example, Type4
                // uses 8 of the 10 text slots.
                switch (TemplateId)
                {
                    case null:                  return 0;
                    case LabelTemplateId.Type1: return 5;
                    case LabelTemplateId.Type2: return 5;
                    case LabelTemplateId.Type3: return 5;
                    case LabelTemplateId.Type4: return 8;
                    case LabelTemplateId.Type5: return 10;
                    case LabelTemplateId.Type6: return 5;
                    case LabelTemplateId.Type7: return 8;
                    case LabelTemplateId.Type8: return 3;
                    case LabelTemplateId.Type9: return 3;
                    case LabelTemplateId.Type10: return 6;
                    default: throw new InvalidOperationException("Unknown label template type: " + TemplateId.Value);
                }
            }
        }

        /// <summary>
        /// Gets the current number of barcode fields that belong to the current label template
        /// </summary>
        public int TemplateBarcodeDimensionCount
        {
            get
            {
                // Gives the barcode count for each template and follows the same rules as the text
                // count: null yields 0 and an unlisted id throws. For example, Type8 uses 1 of the
                // 6 barcode slots.
                switch (TemplateId)
                {
                    case null:                  return 0;
                    case LabelTemplateId.Type1: return 2;
                    case LabelTemplateId.Type2: return 2;
                    case LabelTemplateId.Type3: return 0;
                    case LabelTemplateId.Type4: return 2;
                    case LabelTemplateId.Type5: return 0;
                    case LabelTemplateId.Type6: return 0;
                    case LabelTemplateId.Type7: return 2;
                    case LabelTemplateId.Type8: return 1;
                    case LabelTemplateId.Type9: return 1;
                    case LabelTemplateId.Type10:return 1;
                    default: throw new InvalidOperationException("Unknown label template type: " + TemplateId.Value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the barcode delimiter
        /// </summary>
        public char? BarcodeDelimiter { get; set; }
            
        /// <summary>
        /// Gets a bool value whether a user defined barcode delimiter is set
        /// </summary>
        public bool IsBarcodeDelimiterUserDefined
        {
            get 
            {
                // Comparing a char? with an int lifts the comparison, and it yields false when the
                // delimiter is null. As a result, only characters 33 through 126 count as user
                // defined: ';' (59) is true, while a space (32) or null is false.
                return BarcodeDelimiter > 32 && BarcodeDelimiter != null       // 32 is the space character and the first one that should be accepted
                    && BarcodeDelimiter < 127 && BarcodeDelimiter != null;     // 127 is the delete character
            }
        }

        #endregion
    }
}
