namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    /// <summary>
    /// Declares how a printed report should look like.
    /// </summary>
    public enum OutlineStyle
    {
        /// <summary>
        /// Header
        /// </summary>
        Header,

        /// <summary>
        /// Body
        /// </summary>
        Body,

        /// <summary>
        /// eG. Page Break
        /// </summary>
        SectionBreak,

        /// <summary>
        /// A header, which is repeated everytime, if necessary eg. on page breaks
        /// </summary>
        ReportHeader,

        /// <summary>
        /// A footer, which is repeated everytime, if necessary eg. on page breaks
        /// </summary>
        EndOfReport
    }
}
