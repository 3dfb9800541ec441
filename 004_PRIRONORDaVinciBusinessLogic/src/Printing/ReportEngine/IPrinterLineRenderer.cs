namespace PRIRONOR.DaVinci.BusinessLogic.Printing.ReportEngine
{
    using System.Collections.Generic;

    /// <summary>
    /// Defines methods needed by the ReportEngine render the reports.
    /// </summary>
    public interface IPrinterLineRenderer
    {
        #region Properties

        /// <summary>
        /// Gets the number of characters that is allowed to be rendered in a single line.
        /// </summary>
        int MaxLatinCharsPerLine
        {
            // Render returns a sequence of lines, so an indent, label and value together longer
            // than this limit may come back as several lines rather than one.
            get;
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Renders the specified indentation, label and value.
        /// </summary>
        /// <param name="indent">The indentation</param>
        /// <param name="label">The label</param>
        /// <param name="value">The value</param>
        /// <returns>The rendered lines</returns>
        IEnumerable<string> Render(string indent, string label, string value);

        #endregion
    }
}
