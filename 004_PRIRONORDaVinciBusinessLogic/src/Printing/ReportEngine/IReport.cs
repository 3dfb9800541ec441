namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a report.
    /// </summary>
    public interface IReport : IReportPart
    {
        #region Public Properties

        /// <summary>
        /// Gets a list of ReportParts that are part of the report.
        /// </summary>
        IList<IReportPart> ReportParts { get; }

        /// <summary>
        /// Gets a value indicating whether the report is active. A diabled report is not rendered neither visited with an accept call.
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Gets a value indicating whether this instance suppresses separating lines.
        /// </summary>
        bool SuppressSeparatingLines { get; }


        #endregion
    }
}
