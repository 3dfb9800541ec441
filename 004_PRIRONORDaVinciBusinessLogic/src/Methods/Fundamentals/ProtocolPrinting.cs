namespace PRIRONOR.DaVinci.BusinessLogic.Methods.Fundamentals
{
    using System;

    /// <summary>
    /// Defines the protocol printing mode.
    /// </summary>
    [Flags]
    public enum ProtocolPrinting
    {
        /// <summary>
        /// No printing after a task is executed.
        /// </summary>
        None = 0,

        /// <summary>
        /// Printing on the strip printer device.
        /// </summary>
        StripPrinter = 1,

        /// <summary>
        /// Printing on the office printer device.
        /// </summary>
        OfficePrinter = 2,

        /// <summary>
        /// Printing to pdf.
        /// </summary>
        PdfPrinter = 4
    }
}
