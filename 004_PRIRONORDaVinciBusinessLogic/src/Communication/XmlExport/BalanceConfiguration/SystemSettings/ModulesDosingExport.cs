/*
 * Builds the dosing-modules part of the system settings export as a tree of Group and Item nodes,
 * all read from one ModulesDosingSettingsReportDataAdapter. CreateGroup is the public entry point.
 * It calls three private builders, for head label, sample changer and pump, and each of those
 * returns a bare Group(false) when its sub-adapter is null. The result therefore always holds
 * exactly three child groups, in that order. The head-label builder hands off to two list builders
 * that read the same DosingHeadLabelDataAdapter, and they are reached only after its null check.
 */
using PRIRONOR.DaVinci.BusinessLogic.Printing.SystemSettings;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.SystemSettings
{
    public static class ModulesDosingExport
    {
        /// <summary>
        /// The outer group takes IsReportAvailable, but each child carries its own flag, so a
        /// child's flag is set independently of the parent's. The order of the child list fixes the
        /// order of the three sections.
        /// </summary>
        public static Group CreateGroup(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            return new Group(
                "SystemSettingsModulesDosing",
                Strip.Printout.SystemSettingsModulesDosing,
                modulesDosingSettingsReportDataAdapter.IsReportAvailable)
            {
                ActiveGroups = new System.Collections.Generic.List<Group> { CreateModulesDosingHeadLabelSettings(modulesDosingSettingsReportDataAdapter), CreateModulesDosingSampleChangerSettings(modulesDosingSettingsReportDataAdapter), CreateModulesDosingPumpSettings(modulesDosingSettingsReportDataAdapter) }
            };
        }

        /// <summary>
        /// Returns a header group with print-count and template items, plus nested label-field and
        /// barcode groups gated by HasLabelFields and HasBarcode. Both nested item lists are built
        /// even when their flag is false.
        /// </summary>
        private static Group CreateModulesDosingHeadLabelSettings(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            // This check must stay ahead of the two list builders called below, because both
            // dereference DosingHeadLabelDataAdapter without testing it for null.
            if (modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter != null)
            {
                return new Group(
                    "SystemSettingsModulesDosingHeadLabelHeader",
                    Strip.Printout.SystemSettingsModulesDosingHeadLabelHeader,
                    modulesDosingSettingsReportDataAdapter.IsDosingHeadLabelAvailable)
                {
                    ActiveItems = new System.Collections.Generic.List<Item>
                    {
                        new Item("PrintLabelSettingsLabelPrintCount", Strip.Printout.PrintLabelSettingsLabelPrintCount, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.LabelPrintCount),
                        new Item("PrintLabelSettingsLabelTemplate", Strip.Printout.PrintLabelSettingsLabelTemplate, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.LabelTemplateName)
                    },
                    ActiveGroups = new System.Collections.Generic.List<Group>
                    {
                        new Group("PrintLabelSettingsLabelFields", Strip.Printout.PrintLabelSettingsLabelFields, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasLabelFields) { ActiveItems = CreateModulesDosingHeadLabelFieldItems(modulesDosingSettingsReportDataAdapter) },
                        new Group("PrintLabelSettingsBarcode", Strip.Printout.PrintLabelSettingsBarcode, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode) { ActiveItems = CreateModulesDosingHeadBarcodeFieldItems(modulesDosingSettingsReportDataAdapter) }
                    }
                };
            }
            return new Group(false);
        }

        /// <summary>
        /// Emits one item per label field. Captions are numbered from one, while GetLabelFieldName
        /// gets the zero-based index. For example, a LabelFieldCount of 2 gives
        /// PrintLabelSettingsLabelField1 and PrintLabelSettingsLabelField2 with names from indices
        /// 0 and 1, and a count of zero gives an empty list.
        /// </summary>
        private static System.Collections.Generic.List<Item> CreateModulesDosingHeadLabelFieldItems(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            var list = new System.Collections.Generic.List<Item>();
            for (int index = 0; index < modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.LabelFieldCount; index++)
            {
                var caption = Spectra.BaseFramework.StringHelper.Format("PrintLabelSettingsLabelField{0}", (index + 1));
                // The doubled braces are format escapes, so index 0 yields the braced text
                // {StripPrintoutPrintLabelSettingsLabelField1} as the strip caption.
                var strippedCaptionParameter = Spectra.BaseFramework.StringHelper.Format("{{StripPrintoutPrintLabelSettingsLabelField{0}}}", (index + 1));
                list.Add(new Item(caption, strippedCaptionParameter, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.GetLabelFieldName(index)));
            }
            return list;
        }

        /// <summary>
        /// Adds barcode items in two independent steps: a single field item when there is exactly
        /// one dimension, then, if HasBarcode2 is set, the delimiter pair and one item per barcode
        /// field. When neither condition holds, the list is empty.
        /// </summary>
        private static System.Collections.Generic.List<Item> CreateModulesDosingHeadBarcodeFieldItems(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            var list = new System.Collections.Generic.List<Item>();
            if (modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.BarcodeDimensionCount == 1)
            {
                list.Add(new Item("PrintLabelSettingsBarcodeField1", Strip.Printout.PrintLabelSettingsBarcodeField1, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.GetBarcodeFieldName(0), modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode));
            }
            // Example: HasBarcode2 true with BarcodeFieldCount 3 appends the delimiter name, the
            // user-defined delimiter value and fields 1 to 3. That is five items, each flagged by
            // HasBarcode2.
            if (modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode2)
            {
                list.Add(new Item("PrintLabelSettingsBarcodeDelimiter", Strip.Printout.PrintLabelSettingsBarcodeDelimiter, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.BarcodeDelimiterName, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode2));
                // Inside this branch HasBarcode2 is already true, so this item's flag follows
                // IsBarcodeDelimiterUserDefined alone.
                list.Add(new Item("PrintLabelSettingsBarcodeDelimiterUserDefined", Strip.Printout.PrintLabelSettingsBarcodeDelimiterUserDefined, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.BarcodeDelimiterValue, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode2 && modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.IsBarcodeDelimiterUserDefined));
                for (int index = 0; index < modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.BarcodeFieldCount; index++)
                {
                    var caption = Spectra.BaseFramework.StringHelper.Format("PrintLabelSettingsBarcodeField{0}", (index + 1));
                    var strippedCaptionParameter = Spectra.BaseFramework.StringHelper.Format("{{StripPrintoutPrintLabelSettingsBarcodeField{0}}}", (index + 1));
                    list.Add(new Item(caption, strippedCaptionParameter, modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.GetBarcodeFieldName(index), modulesDosingSettingsReportDataAdapter.DosingHeadLabelDataAdapter.HasBarcode2));
                }
            }
            return list;
        }

        /// <summary>
        /// With a SampleChangerDataAdapter present, returns a header flagged by
        /// IsSampleChangerAvailable holding one take-out-side item. Otherwise a bare Group(false)
        /// fills the slot.
        /// </summary>
        private static Group CreateModulesDosingSampleChangerSettings(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            if (modulesDosingSettingsReportDataAdapter.SampleChangerDataAdapter != null)
            {
                return new Group(
                    "SystemSettingsModulesDosingSampleChangerSettingsHeader",
                    Strip.Printout.SystemSettingsModulesDosingSampleChangerSettingsHeader,
                    modulesDosingSettingsReportDataAdapter.IsSampleChangerAvailable)
                {
                    ActiveItems = new System.Collections.Generic.List<Item>
                    {
                        new Item("SampleChangerSettingsTakeOutSide", Strip.Printout.SampleChangerSettingsTakeOutSide, modulesDosingSettingsReportDataAdapter.SampleChangerDataAdapter.TakeOutSide)
                    }
                };
            }
            return new Group(false);
        }

        /// <summary>
        /// Follows the same pattern for the pump: two duration items under a header flagged by
        /// IsPumpAvailable when PumpDataAdapter exists, else a bare Group(false).
        /// </summary>
        private static Group CreateModulesDosingPumpSettings(ModulesDosingSettingsReportDataAdapter modulesDosingSettingsReportDataAdapter)
        {
            if (modulesDosingSettingsReportDataAdapter.PumpDataAdapter != null)
            {
                return new Group(
                    "SystemSettingsModulesDosingPumpSettingsHeader",
                    Strip.Printout.SystemSettingsModulesDosingPumpSettingsHeader,
                    modulesDosingSettingsReportDataAdapter.IsPumpAvailable)
                {
                    ActiveItems = new System.Collections.Generic.List<Item>
                    {
                        new Item("PumpSettingsPressureHoldDuration", Strip.Printout.PumpSettingsPressureHoldDuration, modulesDosingSettingsReportDataAdapter.PumpDataAdapter.PressureHoldDuration),
                        new Item("PumpSettingsPurgeDuration", Strip.Printout.PumpSettingsPurgeDuration, modulesDosingSettingsReportDataAdapter.PumpDataAdapter.PurgeDuration)
                    }
                };
            }
            return new Group(false);
        }
    }
}
