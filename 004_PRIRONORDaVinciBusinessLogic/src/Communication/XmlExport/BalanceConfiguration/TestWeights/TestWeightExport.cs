/*
 * Builds the test weight settings group: an "empty" item carrying IsEmpty, then one child group
 * per test weight adapter. CreateTestWeightGroup picks the layout per adapter from
 * IsCombinedWeight. Individual weights get an eight-item group, and combined weights get a group
 * listing up to three component weight names.
 */
using System.Collections.Generic;
using PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights;

namespace PRIRONOR.DaVinci.BusinessLogic.Communication.XmlExport.BalanceConfiguration.TestWeights
{
    public static class TestWeightExport
    {
        public static Group CreateGroup(TestWeightSettingsReportDataAdapter testWeightSettingsReportDataAdapter)
        {
            return new Group("TestWeightSettingsHeader", Strip.Printout.TestWeightSettingsHeader)
            {
                ActiveItems = new List<Item>
                {
                    new Item("TestWeightSettingsEmpty", Strip.Printout.TestWeightSettingsEmpty, testWeightSettingsReportDataAdapter.IsEmpty)
                },
                ActiveGroups = Group.CreateList(testWeightSettingsReportDataAdapter.TestWeightReportDataAdapters, CreateTestWeightGroup)
            };
        }

        /// <summary>
        /// Passed as a method group to Group.CreateList, so it runs once per adapter. Each
        /// adapter's own flag picks the layout, so one list can mix both kinds.
        /// </summary>
        private static Group CreateTestWeightGroup(TestWeightReportDataAdapter adapter)
        {
            if (adapter.IsCombinedWeight)
            {
                return CreateCombinedTestWeightGroup(adapter);
            }
            return CreateIndividualTestWeightGroup(adapter);
        }

        /// <summary>
        /// Individual weights are keyed TestWeightHeader and titled with the adapter's Header and
        /// Name. All eight items are added without an availability flag.
        /// </summary>
        private static Group CreateIndividualTestWeightGroup(TestWeightReportDataAdapter adapter)
        {
            return new Group("TestWeightHeader", adapter.Header, adapter.Name)
            {
                ActiveItems = new List<Item>
                {
                    new Item("TestWeightWeightId", Strip.Printout.TestWeightWeightId, adapter.WeightId),
                    new Item("TestWeightNominalWeight", Strip.Printout.TestWeightNominalWeight, adapter.NominalWeight),
                    new Item("TestWeightActualWeight", Strip.Printout.TestWeightActualWeight, adapter.ActualWeight),
                    new Item("TestWeightWeightClass", Strip.Printout.TestWeightWeightClass, adapter.WeightClass),
                    new Item("TestWeightWeightSetId", Strip.Printout.TestWeightWeightSetId, adapter.WeightSetId),
                    new Item("TestWeightCertificateId", Strip.Printout.TestWeightCertificateId, adapter.CertificateId),
                    new Item("TestWeightCertificateDate", Strip.Printout.TestWeightCertificateDate, adapter.CertificateDate),
                    new Item("TestWeightNextCalibrationDate", Strip.Printout.TestWeightNextCalibrationDate, adapter.NextCalibrationDate)
                }
            };
        }

        /// <summary>
        /// Combined weights have their own keys but reuse the individual nominal-weight caption.
        /// The three component items share the IndividualTestWeightHeader caption and differ only
        /// in their keys, TestWeight1 to TestWeight3.
        /// </summary>
        private static Group CreateCombinedTestWeightGroup(TestWeightReportDataAdapter adapter)
        {
            return new Group("CombinedTestWeightHeader", adapter.Header, adapter.Name)
            {
                ActiveItems = new List<Item>
                {
                    new Item("CombinedTestWeightNominalWeight", Strip.Printout.TestWeightNominalWeight, adapter.NominalWeight),
                    new Item("CombinedTestWeightWeightClass", Strip.Printout.CombinedTestWeightEditorWeightClass, adapter.WeightClass),
                    new Item("TestWeight1", Strip.Printout.IndividualTestWeightHeader, adapter.IndividualWeightName1, !string.IsNullOrEmpty(adapter.IndividualWeightName1)),
                    new Item("TestWeight2", Strip.Printout.IndividualTestWeightHeader, adapter.IndividualWeightName2, !string.IsNullOrEmpty(adapter.IndividualWeightName2)),
                    new Item("TestWeight3", Strip.Printout.IndividualTestWeightHeader, adapter.IndividualWeightName3, !string.IsNullOrEmpty(adapter.IndividualWeightName3))
                }
            };
        }
    }
}
