namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;

    using PRIRONOR.Spectra.BaseFramework;

    using PRIRONOR.DaVinci.Base.Helpers;

    /// <summary>
    /// *This renderer does contain state*
    /// A renderer that renders a report for a particular line size.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Renderer")]
    public class StripPrinterRenderer : IReportRenderer
    {
        /// <summary>
        /// The default line width in characters, used for both separators.
        /// </summary>
        public const int DefaultNumberOfCharactersPerLine = 24;

        private const string DashIndent = "- ";
        private const string SpaceIndent = "  ";

        private readonly string _dashSeparator;
        private readonly string _equalSeparator;
        private readonly IPrinterLineRenderer _lineRenderer;

        private bool _suppressSeparatingLines;

        private Outline _previousOutline;
        private volatile bool _cancelRendering;

        private string _report;
        private readonly object _lock = new object();

        /// <summary>
        /// Initializes a new instance of the <see cref="StripPrinterRenderer"/> class with DefaultNumberOfCharactersPerLine per line.
        /// </summary>
        public StripPrinterRenderer()
            : this(DefaultNumberOfCharactersPerLine)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StripPrinterRenderer"/> class.
        /// </summary>
        /// <param name="maxLineLength">
        /// Maximum number of characters per line.
        /// </param>
        public StripPrinterRenderer(int maxLineLength)
            : this(new CharacterBasedStripPrinterLineRenderer(maxLineLength))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StripPrinterRenderer"/> class.
        /// </summary>
        /// <param name="lineRenderer">
        /// The line renderer.
        /// </param>
        public StripPrinterRenderer(IPrinterLineRenderer lineRenderer)
        {
            ParameterHelper.ThrowIfNull(lineRenderer, "lineRenderer");

            _lineRenderer = lineRenderer;

            // Separators fill exactly the line renderer's width in Latin characters.
            _dashSeparator = new string('-', _lineRenderer.MaxLatinCharsPerLine);
            _equalSeparator = new string('=', _lineRenderer.MaxLatinCharsPerLine);

            Lines = new BlockingCollection<string>();
            _previousOutline = Outline.Standard;
        }

        /// <summary>
        /// Gets the rendered lines of this print report.
        /// </summary>
        /// <value>Lines of the report.</value>
        public BlockingCollection<string> Lines { get; private set; }

        /// <summary>
        /// Gets the rendered print report.
        /// </summary>
        /// <value>A string that contains the report.</value>
        public string Report
        {
            // The first read cancels any rendering still running and closes Lines. It then drains
            // whatever is buffered. Later reads return the cached text unless that text was empty.
            get
            {
                if (!string.IsNullOrEmpty(_report))
                {
                    return _report;
                }

                // Lines is completed here, so rendering cannot add lines after the report text has
                // been built.
                CancelRendering();
                _report = string.Empty;

                string line;
                while (Lines.TryTake(out line))
                {
                    // Every line, including the last, ends with Environment.NewLine.
                    _report = _report + line + System.Environment.NewLine;
                }

                return _report;
            }
        }

        /// <summary>
        /// Cancel ongoing rendering and closes the line stream.
        /// </summary>
        public void CancelRendering()
        {
            // The flag is set under the same lock that AddLine uses. Once this call returns, no
            // more lines are added.
            lock (_lock)
            {
                _cancelRendering = true;
            }

            Lines.CompleteAdding();
        }

        /// <summary>
        /// Renders a report - recursivly processes all report parts.
        /// </summary>
        /// <param name="report">
        /// The report to render.
        /// </param>
        public void Render(IReport report)
        {
            lock (_lock)
            {
                if (_cancelRendering)
                {
                    return;
                }
            }

            if (report.IsActive)
            {
                _report = string.Empty;
                // Suppression only ever turns on. After a report asks for it, separators stay off
                // for all later parts in this renderer.
                _suppressSeparatingLines = _suppressSeparatingLines || report.SuppressSeparatingLines;

                foreach (var reportPart in report.ReportParts)
                {
                    // Inactive report parts are skipped. Plain lines are always rendered.
                    var subReport = reportPart as ReportBase;
                    if (subReport != null)
                    {
                        if (subReport.IsActive)
                        {
                            reportPart.AcceptRenderer(this);
                        }
                    }
                    else
                    {
                        reportPart.AcceptRenderer(this);
                    }
                }
            }
        }

        /// <summary>
        /// Renders a report-list - processes active reports.
        /// </summary>
        /// <param name="reportList">
        /// The report list to render.
        /// </param>
        public void Render(IReportList reportList)
        {
            lock (_lock)
            {
                if (_cancelRendering)
                {
                    return;
                }
            }

            // Inactive entries of the list are skipped.
            _report = string.Empty;

            foreach (var report in reportList.ListEntries)
            {
                if (report.IsActive)
                {
                    report.AcceptRenderer(this);
                }
            }
        }

        /// <summary>
        /// Renders lines that belong to parts of a report.
        /// </summary>
        /// <param name="reportPart">
        /// The report part to render.
        /// </param>
        public void Render(IReportPart reportPart)
        {
            // The dash separator placed before a part is decided from the previous part's outline,
            // before this part is rendered.
            if (CheckIfDashSeparatorBeforeReportPartIsNeeded(reportPart))
            {
                AddLine(_dashSeparator);
            }

            switch (reportPart.Outline.Style)
            {
                case OutlineStyle.Header:
                case OutlineStyle.ReportHeader:
                    RenderHeaderLine(reportPart);                    
                    break;

                case OutlineStyle.Body:
                    RenderBodyLine(reportPart);                    
                    break;

                case OutlineStyle.SectionBreak:
                    // No section separator directly after a Header1 or a SectionBreak1, which
                    // avoids two lines in a row.
                    if (!_suppressSeparatingLines
                        && _previousOutline != Outline.Header1
                        && _previousOutline != Outline.SectionBreak1)
                    {
                        AddLine(_dashSeparator);                        
                    }

                    break;

                case OutlineStyle.EndOfReport:
                    if (!_suppressSeparatingLines)
                    {
                        AddLine(_equalSeparator);                        
                    }

                    break;
            }

            _report = string.Empty;
            // The previous outline is updated for every part, including separators that were
            // suppressed, and it drives the next separator decision.
            _previousOutline = reportPart.Outline;
        }

        private bool CheckIfDashSeparatorBeforeReportPartIsNeeded(IReportPart reportPart)
        {
            // Right after a SectionBreak1 no separator is added before the next part, which avoids
            // a doubled line.
            var skipNextSeparatingLine = _previousOutline == Outline.SectionBreak1; // SectionBreak_1 -> SectionBreak_2, HEADER

            if (_suppressSeparatingLines || skipNextSeparatingLine || reportPart.Outline == _previousOutline ||
                reportPart.Outline.Style == OutlineStyle.EndOfReport)
            {
                return false;
            }

            // A separator goes after a Header1 and before a body line of level 2 or lower when its
            // outline differs from the previous one.
            if (_previousOutline == Outline.Header1
                || (reportPart.Outline.Style == OutlineStyle.Body && reportPart.Outline.Level <= 2))
            {
                // dash separator lines to seperate our sub structure created by '-'
                return true;
            }

            return false;
        }

        private void RenderHeaderLine(IReportPart reportPart)
        {
            switch (reportPart.Outline.Level)
            {
                case 0:
                case 1:
                    {
                        // Levels 0 and 1 print the label in upper case and the value on a single
                        // trimmed line.
                        var headerText = DaVinciStringHelper.ToUpper(reportPart.Label) + " " + reportPart.Value;
                        Render(string.Empty, headerText.Trim(), string.Empty);
                        break;
                    }

                case 2:
                case 3:
                    Render(string.Empty, reportPart.Label, reportPart.Value);
                    break;

                case 4:
                    Render(DashIndent, reportPart.Label, reportPart.Value);
                    break;

                default:
                    Render(SpaceIndent, reportPart.Label, reportPart.Value);
                    break;
            }
        }

        /// <summary>
        /// Levels 0 and 1 have no indent, 2 and 3 use a dash, 4 uses spaces, and deeper levels use
        /// spaces and a dash.
        /// </summary>
        private void RenderBodyLine(IReportPart reportPart)
        {
            var indent = string.Empty;

            switch (reportPart.Outline.Level)
            {
                case 2:
                case 3:
                    indent = DashIndent;
                    break;

                case 4:
                    indent = SpaceIndent;
                    break;

                case 0:
                    break;

                case 1:
                    break;

                default:
                    indent = "  - ";
                    break;
            }

            Render(indent, reportPart.Label, reportPart.Value);
        }

        /// <summary>
        /// Write lines to the line stream if each line contains some useful information.
        /// </summary>
        /// <param name="indent">Indent of a lines.</param>
        /// <param name="label">Label part of a report/part.</param>
        /// <param name="value">Value of a report/part.</param>
        private void Render(string indent, string label, string value)
        {
            // The line renderer may wrap one part into several lines, and each is added
            // separately.
            foreach (var renderedLine in _lineRenderer.Render(indent, label, value))
            {
                AddLine(renderedLine);
            }
        }

        /// <summary>
        /// Add the line to the Lines stream.
        /// </summary>
        /// <param name="line">The line to add.</param>
        private void AddLine(string line)
        {
            lock (_lock)
            {
                // The cancel check and Lines.Add share one lock, so Add is never called after
                // CancelRendering has completed the collection.
                if (!_cancelRendering)
                {
                    // A line equal to "I4", ignoring case, gets a leading space.
                    if (line.Equals("I4", StringComparison.OrdinalIgnoreCase))
                    {
                        Lines.Add(" " + line);
                    }
                    else
                    {
                        Lines.Add(line);
                    }
                }
            }
        }
    }
}
