namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Represents a list of reports.
    /// </summary>
    public interface IReportList : IReportPart
    {
        #region Public Properties

        /// <summary>
        /// Gets the individual report entries in the report list.
        /// </summary>
        IList<IReport> ListEntries { get; }

        /// <summary>
        /// Gets a value indicating whether the report list is active. A disabled report is not rendered neither visited with an accept call.
        /// </summary>
        bool IsActive { get; }

        #endregion
    }
}
