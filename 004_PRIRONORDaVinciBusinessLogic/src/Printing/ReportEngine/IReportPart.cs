namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Represents a structure parsed by <see cref="IReportRenderer"/>
    /// </summary>
    /// <remarks>
    /// It implements the <see href="http://de.wikipedia.org/wiki/Visitor_%28Entwurfsmuster%29" target="_blank">visitor pattern</see>.
    /// </remarks>
    public interface IReportPart
    {
        #region Public Methods and Operators

        /// <summary>
        /// Accepts a renderer.
        /// </summary>
        /// <param name="renderer">The renderer.</param>
        /// <requirementLink href="DOORS">ReqIF643CC227CD4C4119887F7F9CA167AAD3</requirementLink>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Renderer")]
        void AcceptRenderer(IReportRenderer renderer);

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the Label of the report part.
        /// </summary>
        string Label { get; }

        /// <summary>
        /// Gets the Value of the report part.
        /// </summary>
        string Value { get; }

        /// <summary>
        /// Gets the Formatting options of the report part.
        /// </summary>
        Outline Outline { get; }

        #endregion
    }
}
