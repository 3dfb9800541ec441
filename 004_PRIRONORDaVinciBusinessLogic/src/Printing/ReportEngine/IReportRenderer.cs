namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Transforms a report into printable lines.
    /// </summary>
    /// <remarks>
    /// It implements the <see href="http://en.wikipedia.org/wiki/Visitor_pattern" target="_blank">visitor pattern</see>.
    /// </remarks>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Renderer")]
    public interface IReportRenderer
    {
        #region Public Properties

        /// <summary>
        /// Gets the rendered lines as <see cref="BlockingCollection{T}"/>. Its blocking, as long as the report
        /// isn't completely rendered. Also, it completes after the rendering event was raised.
        /// </summary>
        /// <requirementLink href="DOORS">ReqIF99E32EDAA20C43DC8F38F407F9FCCA05</requirementLink>
        BlockingCollection<string> Lines { get; }

        /// <summary>
        /// Gets the rendered report.
        /// </summary>
        /// <requirementLink href="DOORS">ReqIF99E32EDAA20C43DC8F38F407F9FCCA05</requirementLink>
        string Report { get; }
        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Renders the specified report list.
        /// </summary>
        /// <param name="reportList">The report list.</param>
        /// <requirementLink href="DOORS">ReqIF83CB6A70056C446ABA54B14937272EB7</requirementLink>
        void Render(IReportList reportList);

        /// <summary>
        /// Renders the specified report.
        /// </summary>
        /// <param name="report">The report.</param>
        void Render(IReport report);

        /// <summary>
        /// Renders the specified report part.
        /// </summary>
        /// <param name="reportPart">The report part.</param>
        void Render(IReportPart reportPart);

        /// <summary>
        /// Cancels the rendering.
        /// </summary>
        void CancelRendering();

        #endregion
    }
}
