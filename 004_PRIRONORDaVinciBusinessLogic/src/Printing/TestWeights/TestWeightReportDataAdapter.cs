/*
 * Wraps one ITestWeight and exposes its fields as display strings for the test weight report. The
 * constructor casts the weight once to the individual and combined interfaces, and each property
 * picks its source or a fallback depending on which cast succeeded. Certificate, calibration and
 * dosing-head values come only from individual weights, and constituent names come only from
 * combined ones. Properties are computed on every read, so their values follow the wrapped weight
 * rather than a snapshot.
 */
namespace PRIRONOR.DaVinci.BusinessLogic.Printing.TestWeights
{
    using System.Linq;
    using PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine;
    using PRIRONOR.DaVinci.BusinessLogic.QualityManagement.TestWeights;
    using PRIRONOR.DaVinci.Base;
    using PRIRONOR.DaVinci.Base.Helpers;
    using PRIRONOR.Spectra.BaseFramework;

    public class TestWeightReportDataAdapter : ReportDataAdapter
    {
        private readonly ITestWeight _testWeight;
        private readonly IIndividualTestWeight _individualTestWeight;
        private readonly ICombinedTestWeight _combinedTestWeight;

        public TestWeightReportDataAdapter(ITestWeight testWeight)
        {
            // Fails on a null weight before either cast is attempted.
            ParameterHelper.ThrowIfNull(testWeight, "data");
            _testWeight = testWeight;
            // Either cast may give null. A weight that implements neither interface is treated as
            // combined by IsCombinedWeight but yields no constituent names.
            _individualTestWeight = testWeight as IIndividualTestWeight;
            _combinedTestWeight = testWeight as ICombinedTestWeight;
        }

        public string Header
        {
            get { return _individualTestWeight != null ? "{StripPrintoutIndividualTestWeightHeader}" : "{StripPrintoutCombinedTestWeightHeader}"; }
        }

        public bool IsCombinedWeight
        {
            // True for anything that is not an individual weight, so the report takes its combined
            // branch whenever the individual cast failed.
            get { return _individualTestWeight == null; }
        }

        public string NominalWeight
        {
            get { return FormatNotMeasuredWeight(_testWeight.NominalWeight, _testWeight.NominalWeightUnit); }
        }

        public string ActualWeight
        {
            get { return FormatNotMeasuredWeight(_testWeight.ActualWeight, _testWeight.ActualWeightUnit); }
        }

        public string WeightClass
        {
            get { return WeightClassStringMapper.GetTranslation(_testWeight.WeightClass); }
        }

        public string Name
        {
            // A null or empty name prints as ValueNotDefined rather than as a blank line.
            get { return string.IsNullOrEmpty(_testWeight.Name) ? ValueNotDefined : _testWeight.Name; }
        }

        public string WeightId
        {
            get { return FormatString(_testWeight.WeightId); }
        }

        public string WeightSetId
        {
            get { return FormatString(_testWeight.WeightSetId); }
        }

        public string CertificateId
        {
            // Combined weights carry no certificate, so they always get ValueNotDefined here and
            // in the two date properties below.
            get { return _individualTestWeight != null ? GlobalStrings.GetNotAvailableCheckedString(_individualTestWeight.CertificateId) : ValueNotDefined; }
        }

        public string CertificateDate
        {
            get { return _individualTestWeight != null ? FormatDate(_individualTestWeight.CertificateDate) : ValueNotDefined; }
        }

        public string NextCalibrationDate
        {
            get { return _individualTestWeight != null ? FormatDate(_individualTestWeight.NextCalibrationDate) : ValueNotDefined; }
        }

        public string TestWeightDosingHeadId
        {
            // Unlike the certificate fields, the dosing-head values fall back to an empty string
            // for combined weights, which ValueDefined in the report treats as no value.
            get { return _individualTestWeight != null ? FormatString(_individualTestWeight.DosingHeadId) : string.Empty; }
        }

        public string TestWeightDosingHeadType
        {
            get { return _individualTestWeight != null ? FormatString(_individualTestWeight.DosingHeadType) : string.Empty; }
        }

        public string IndividualWeightName1
        {
            get
            {
                // Each of the three name properties counts and indexes the constituent sequence
                // again on every read. For example, with two constituents, names 1 and 2 are
                // returned and name 3 is an empty string.
                return _combinedTestWeight != null && _combinedTestWeight.IndividualTestWeights.Any()
                    ? _combinedTestWeight.IndividualTestWeights.ElementAt(0).Name
                    : string.Empty;
            }
        }

        public string IndividualWeightName2
        {
            get
            {
                return _combinedTestWeight != null && _combinedTestWeight.IndividualTestWeights.Count() > 1
                    ? _combinedTestWeight.IndividualTestWeights.ElementAt(1).Name
                    : string.Empty;
            }
        }

        public string IndividualWeightName3
        {
            get
            {
                return _combinedTestWeight != null && _combinedTestWeight.IndividualTestWeights.Count() > 2
                    ? _combinedTestWeight.IndividualTestWeights.ElementAt(2).Name
                    : string.Empty;
            }
        }
    }
}
