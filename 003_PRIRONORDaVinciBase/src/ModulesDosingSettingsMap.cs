/*
 * Holds the PropertyMap entries for dosing module settings, created once in a static constructor.
 * Every entry uses its property name as its database key.
 */
namespace PRIRONOR.DaVinci.Base
{
    public static class ModulesDosingSettingsMap
    {
        public static PropertyMap HeadLabelPrintCount { get; private set; }
        public static PropertyMap HeadLabelTemplateId { get; private set; }
        /// <summary>
        /// Only HeadLabelPrintCount and HeadLabelTemplateId have private setters. This entry and
        /// the five below are public, so any code can replace them after the static constructor has
        /// set them.
        /// </summary>
        public static PropertyMap HeadLabelBarcodeDelimiter { get; set; }
        public static PropertyMap HeadLabelTextFields { get; set; }
        public static PropertyMap HeadLabelBarcodeFields { get; set; }
        public static PropertyMap PressureHoldDuration { get; set; }
        public static PropertyMap PurgeDuration { get; set; }
        public static PropertyMap TakeOutSide { get; set; }

        /// <summary>
        /// Sets all eight entries before the first read of any of them.
        /// </summary>
        static ModulesDosingSettingsMap()
        {
            HeadLabelPrintCount = new PropertyMap(propertyName: "HeadLabelPrintCount");
            HeadLabelTemplateId = new PropertyMap(propertyName: "HeadLabelTemplateId");
            HeadLabelBarcodeDelimiter = new PropertyMap(propertyName: "HeadLabelBarcodeDelimiter");
            HeadLabelTextFields = new PropertyMap(propertyName: "HeadLabelTextFields");
            HeadLabelBarcodeFields = new PropertyMap(propertyName: "HeadLabelBarcodeFields");
            PressureHoldDuration = new PropertyMap(propertyName: "PressureHoldDuration");
            PurgeDuration = new PropertyMap(propertyName: "PurgeDuration");
            TakeOutSide = new PropertyMap(propertyName: "TakeOutSide");
        }
    }
}
