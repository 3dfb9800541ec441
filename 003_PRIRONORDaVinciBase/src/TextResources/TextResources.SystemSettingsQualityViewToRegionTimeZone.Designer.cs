namespace PRIRONOR.DaVinci.Base.TextResources {
    public partial class TextResources {
        
        public static string SystemSettingsQualityViewContentServiceReminder {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentServiceReminder", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentTestWeightReminderLeadTime {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentTestWeightReminderLeadTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentTestWeightReminderLeadTimeSuffix {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentTestWeightReminderLeadTimeSuffix", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentTestWeightReminderMode {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentTestWeightReminderMode", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentTestWeightReminderModeOff {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentTestWeightReminderModeOff", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentTestWeightReminderModeOn {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentTestWeightReminderModeOn", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentUsbHid {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentUsbHid", resourceCulture);
            }
        }
        
        public static string SystemSettingsQualityViewContentWeighingSettingsToleranceProfiles {
            get {
                return ResourceManager.GetString("SystemSettingsQualityViewContentWeighingSettingsToleranceProfiles", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_1 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_1", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_2 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_2", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_3 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_3", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_4 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_4", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_5 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_5", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_6 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_6", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormat_7 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormat_7", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateFormatLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateFormatLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionDateLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionDateLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayout {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayout", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutCZ {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutCZ", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutDE {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutDE", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutEN {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutEN", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutES {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutES", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutFR {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutFR", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutHU {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutHU", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutJP {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutJP", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutPL {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutPL", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutRU {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutRU", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionKeyboardLayoutZH_CHS {
            get {
                return ResourceManager.GetString("SystemSettingsRegionKeyboardLayoutZH_CHS", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionLanguageLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionLanguageLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeFormat_1 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeFormat_1", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeFormat_2 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeFormat_2", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeFormat_3 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeFormat_3", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeFormat_4 {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeFormat_4", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeFormatLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeFormatLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAbuDhabi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAbuDhabi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAdelaide {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAdelaide", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAlaska {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAlaska", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAlmaty {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAlmaty", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAmsterdam {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAmsterdam", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneArizona {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneArizona", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAstana {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAstana", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAthens {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAthens", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAtlanticTime {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAtlanticTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAuckland {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAuckland", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneAzores {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneAzores", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBaghdad {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBaghdad", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBaku {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBaku", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBangkok {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBangkok", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBeijing {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBeijing", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBelgrade {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBelgrade", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBerlin {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBerlin", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBern {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBern", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBogota {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBogota", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBrasilia {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBrasilia", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBratislava {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBratislava", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBrisbane {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBrisbane", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBrussels {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBrussels", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBucharest {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBucharest", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBudapest {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBudapest", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneBuenosAires {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneBuenosAires", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCairo {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCairo", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCanberra {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCanberra", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCapeVerdeIslands {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCapeVerdeIslands", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCaracas {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCaracas", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCentralAmerica {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCentralAmerica", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCentralTime {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCentralTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneChennai {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneChennai", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneChihuahuaLaPaz {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneChihuahuaLaPaz", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneChongqing {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneChongqing", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneCopenhagen {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneCopenhagen", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneDarwin {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneDarwin", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneDhaka {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneDhaka", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneEasternTime {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneEasternTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneEkaterinburg {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneEkaterinburg", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneFijiIslands {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneFijiIslands", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGeorgetown {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGeorgetown", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTCasablanca {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTCasablanca", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTDublin {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTDublin", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTEdinburgh {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTEdinburgh", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTLisbon {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTLisbon", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTLondon {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTLondon", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGMTMonrovia {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGMTMonrovia", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGreenland {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGreenland", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGuadalajara {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGuadalajara", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneGuam {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneGuam", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHanoi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHanoi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHarare {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHarare", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHawaii {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHawaii", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHelsinki {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHelsinki", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHobart {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHobart", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneHongKongSAR {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneHongKongSAR", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneIndianaEast {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneIndianaEast", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneIrkutsk {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneIrkutsk", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneIslamabad {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneIslamabad", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneIstanbul {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneIstanbul", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneJakarta {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneJakarta", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneJerusalem {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneJerusalem", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKabul {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKabul", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKamchatka {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKamchatka", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKarachi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKarachi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKathmandu {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKathmandu", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKiev {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKiev", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKolkata {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKolkata", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKrasnoyarsk {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKrasnoyarsk", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKualaLumpur {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKualaLumpur", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneKuwait {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneKuwait", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneLabel {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneLabel", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneLabrador {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneLabrador", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneLaPaz {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneLaPaz", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneLimaQuito {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneLimaQuito", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneLjubljana {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneLjubljana", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMadrid {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMadrid", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMagadan {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMagadan", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMarshallIslands {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMarshallIslands", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMazatlan {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMazatlan", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMelbourne {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMelbourne", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMexicoCity {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMexicoCity", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMidAtlantic {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMidAtlantic", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMidwayIsland {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMidwayIsland", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMinsk {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMinsk", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMonterrey {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMonterrey", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMoscow {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMoscow", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMountainTime {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMountainTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMumbai {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMumbai", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneMuscat {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneMuscat", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNairobi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNairobi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNewCaledonia {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNewCaledonia", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNewDelhi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNewDelhi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNewfoundland {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNewfoundland", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNone {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNone", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNovosibirsk {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNovosibirsk", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneNukualofa {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneNukualofa", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneOsaka {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneOsaka", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZonePacificTime {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZonePacificTime", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneParis {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneParis", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZonePerth {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZonePerth", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZonePortMoresby {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZonePortMoresby", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZonePrague {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZonePrague", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZonePretoria {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZonePretoria", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneRiga {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneRiga", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneRiyadh {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneRiyadh", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneRome {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneRome", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSamoa {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSamoa", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSantiago {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSantiago", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSapporo {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSapporo", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSarajevo {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSarajevo", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSaskatchewan {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSaskatchewan", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSeoul {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSeoul", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSingapore {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSingapore", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSkopje {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSkopje", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSofia {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSofia", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSolomonIslands {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSolomonIslands", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSriJayawardenepura {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSriJayawardenepura", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneStockholm {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneStockholm", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneStPetersburg {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneStPetersburg", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneSydney {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneSydney", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTaipei {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTaipei", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTallinn {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTallinn", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTashkent {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTashkent", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTbilisi {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTbilisi", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTehran {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTehran", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneTokyo {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneTokyo", resourceCulture);
            }
        }
        
        public static string SystemSettingsRegionTimeZoneUlaanbaatar {
            get {
                return ResourceManager.GetString("SystemSettingsRegionTimeZoneUlaanbaatar", resourceCulture);
            }
        }
    }
}
