/*
 * Provides one fixed set of PropertyMap entries for adjustment settings, each pairing a property
 * name with the key used to store it. The static constructor builds every entry once, before any
 * property is first read, and the private setters stop other code from replacing them. Most
 * entries use the same string for both names. A few use a shorter or prefixed database key
 * instead. The entries fall into three groups: the adjustment setup, the schedule and output
 * options, and a set of "Last" entries whose names mirror the schedule entries.
 */
namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Callers read these static properties to learn which property name goes with which stored
    /// key. The class has no methods of its own, only the entries.
    /// </summary>
    public static class AdjustmentSettingsMap
    {
        public static PropertyMap ExternalId { get; private set; }
        public static PropertyMap ModificationId { get; private set; }
        public static PropertyMap AdjustmentType { get; private set; }
        public static PropertyMap AsFoundActive { get; private set; }
        public static PropertyMap AsLeftActive { get; private set; }
        public static PropertyMap BlockOnError { get; private set; }
        public static PropertyMap ErrorLimit { get; private set; }
        public static PropertyMap ExternalAdjustmentWeightValue { get; private set; }
        public static PropertyMap ExternalAdjustmentWeightUnit { get; private set; }
        public static PropertyMap ExternalAdjustmentWeightModificationId { get; private set; }
        public static PropertyMap InternalAdjustmentProtocolTitle { get; private set; }
        public static PropertyMap InternalAdjustmentProtocolConfiguration { get; private set; }
        public static PropertyMap ExternalAdjustmentProtocolTitle { get; private set; }
        public static PropertyMap ExternalAdjustmentProtocolConfiguration { get; private set; }

        /// <summary>
        /// These output and schedule entries use the single-argument PropertyMap constructor, so
        /// each DatabaseKey equals its PropertyName.
        /// </summary>
        public static PropertyMap ShouldExport { get; private set; }
        public static PropertyMap ShouldPrintToOffice { get; private set; }
        public static PropertyMap ShouldPrintToPdf { get; private set; }
        public static PropertyMap ShouldPrintToStrip { get; private set; }
        public static PropertyMap StartAfterLeveling { get; private set; }
        public static PropertyMap StartAfterTemperatureChange { get; private set; }
        public static PropertyMap StartTime1 { get; private set; }
        public static PropertyMap StartTime2 { get; private set; }
        public static PropertyMap StartTime3 { get; private set; }
        public static PropertyMap WarnLimit { get; private set; }
        public static PropertyMap Weekdays { get; private set; }

        /// <summary>
        /// Each "Last" entry is named after a schedule entry above, such as StartTime1 and
        /// LastStartTime1, and keeps its name as the key, except LastOutcome.
        /// </summary>
        public static PropertyMap LastExecuted { get; private set; }
        public static PropertyMap LastExecutedSuccessfully { get; private set; }
        public static PropertyMap LastOutcome { get; private set; }
        public static PropertyMap LastStartAfterLeveling { get; private set; }
        public static PropertyMap LastStartAfterTemperatureChange { get; private set; }
        public static PropertyMap LastStartTime1 { get; private set; }
        public static PropertyMap LastStartTime2 { get; private set; }
        public static PropertyMap LastStartTime3 { get; private set; }
        public static PropertyMap LastWeekdays { get; private set; }


        /// <summary>
        /// The runtime runs this once, before the first read of any property, so callers never see
        /// a null entry. The assignment order differs from the declaration order, which does no
        /// harm because every entry is set before any is read.
        /// </summary>
        static AdjustmentSettingsMap()
        {
            // The stored key carries an "Adjustment" prefix. Code that looks up by key must use
            // "AdjustmentExternalId", not "ExternalId".
            ExternalId = new PropertyMap(propertyName: "ExternalId", databaseKey: "AdjustmentExternalId");
            ModificationId = new PropertyMap(propertyName: "ModificationId", databaseKey: "AdjustmentModificationId");
            AdjustmentType = new PropertyMap(propertyName: "AdjustmentType");
            AsFoundActive = new PropertyMap(propertyName: "AsFoundActive");
            AsLeftActive = new PropertyMap(propertyName: "AsLeftActive");
            BlockOnError = new PropertyMap(propertyName: "BlockOnError");
            ErrorLimit = new PropertyMap(propertyName: "ErrorLimit");
            // The three external-weight entries are stored under shortened keys, for example
            // ExternalAdjustmentWeightValue is stored as "ExtAdjWeightValue".
            ExternalAdjustmentWeightValue = new PropertyMap(propertyName: "ExternalAdjustmentWeightValue", databaseKey: "ExtAdjWeightValue");
            ExternalAdjustmentWeightUnit = new PropertyMap(propertyName: "ExternalAdjustmentWeightUnit", databaseKey: "ExtAdjWeightUnit");
            ExternalAdjustmentWeightModificationId = new PropertyMap(propertyName: "ExternalAdjustmentWeightModificationId", databaseKey: "ExtAdjWeightModificationId");
            ShouldExport = new PropertyMap(propertyName: "ShouldExport");
            ShouldPrintToOffice = new PropertyMap(propertyName: "ShouldPrintToOffice");
            ShouldPrintToPdf = new PropertyMap(propertyName: "ShouldPrintToPdf");
            ShouldPrintToStrip = new PropertyMap(propertyName: "ShouldPrintToStrip");
            StartAfterLeveling = new PropertyMap(propertyName: "StartAfterLeveling");
            StartAfterTemperatureChange = new PropertyMap(propertyName: "StartAfterTemperatureChange");
            StartTime1 = new PropertyMap(propertyName: "StartTime1");
            StartTime2 = new PropertyMap(propertyName: "StartTime2");
            StartTime3 = new PropertyMap(propertyName: "StartTime3");
            WarnLimit = new PropertyMap(propertyName: "WarnLimit");
            Weekdays = new PropertyMap(propertyName: "Weekdays");

            LastExecuted = new PropertyMap(propertyName: "LastExecuted");
            LastExecutedSuccessfully = new PropertyMap(propertyName: "LastExecutedSuccessfully");
            // This is the only "Last" entry whose key differs from its name. Its stored key is
            // "LastResult", not "LastOutcome".
            LastOutcome = new PropertyMap(propertyName: "LastOutcome", databaseKey: "LastResult");
            LastStartAfterLeveling = new PropertyMap(propertyName: "LastStartAfterLeveling");
            LastStartAfterTemperatureChange = new PropertyMap(propertyName: "LastStartAfterTemperatureChange");
            LastStartTime1 = new PropertyMap(propertyName: "LastStartTime1");
            LastStartTime2 = new PropertyMap(propertyName: "LastStartTime2");
            LastStartTime3 = new PropertyMap(propertyName: "LastStartTime3");
            LastWeekdays = new PropertyMap(propertyName: "LastWeekdays");

            // The four protocol entries are declared next to the weight entries but set here, with
            // the same shortened "IntAdj" and "ExtAdj" key style.
            InternalAdjustmentProtocolTitle = new PropertyMap(propertyName: "InternalAdjustmentProtocolTitle", databaseKey: "IntAdjProtocolTitle");
            InternalAdjustmentProtocolConfiguration = new PropertyMap(propertyName: "InternalAdjustmentProtocolConfiguration", databaseKey: "IntAdjProtocolConfiguration");
            ExternalAdjustmentProtocolTitle = new PropertyMap(propertyName: "ExternalAdjustmentProtocolTitle", databaseKey: "ExtAdjProtocolTitle");
            ExternalAdjustmentProtocolConfiguration = new PropertyMap(propertyName: "ExternalAdjustmentProtocolConfiguration", databaseKey: "ExtAdjProtocolConfiguration");
        }
    }
}
