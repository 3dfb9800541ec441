namespace PRIRONOR.DaVinci.Base
{
    /// <summary>
    /// Maps the data transfer setting names (result transfer target, USB HID and SICS weight value
    /// format) to database keys.
    /// </summary>
    public static class DataTransferSettingsMap
    {
        public static PropertyMap ResultTransferTarget { get; private set; }
        public static PropertyMap SicsDecimalDelimiter { get; private set; }
        public static PropertyMap SicsIsNetIndicatorEnabled { get; private set; }
        public static PropertyMap SicsIsPlusSignEnabled { get; private set; }
        public static PropertyMap SicsIsSignPositionDetached { get; private set; }
        public static PropertyMap SicsIsUnitFieldEnabled { get; private set; }
        public static PropertyMap SicsNetIndicatorFieldLength { get; private set; }
        public static PropertyMap SicsUnitFieldLength { get; private set; }
        public static PropertyMap SicsWeightFieldLength { get; private set; }
        public static PropertyMap UsbHidDecimalDelimiter { get; private set; }
        public static PropertyMap UsbHidEndOfLineCharacter { get; private set; }
        public static PropertyMap UsbHidFieldDelimiter { get; private set; }
        public static PropertyMap UsbHidIsDateEnabled { get; private set; }
        public static PropertyMap UsbHidIsNetIndicatorEnabled { get; private set; }
        public static PropertyMap UsbHidIsPlusSignEnabled { get; private set; }
        public static PropertyMap UsbHidIsResultId1Enabled { get; private set; }
        public static PropertyMap UsbHidIsResultId2Enabled { get; private set; }
        public static PropertyMap UsbHidIsSignPositionDetached { get; private set; }
        public static PropertyMap UsbHidIsTimeEnabled { get; private set; }
        public static PropertyMap UsbHidIsUnitFieldEnabled { get; private set; }
        public static PropertyMap UsbHidNetIndicatorFieldLength { get; private set; }
        public static PropertyMap UsbHidUnitFieldLength { get; private set; }
        public static PropertyMap UsbHidWeightValueFieldLength { get; private set; }

        static DataTransferSettingsMap()
        {
            ResultTransferTarget = new PropertyMap(propertyName: "ResultTransferTarget");
            SicsDecimalDelimiter = new PropertyMap(propertyName: "SicsDecimalDelimiter");
            SicsIsNetIndicatorEnabled = new PropertyMap(propertyName: "SicsIsNetIndicatorEnabled");
            SicsIsPlusSignEnabled = new PropertyMap(propertyName: "SicsIsPlusSignEnabled");
            SicsIsSignPositionDetached = new PropertyMap(propertyName: "SicsIsSignPositionDetached");
            SicsIsUnitFieldEnabled = new PropertyMap(propertyName: "SicsIsUnitFieldEnabled");
            SicsNetIndicatorFieldLength = new PropertyMap(propertyName: "SicsNetIndicatorFieldLength");
            SicsUnitFieldLength = new PropertyMap(propertyName: "SicsUnitFieldLength");
            SicsWeightFieldLength = new PropertyMap(propertyName: "SicsWeightFieldLength");
            UsbHidDecimalDelimiter = new PropertyMap(propertyName: "UsbHidDecimalDelimiter");
            UsbHidEndOfLineCharacter = new PropertyMap(propertyName: "UsbHidEndOfLineCharacter");
            UsbHidFieldDelimiter = new PropertyMap(propertyName: "UsbHidFieldDelimiter");
            UsbHidIsDateEnabled = new PropertyMap(propertyName: "UsbHidIsDateEnabled");
            UsbHidIsNetIndicatorEnabled = new PropertyMap(propertyName: "UsbHidIsNetIndicatorEnabled");
            UsbHidIsPlusSignEnabled = new PropertyMap(propertyName: "UsbHidIsPlusSignEnabled");
            UsbHidIsResultId1Enabled = new PropertyMap(propertyName: "UsbHidIsResultId1Enabled");
            UsbHidIsResultId2Enabled = new PropertyMap(propertyName: "UsbHidIsResultId2Enabled");
            UsbHidIsSignPositionDetached = new PropertyMap(propertyName: "UsbHidIsSignPositionDetached");
            UsbHidIsTimeEnabled = new PropertyMap(propertyName: "UsbHidIsTimeEnabled");
            UsbHidIsUnitFieldEnabled = new PropertyMap(propertyName: "UsbHidIsUnitFieldEnabled");
            UsbHidNetIndicatorFieldLength = new PropertyMap(propertyName: "UsbHidNetIndicatorFieldLength");
            UsbHidUnitFieldLength = new PropertyMap(propertyName: "UsbHidUnitFieldLength");
            UsbHidWeightValueFieldLength = new PropertyMap(propertyName: "UsbHidWeightValueFieldLength");
        }
    }
}
