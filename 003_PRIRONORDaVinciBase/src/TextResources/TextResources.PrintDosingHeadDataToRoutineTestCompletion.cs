/*
 * Exposes a block of localized user-interface texts as static read-only string properties. Each
 * property hands one fixed key to the shared ResourceManager, together with resourceCulture, and
 * returns whatever text comes back. The keys cover dosing-head data printing, label printing,
 * process-abort messages and titles, device default names, liquid purge, balance and password
 * reset prompts, and routine-test audit-trail and completion texts. None of the getters keeps any
 * state: the lookup runs on every read, so the value of resourceCulture at the moment of the read
 * decides which language is returned. Properties can be read in any order.
 */
namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {

        /// <summary>
        /// Text for the case where printing dosing-head data finds the printer offline. The getter
        /// passes the key and resourceCulture to ResourceManager.GetString on every read and caches
        /// nothing. If resourceCulture changes between two reads, the first read returns text for
        /// the old culture and the second returns text for the new one. A caller that keeps the
        /// returned string keeps the language that was current when it read it.
        /// </summary>
        public static string PrintDosingHeadDataErrorPrinterOfflineMessage {
            get {
                // The key literal is spelled exactly like the property name, and so is every other
                // key in this class. A rename made only to the property leaves this string
                // untouched, so the lookup still works. Changing only the literal makes the lookup
                // miss unless the resource entry is renamed to match. Whatever GetString yields
                // for a missing key is passed straight through, because the getter does no
                // checking of its own.
                return ResourceManager.GetString("PrintDosingHeadDataErrorPrinterOfflineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title that goes with the offline message above. The pair share the prefix
        /// PrintDosingHeadDataErrorPrinterOffline and differ only in the Message and Title suffix.
        /// A new error case added to this group should follow the same two-key pattern, so that
        /// message and title are looked up separately and can be translated independently.
        /// </summary>
        public static string PrintDosingHeadDataErrorPrinterOfflineTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorPrinterOfflineTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for a printer failure of unknown kind during dosing-head data printing. It is
        /// the second Message/Title pair under the PrintDosingHeadDataErrorPrinter prefix, next to
        /// the offline pair. Its lookup uses the same ResourceManager and resourceCulture as every
        /// other getter here.
        /// </summary>
        public static string PrintDosingHeadDataErrorPrinterUnknownErrorMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorPrinterUnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title matching the unknown-error message above. It is resolved by its own key, so the
        /// title and the message are separate entries and can differ in length or wording per
        /// culture.
        /// </summary>
        public static string PrintDosingHeadDataErrorPrinterUnknownErrorTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataErrorPrinterUnknownErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the plain PrintDosingHeadData texts, which are the label, progress, proceeding,
        /// protocol, retrying and title entries. Properties appear in ordinal order of their names,
        /// which is why PrintDosingHeadDataLabel comes after the PrintDosingHeadDataError entries:
        /// 'E' sorts before 'L'. A new key in this group belongs at its ordinal place to keep the
        /// listing searchable.
        /// </summary>
        public static string PrintDosingHeadDataLabel {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Progress text for dosing-head data printing. It is fetched fresh on every read, so a
        /// progress display that reads it again after a culture switch picks up the new language.
        /// </summary>
        public static string PrintDosingHeadDataPrintProgressMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataPrintProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Proceeding text for the dosing-head data flow. Its key differs from
        /// PrintDosingHeadDataProgressMessage only after the shared "Pro" prefix, and ordinal order
        /// places "Proceeding" before "Progress", because 'c' sorts before 'g'. Here, however,
        /// ProgressMessage sits above it, so adding keys nearby needs a check against the
        /// surrounding order.
        /// </summary>
        public static string PrintDosingHeadDataProceedingMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataProceedingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Protocol text for dosing-head data printing. It uses the same uncached lookup as its
        /// neighbours and returns the resource text unchanged.
        /// </summary>
        public static string PrintDosingHeadDataProtocol {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        /// Retrying text for dosing-head data printing. Its key is independent of the offline and
        /// unknown-error keys, so its wording can change without affecting those entries.
        /// </summary>
        public static string PrintDosingHeadDataRetryingMessage {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataRetryingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for the dosing-head data printing group. Like every getter here, it is static and
        /// needs no instance of TextResources.
        /// </summary>
        public static string PrintDosingHeadDataTitle {
            get {
                return ResourceManager.GetString("PrintDosingHeadDataTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Default display name for a printer. PumpDefaultName and RfidReaderDefaultName further
        /// down follow the same &lt;Device&gt;DefaultName key pattern. Each key is looked up on its
        /// own, so a translation can change one device name without touching the others.
        /// </summary>
        public static string PrinterDefaultName {
            get {
                return ResourceManager.GetString("PrinterDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Delimiter-selection text for the barcode settings view of label printing. The three
        /// Delimiter keys, Selection, Title and UserDefined, share the
        /// PrintLabelBarcodeSettingsViewDelimiter prefix and are listed in ordinal name order.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewDelimiterSelection {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewDelimiterSelection", resourceCulture);
            }
        }
        
        /// <summary>
        /// Heading text for the barcode delimiter settings, resolved by its own key through the
        /// shared ResourceManager.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewDelimiterTitle {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewDelimiterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text for the user-defined delimiter choice in the barcode settings. It is a separate key
        /// from the selection text, so both can be localized independently.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewDelimiterUserDefined {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewDelimiterUserDefined", resourceCulture);
            }
        }
        
        /// <summary>
        /// First of the barcode field texts, which run from Field1 to Field6. Each number has its
        /// own property and key, with no indexed lookup, so a seventh field needs a new property
        /// with key PrintLabelBarcodeSettingsViewField7 and a matching resource entry.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField1 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode field text number 2, fetched with the same uncached lookup as Field1.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField2 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode field text number 3. Because the numbers run only from 1 to 6 here, there is no
        /// two-digit name that could break the ordinal order of this group.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField3 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode field text number 4.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField4 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode field text number 5.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField5 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode field text number 6, the highest barcode field number among these properties.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewField6 {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewField6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Heading for the barcode fields group. It comes after Field6 because in ordinal
        /// comparison "Fields" sorts after "Field6": 's' is greater than '6'.
        /// </summary>
        public static string PrintLabelBarcodeSettingsViewFieldsTitle {
            get {
                return ResourceManager.GetString("PrintLabelBarcodeSettingsViewFieldsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// First of the label field texts, numbered 1 to 10. The listing follows ordinal name
        /// order, so Field10 comes right after Field1 and before Field2. Comparing "Field1" with
        /// "Field10", the shorter prefix sorts first; comparing "Field10" with "Field2", '1' sorts
        /// before '2'. A future Field11 would go between Field10 and Field2.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField1 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 10. It is placed second only because of the ordinal order
        /// explained above; its key is independent and carries no positional meaning in the lookup.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField10 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField10", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 2.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField2 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 3.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField3 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 4.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField4 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 5.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField5 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 6.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField6 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 7.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField7 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField7", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 8.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField8 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label field text number 9, the last entry of the group in ordinal order even though 10
        /// is the highest number.
        /// </summary>
        public static string PrintLabelFieldsSettingsViewField9 {
            get {
                return ResourceManager.GetString("PrintLabelFieldsSettingsViewField9", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text for the "no template" entry of label templates. It precedes Type1 because 'N' sorts
        /// before 'T'. It is a separate key and not number 0, so it cannot be reached by building a
        /// Type key from a number.
        /// </summary>
        public static string PrintLabelTemplateNone {
            get {
                return ResourceManager.GetString("PrintLabelTemplateNone", resourceCulture);
            }
        }
        
        /// <summary>
        /// First label template type. Types run from 1 to 10, with the same ordinal placement as
        /// the label fields: Type1, Type10, then Type2 through Type9.
        /// </summary>
        public static string PrintLabelTemplateType1 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 10, listed directly after Type1 because of ordinal name order.
        /// </summary>
        public static string PrintLabelTemplateType10 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType10", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 2.
        /// </summary>
        public static string PrintLabelTemplateType2 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 3.
        /// </summary>
        public static string PrintLabelTemplateType3 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 4.
        /// </summary>
        public static string PrintLabelTemplateType4 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType4", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 5.
        /// </summary>
        public static string PrintLabelTemplateType5 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType5", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 6.
        /// </summary>
        public static string PrintLabelTemplateType6 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType6", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 7.
        /// </summary>
        public static string PrintLabelTemplateType7 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType7", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 8.
        /// </summary>
        public static string PrintLabelTemplateType8 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType8", resourceCulture);
            }
        }
        
        /// <summary>
        /// Template type 9, last in this group's ordinal order.
        /// </summary>
        public static string PrintLabelTemplateType9 {
            get {
                return ResourceManager.GetString("PrintLabelTemplateType9", resourceCulture);
            }
        }
        
        /// <summary>
        /// Barcode text for the label printing view. The four PrintLabelView keys, Barcode, Fields,
        /// LabelCount and LabelTemplate, are separate from the longer PrintLabelBarcodeSettingsView
        /// and PrintLabelFieldsSettingsView keys above.
        /// </summary>
        public static string PrintLabelViewBarcode {
            get {
                return ResourceManager.GetString("PrintLabelViewBarcode", resourceCulture);
            }
        }
        
        /// <summary>
        /// Fields text for the label printing view.
        /// </summary>
        public static string PrintLabelViewFields {
            get {
                return ResourceManager.GetString("PrintLabelViewFields", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label-count text for the label printing view.
        /// </summary>
        public static string PrintLabelViewLabelCount {
            get {
                return ResourceManager.GetString("PrintLabelViewLabelCount", resourceCulture);
            }
        }
        
        /// <summary>
        /// Label-template text for the label printing view.
        /// </summary>
        public static string PrintLabelViewLabelTemplate {
            get {
                return ResourceManager.GetString("PrintLabelViewLabelTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the process-abort content texts, one or more per abort reason, under the prefix
        /// ProcessAbortReasonMessageBoxContentFor. The matching titles use the prefix
        /// ProcessAbortReasonMessageBoxTitleFor and come later, because "Content" sorts before
        /// "Title". The alibi-error case has a single content key with no number.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightAlibiError {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightAlibiError", resourceCulture);
            }
        }
        
        /// <summary>
        /// First part of the content for a failed weight capture. Reasons with numbered keys split
        /// their content into parts 1 and 2, each looked up separately. Anything that shows them
        /// has to request both keys to get the whole text.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightFailed1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightFailed1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second part of the failed weight capture content. Its key differs from part 1 only in
        /// the final digit.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightFailed2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightFailed2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for an unstable captured weight.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightNotStable {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightNotStable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for an overload during weight capture.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightOverload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightOverload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for an underload during weight capture.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForCaptureWeightUnderload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForCaptureWeightUnderload", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for a dosing-lift overload. It is split into parts 1 and 2, like the
        /// capture-failed content.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForDosingLiftOverload1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForDosingLiftOverload1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for a dosing-lift overload.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForDosingLiftOverload2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForDosingLiftOverload2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for a dosing overload. It is separate from the dosing-lift overload
        /// keys above.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForDosingOverload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForDosingOverload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for a dosing position that cannot be reached.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForDosingPositionNotReachable {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForDosingPositionNotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Single content text for a dosing underload.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForDosingUnderload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForDosingUnderload", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for a liquid flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForLiquidFlowTooLow1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForLiquidFlowTooLow1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for a liquid flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForLiquidFlowTooLow2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForLiquidFlowTooLow2", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for the no-vial-detected reason. Its second part is split further
        /// into Item1 and Item2, so the reason uses three keys in total: ...NoVialDetected1,
        /// ...NoVialDetected2Item1 and ...NoVialDetected2Item2.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForNoVialDetected1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForNoVialDetected1", resourceCulture);
            }
        }
        
        /// <summary>
        /// First item of the second no-vial-detected content part.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForNoVialDetected2Item1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForNoVialDetected2Item1", resourceCulture);
            }
        }

        /// <summary>
        /// Second item of the second no-vial-detected content part. Each item is its own resource
        /// entry, so the items can be reordered or reworded per culture without touching part 1.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForNoVialDetected2Item2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForNoVialDetected2Item2", resourceCulture);
            }
        }

        /// <summary>
        /// First content part for a powder flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForPowderFlowTooLow1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForPowderFlowTooLow1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for a powder flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForPowderFlowTooLow2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForPowderFlowTooLow2", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for powder that is too hard.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForPowderTooHard1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForPowderTooHard1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for powder that is too hard.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForPowderTooHard2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForPowderTooHard2", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for an RFID tag error.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForRfidTagError1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForRfidTagError1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for an RFID tag error.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForRfidTagError2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForRfidTagError2", resourceCulture);
            }
        }
        
        /// <summary>
        /// First content part for the case where target weight plus tare weight exceeds balance
        /// capacity. Its key is the longest in this group but is still one unbroken literal.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForTargetWeightPlusTareWeightExceedBalanceCapacity1 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForTargetWeightPlusTareWeightExceedBalanceCapacity1", resourceCulture);
            }
        }
        
        /// <summary>
        /// Second content part for the target-plus-tare capacity case.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxContentForTargetWeightPlusTareWeightExceedBalanceCapacity2 {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxContentForTargetWeightPlusTareWeightExceedBalanceCapacity2", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the process-abort titles. Each title is a single key with no part number, even
        /// where the content is split. Capture-failed, for example, has two content keys but one
        /// title key.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForCaptureWeightAlibiError {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForCaptureWeightAlibiError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a failed weight capture, shared by content parts 1 and 2.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForCaptureWeightFailed {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForCaptureWeightFailed", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an unstable captured weight.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForCaptureWeightNotStable {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForCaptureWeightNotStable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an overload during weight capture.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForCaptureWeightOverload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForCaptureWeightOverload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an underload during weight capture.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForCaptureWeightUnderload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForCaptureWeightUnderload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a dosing-lift overload.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForDosingLiftOverload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForDosingLiftOverload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a dosing overload.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForDosingOverload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForDosingOverload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a dosing position that cannot be reached.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForDosingPositionNotReachable {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForDosingPositionNotReachable", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a dosing underload.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForDosingUnderload {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForDosingUnderload", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a liquid flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForLiquidFlowTooLow {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForLiquidFlowTooLow", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for no vial detected, covering all three of its content keys.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForNoVialDetected {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForNoVialDetected", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a powder flow that is too low.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForPowderFlowTooLow {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForPowderFlowTooLow", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for powder that is too hard.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForPowderTooHard {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForPowderTooHard", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a pump error, resolved through the same uncached lookup as the other titles.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForPumpError {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForPumpError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an RFID tag error.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForRfidTagError {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForRfidTagError", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for the target-plus-tare capacity case. The key literal below is split into
        /// "…ExceedBalanceCap" and "acity". Joining two string constants with + produces one
        /// constant, so the key passed to GetString is exactly the property name. A search for the
        /// full key text will not find this line, because of the split.
        /// </summary>
        public static string ProcessAbortReasonMessageBoxTitleForTargetWeightPlusTareWeightExceedBalanceCapacity {
            get {
                return ResourceManager.GetString("ProcessAbortReasonMessageBoxTitleForTargetWeightPlusTareWeightExceedBalanceCap" +
                        "acity", resourceCulture);
            }
        }

        /// <summary>
        /// Default display name for a pump, following the same &lt;Device&gt;DefaultName pattern as
        /// PrinterDefaultName.
        /// </summary>
        public static string PumpDefaultName {
            get {
                return ResourceManager.GetString("PumpDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Peripheral software version text for the pump module.
        /// RfidReaderPeripheralSoftwareVersion follows the same
        /// &lt;Device&gt;PeripheralSoftwareVersion pattern.
        /// </summary>
        public static string PumpModulePeripheralSoftwareVersion {
            get {
                return ResourceManager.GetString("PumpModulePeripheralSoftwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the liquid dosing purge texts under the PurgeLiquidDosing prefix. This one is
        /// the popup description for configuring a purge. The popup descriptions for moving to the
        /// dosing position and for a purge in progress have their own keys.
        /// </summary>
        public static string PurgeLiquidDosingConfigurePurgePopupDescriptionMessage {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingConfigurePurgePopupDescriptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Duration text for liquid dosing purge. The suffix that follows is a separate key, so a
        /// culture can change label and suffix independently.
        /// </summary>
        public static string PurgeLiquidDosingDuration {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingDuration", resourceCulture);
            }
        }
        
        /// <summary>
        /// Suffix that goes with the purge duration text. Keeping it apart from
        /// PurgeLiquidDosingDuration lets each culture choose its own wording for the suffix.
        /// </summary>
        public static string PurgeLiquidDosingDurationSuffix {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingDurationSuffix", resourceCulture);
            }
        }
        
        /// <summary>
        /// Popup description for moving to the dosing position during a purge.
        /// </summary>
        public static string PurgeLiquidDosingMoveToDosingPositionPopupDescriptionMessage {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingMoveToDosingPositionPopupDescriptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Popup description while a purge is in progress.
        /// </summary>
        public static string PurgeLiquidDosingPurgeInProgressPopupDescriptionMessage {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingPurgeInProgressPopupDescriptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for liquid dosing purge.
        /// </summary>
        public static string PurgeLiquidDosingTitle {
            get {
                return ResourceManager.GetString("PurgeLiquidDosingTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Popup title for a balance reset request. It is a separate key from
        /// RequestResetBalanceMessage below, even though the word order in the two names differs.
        /// </summary>
        public static string RequestBalanceResetPopupTitle {
            get {
                return ResourceManager.GetString("RequestBalanceResetPopupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for a balance reset request.
        /// </summary>
        public static string RequestResetBalanceMessage {
            get {
                return ResourceManager.GetString("RequestResetBalanceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the reset-password popup texts, all under the prefix RequestResetPasswordPopup.
        /// This message concerns unblocking a password through service. Its key is separate from
        /// the general contact-service message that follows.
        /// </summary>
        public static string RequestResetPasswordPopupContactServiceForUnblockPasswordMessage {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupContactServiceForUnblockPasswordMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// General contact-service message in the reset-password popup.
        /// </summary>
        public static string RequestResetPasswordPopupContactServiceMessage {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupContactServiceMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Prompt to enter a password in the reset-password popup.
        /// </summary>
        public static string RequestResetPasswordPopupEnterPasswordMessage {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupEnterPasswordMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Service code label in the reset-password popup.
        /// </summary>
        public static string RequestResetPasswordPopupServiceCodeLabel {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupServiceCodeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title of the reset-password popup.
        /// </summary>
        public static string RequestResetPasswordPopupTitle {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for an unauthorized user in the reset-password popup, paired with the
        /// UnauthorizedUserTitle key below.
        /// </summary>
        public static string RequestResetPasswordPopupUnauthorizedUserMessage {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupUnauthorizedUserMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title paired with the unauthorized-user message.
        /// </summary>
        public static string RequestResetPasswordPopupUnauthorizedUserTitle {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupUnauthorizedUserTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// User name label in the reset-password popup.
        /// </summary>
        public static string RequestResetPasswordPopupUserNameLabel {
            get {
                return ResourceManager.GetString("RequestResetPasswordPopupUserNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message of the confirmation dialog for a balance reset. It is separate from the
        /// RequestResetBalance keys above.
        /// </summary>
        public static string ResetBalanceConfirmationDialogMessage {
            get {
                return ResourceManager.GetString("ResetBalanceConfirmationDialogMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title of the balance reset confirmation dialog.
        /// </summary>
        public static string ResetBalanceConfirmationDialogTitle {
            get {
                return ResourceManager.GetString("ResetBalanceConfirmationDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Affirmative answer text for the balance reset confirmation.
        /// </summary>
        public static string ResetBalanceConfirmationYes {
            get {
                return ResourceManager.GetString("ResetBalanceConfirmationYes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Popup message for restoring repair data.
        /// </summary>
        public static string RestoreRepairDataPopupMessage {
            get {
                return ResourceManager.GetString("RestoreRepairDataPopupMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text for a retry button, looked up by its own key and independent of
        /// PrintDosingHeadDataRetryingMessage.
        /// </summary>
        public static string RetryButtonContent {
            get {
                return ResourceManager.GetString("RetryButtonContent", resourceCulture);
            }
        }
        
        /// <summary>
        /// Default display name for an RFID reader.
        /// </summary>
        public static string RfidReaderDefaultName {
            get {
                return ResourceManager.GetString("RfidReaderDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Peripheral software version text for the RFID reader.
        /// </summary>
        public static string RfidReaderPeripheralSoftwareVersion {
            get {
                return ResourceManager.GetString("RfidReaderPeripheralSoftwareVersion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Left-hand text of the right basic title bar, returned exactly as the key lookup yields
        /// it.
        /// </summary>
        public static string RightBasicTitlebarLeftText {
            get {
                return ResourceManager.GetString("RightBasicTitlebarLeftText", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the routine-test texts. This one is the description text for an approaching
        /// system message.
        /// </summary>
        public static string RoutineTestApproachingSystemMessageDescription {
            get {
                return ResourceManager.GetString("RoutineTestApproachingSystemMessageDescription", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail action texts for whole routine tests: Added, Deleted and Updated. Step-level
        /// actions use the separate RoutineTestAuditTrailStepAction keys, so wording for tests and
        /// for steps can differ.
        /// </summary>
        public static string RoutineTestAuditTrailActionAdded {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailActionAdded", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail text for a deleted routine test.
        /// </summary>
        public static string RoutineTestAuditTrailActionDeleted {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailActionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail text for an updated routine test.
        /// </summary>
        public static string RoutineTestAuditTrailActionUpdated {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object names for the routine-test types Eccentricity, Linearity,
        /// Repeatability and Sensitivity. Each is its own key.
        /// </summary>
        public static string RoutineTestAuditTrailObjectNameEccentricity {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailObjectNameEccentricity", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object name for linearity.
        /// </summary>
        public static string RoutineTestAuditTrailObjectNameLinearity {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailObjectNameLinearity", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object name for repeatability.
        /// </summary>
        public static string RoutineTestAuditTrailObjectNameRepeatability {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailObjectNameRepeatability", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object name for sensitivity.
        /// </summary>
        public static string RoutineTestAuditTrailObjectNameSensitivity {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailObjectNameSensitivity", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail parameter names for routine-test steps. Most values come paired with a Unit
        /// key; for example, ErrorToleranceUnit and ErrorToleranceValue are two lookups, so one
        /// parameter produces two separately translated texts.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepErrorToleranceUnit {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepErrorToleranceUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step error tolerance value, paired with ErrorToleranceUnit above.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepErrorToleranceValue {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepErrorToleranceValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step nominal weight. Its unit is the next key, NominalWeightUnit.
        /// That order puts the unit after the weight here, because "NominalWeight" is a prefix of
        /// "NominalWeightUnit".
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepNominalWeight {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepNominalWeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the unit of the step nominal weight.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepNominalWeightUnit {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepNominalWeightUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step tare name. The tare has three keys: Name, Value and
        /// ValueUnit.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepTareName {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepTareName", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step tare value.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepTareValue {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepTareValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the unit of the step tare value.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepTareValueUnit {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepTareValueUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the unit of the step warning tolerance, paired with the value key
        /// that follows.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepWarningToleranceUnit {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepWarningToleranceUnit", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step warning tolerance value.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepWarningToleranceValue {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepWarningToleranceValue", resourceCulture);
            }
        }
        
        /// <summary>
        /// Parameter name for the step weight class. It has no paired unit key.
        /// </summary>
        public static string RoutineTestAuditTrailParameterStepWeightClass {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailParameterStepWeightClass", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail action texts at step level: Added, Deleted and Updated. They mirror the
        /// test-level actions above but are separate keys.
        /// </summary>
        public static string RoutineTestAuditTrailStepActionAdded {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepActionAdded", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail text for a deleted step.
        /// </summary>
        public static string RoutineTestAuditTrailStepActionDeleted {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepActionDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail text for an updated step.
        /// </summary>
        public static string RoutineTestAuditTrailStepActionUpdated {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepActionUpdated", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object names for the step kinds Tare, Weight and Zero.
        /// </summary>
        public static string RoutineTestAuditTrailStepObjectNameTare {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepObjectNameTare", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object name for a weight step.
        /// </summary>
        public static string RoutineTestAuditTrailStepObjectNameWeight {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepObjectNameWeight", resourceCulture);
            }
        }
        
        /// <summary>
        /// Audit-trail object name for a zero step.
        /// </summary>
        public static string RoutineTestAuditTrailStepObjectNameZero {
            get {
                return ResourceManager.GetString("RoutineTestAuditTrailStepObjectNameZero", resourceCulture);
            }
        }
        
        /// <summary>
        /// Instruction comment text for a routine-test step that is accepted automatically.
        /// </summary>
        public static string RoutineTestAutoAcceptStepInstructionComment {
            get {
                return ResourceManager.GetString("RoutineTestAutoAcceptStepInstructionComment", resourceCulture);
            }
        }
        
        /// <summary>
        /// Progress text for routine-test cleanup.
        /// </summary>
        public static string RoutineTestCleanupProgress {
            get {
                return ResourceManager.GetString("RoutineTestCleanupProgress", resourceCulture);
            }
        }
        
        /// <summary>
        /// Start of the routine-test completion texts, under the prefix RoutineTestCompletion. This
        /// one is the text shown while canceling.
        /// </summary>
        public static string RoutineTestCompletionCancelingMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionCancelingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for an unknown export error at routine-test completion, paired with the title
        /// that follows.
        /// </summary>
        public static string RoutineTestCompletionErrorExportUnknownErrorMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorExportUnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an unknown export error at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorExportUnknownErrorTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorExportUnknownErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for the case of more than one USB device at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorMultipleUsbDevicesErrorTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorMultipleUsbDevicesErrorTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Title for a missing office printer. The strip-printer title below is a different key,
        /// but both sit next to a single RoutineTestCompletionErrorNoPrinterMessage key, so the two
        /// printer kinds have their own titles and one message between them.
        /// </summary>
        public static string RoutineTestCompletionErrorNoOfficePrinterTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNoOfficePrinterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The single no-printer message that sits alongside both the office-printer and
        /// strip-printer titles.
        /// </summary>
        public static string RoutineTestCompletionErrorNoPrinterMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNoPrinterMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for a missing strip printer.
        /// </summary>
        public static string RoutineTestCompletionErrorNoStripPrinterTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNoStripPrinterTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for not enough memory at routine-test completion, paired with the title below.
        /// </summary>
        public static string RoutineTestCompletionErrorNotEnoughMemoryMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNotEnoughMemoryMessage", resourceCulture);
            }
        }

        /// <summary>
        /// Title for not enough memory at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorNotEnoughMemoryTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNotEnoughMemoryTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Message for finding no USB device at routine-test completion, paired with the title
        /// below.
        /// </summary>
        public static string RoutineTestCompletionErrorNoUsbDevicesErrorMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNoUsbDevicesErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for finding no USB device.
        /// </summary>
        public static string RoutineTestCompletionErrorNoUsbDevicesErrorTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorNoUsbDevicesErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for an offline printer at routine-test completion. It is a separate key from the
        /// dosing-head printing offline message, so the two flows can be worded differently.
        /// </summary>
        public static string RoutineTestCompletionErrorPrinterOfflineMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorPrinterOfflineMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an offline printer at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorPrinterOfflineTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorPrinterOfflineTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Message for an unknown printer error at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorPrinterUnknownErrorMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorPrinterUnknownErrorMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Title for an unknown printer error at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionErrorPrinterUnknownErrorTitle {
            get {
                return ResourceManager.GetString("RoutineTestCompletionErrorPrinterUnknownErrorTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text for exporting the routine-test protocol.
        /// </summary>
        public static string RoutineTestCompletionExportProtocol {
            get {
                return ResourceManager.GetString("RoutineTestCompletionExportProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        /// Progress text during file export at routine-test completion. A separate key covers the
        /// search for an export target.
        /// </summary>
        public static string RoutineTestCompletionFileExportProgressMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionFileExportProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text shown while searching for a file export target.
        /// </summary>
        public static string RoutineTestCompletionFileExportSearchingTargetMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionFileExportSearchingTargetMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Progress text during printing at routine-test completion.
        /// </summary>
        public static string RoutineTestCompletionPrintProgressMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionPrintProgressMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// Text for printing the routine-test protocol, the counterpart of
        /// RoutineTestCompletionExportProtocol.
        /// </summary>
        public static string RoutineTestCompletionPrintProtocol {
            get {
                return ResourceManager.GetString("RoutineTestCompletionPrintProtocol", resourceCulture);
            }
        }
        
        /// <summary>
        /// Proceeding text at routine-test completion, the last key here. Like every other getter
        /// in this class, it is fetched fresh on each read with the current resourceCulture.
        /// </summary>
        public static string RoutineTestCompletionProceedingMessage {
            get {
                return ResourceManager.GetString("RoutineTestCompletionProceedingMessage", resourceCulture);
            }
        }
    }
}
