namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System;
    using System.Globalization;

    using PRIRONOR.DaVinci.Devices.MtRpc.Weighing;
    using PRIRONOR.DaVinci.Devices.Utilities;

    /// <summary>
    /// A report line where the unit of value will be aligned with 
    /// an other line of the same report/list when rendered by the ReportRenderer.
    /// The "longest" unit is used as alignment basis.
    /// Line example: "label_x value_xx.xxx unit_m"
    /// </summary>
    public class ReportLineAlignedWeight : ReportPart
    {
        private readonly bool _adjustValuePosition;

        private readonly string _valuePart;
        private readonly string _unitPart;
        private readonly int _precision;

        /// <summary>
        /// To get stored information after alignment.
        /// </summary>
        private MaxValues _maxValues;

        /// <summary>
        /// The value is split at its last space. The trailing token counts as a unit only if the
        /// weight unit mapper recognises it, for example "12.345 mg" gives value "12.345", unit
        /// "mg" and precision 3. Anything else leaves the line unaligned and prints base.Value
        /// unchanged.
        /// </summary>
        public ReportLineAlignedWeight(Outline outline, string label, string value)
            : base(outline, label, value)
        {
            if (value != null)
            {
                // A space at index 0 or at the end is rejected, so both the value part and the
                // unit part are non-empty.
                var index = value.LastIndexOf(' ');

                // Check if a space is found, which is not the first or the last sign of the line.
                if (index > 0 && index < value.Length - 1)
                {
                    // Get the previously supposed Unit and check it
                    var unitPart = value.Substring(index + 1).Trim();
                    if (WeightUnitStringMapper.GetWeightUnit(unitPart) != WeightUnit.NULL)
                    {
                        // The "value" is surely not empty in the following handling
                        _adjustValuePosition = true;
                        _unitPart = unitPart;
                        _valuePart = value.Substring(0, index).Trim();

                        // Calc the current precision of the value
                        var precisionIndex = _valuePart.LastIndexOf('.');
                        // The precision is the number of characters after the last '.'. "12.5"
                        // gives 1 and "12" gives 0. A ',' decimal separator is not recognised.
                        _precision = precisionIndex < 0 ? 0 : _valuePart.Length - precisionIndex - 1;
                    }
                }
            }
        }

        /// <summary>
        /// Accept the visitor to create the line content.
        /// </summary>
        /// <param name="renderer">Renders the content.</param>
        public override void AcceptRenderer(IReportRenderer renderer)
        {
            renderer.Render(this);
        }

        /// <summary>
        /// To get an aligned value if a positions has been calculated before.
        /// </summary>
        public override string Value
        {
            // Pads between the number and the unit so that units line up on their right edge. With
            // a maximum unit length of 2 and a maximum precision of 3, "12 g" becomes "12" plus 6
            // spaces plus "g", which is 9 characters, the same as "12.000 mg".
            get
            {
                if (_maxValues != null)
                {
                    // Required fixed space
                    var spaceLength = 1;

                    if (_maxValues.UnitLength > _unitPart.Length)
                    {
                        spaceLength += _maxValues.UnitLength - _unitPart.Length;
                    }

                    if (_maxValues.Precision > _precision)
                    {
                        spaceLength += _maxValues.Precision - _precision;
                        // A value with no decimal point also lacks the '.' character that the
                        // longer values have, so one extra space takes its place.
                        if (_precision == 0)
                        {
                            // The "." will be added after the value, cannot be used as space
                            spaceLength += 1;
                        }
                    }

                    var spacer = new string(' ', spaceLength);
                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", _valuePart, spacer, _unitPart);
                }

                return base.Value;
            }
        }

        /// <summary>
        /// Align the value/unit/precision of the line to the maximum lenght of each part.
        /// </summary>
        /// <param name="maxValues">Which unit and precision length values are available.</param>
        private void Align(MaxValues maxValues)
        {
            // Lines without a recognised unit never store the shared maxima and keep printing
            // their plain value.
            if (_adjustValuePosition)
            {
                // The MaxValues object is shared by reference and raised by later lines. Values
                // are only computed when Value is read, so every line already aligned sees the
                // final maxima if rendering happens after the whole Align pass.
                _maxValues = maxValues;
                if (_unitPart.Length > _maxValues.UnitLength)
                {
                    _maxValues.UnitLength = _unitPart.Length;
                }

                if (_precision > _maxValues.Precision)
                {
                    _maxValues.Precision = _precision;
                }
            }
        }

        /// <summary>
        /// Align the reports and sub-reports with sub-lists,
        /// every alignable line of a list will be handled separately,
        /// not across the line entries in the entire list.
        /// </summary>
        /// <param name="report">The report to align all lines.</param>
        /// <returns>The calulated (expected) length of a line.</returns>
        public static int Align(IReport report)
        {
            // Calculate fullLength
            var maxValues = new MaxValues();
            // A single MaxValues instance is passed through all parts, nested reports and list
            // entries.
            Align(report.ReportParts, maxValues);
            // The result is the sum of the largest unit length and the largest precision, not a
            // full character count of a line.
            return maxValues.FullLenght;
        }

        /// <summary>
        /// Pass through all parts, including active sub-reports and the entries of active lists.
        /// </summary>
        private static void Align(System.Collections.Generic.IEnumerable<IReportPart> reportParts, MaxValues maxValues)
        {
            // Inactive sub-reports and lists are skipped, so their lines neither change the maxima
            // nor get aligned.
            foreach (var reportPart in reportParts)
            {
                var report = reportPart as Report;

                // Handle active sub-reports
                if (report != null && report.IsActive)
                {
                    // A sub-report is handled by recursion and is never checked as an aligned line
                    // itself.
                    Align(report.ReportParts, maxValues);
                    continue;
                }

                var reportList = reportPart as ReportList;

                // Do not handle the sub-lists as a "whole". (Lines in the same column, but in a different list will be aligned separately.)
                if (reportList != null && reportList.IsActive)
                {
                    foreach (var entryReport in reportList.ListEntries)
                    {
                        Align(entryReport.ReportParts, maxValues);
                    }

                    continue;
                }

                // Handle the lines that shall be aligned (current supposed to units only).
                var line = reportPart as ReportLineAlignedWeight;
                if (line != null)
                {
                    // Align all possibly one time on collected max values
                    // and save max values of the current part as current max
                    line.Align(maxValues);
                }
            }
        }

        /// <summary>
        /// Helper class to contain comprehensice information about positions that occured.
        /// </summary>
        private class MaxValues
        {
            /// <summary>
            /// Max length of the unit string.
            /// </summary>
            public int UnitLength { get; set; }

            /// <summary>
            /// Max number of digits after the '.'.
            /// </summary>
            public int Precision { get; set; }

            /// <summary>
            /// Expected length of a report/entry including units and precisions.
            /// </summary>
            public int FullLenght { get { return UnitLength + Precision; } }
        }
    }
}
